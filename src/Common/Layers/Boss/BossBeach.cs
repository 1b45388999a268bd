/*
 * Drives a beach boss built as one invisible root node carrying child sprites: four looping
 * propellers, two turrets, two machine guns, the hull, a touch overlay, a shadow and five
 * muzzle-effect sprites. When canFire is set, Activity advances the machine-gun and super-turret
 * timers through BulletLogic and bounces the boss inside a fixed screen box. When canFireRotating
 * is set, Activity2 runs the separate two-second turret timer. Each timer is a float accumulator
 * fed by frameTimeInSeconds and reset to zero when it triggers. Every shot goes through the shared
 * BulletsEnemy instance and pulses or flashes the matching effect sprite.
 */
using CocosSharp;

namespace WingsSavior.Common.Layers.Boss
{
    public class BossBeach : Common.Layers.Boss.Boss
    {
        /// <summary>
        /// Per-call movement step. Activity flips each sign at the edges of its box, so the boss
        /// moves one unit per axis per call whatever the frame time.
        /// </summary>
        public float dx = 1f;
        public float dy = 1f;
        /// <summary>
        /// Set by BulletLogic every ten seconds and cleared after six volleys; it gates the
        /// five-shot super-turret fan.
        /// </summary>
        public bool canFireSuperTorreta = false;
        /// <summary>
        /// Gates both movement and BulletLogic in Activity, while canFireRotating gates only the
        /// turret timer in Activity2.
        /// </summary>
        public bool canFire = true;
        public bool canFireRotating = true;
        /// <summary>
        /// Seconds accumulated since the last machine-gun pair, compared against 1.
        /// </summary>
        public float tiempoMetralleta;
        public float tiempoTorretas;
        /// <summary>
        /// Keeps accumulating even while the super turret is disarmed, so once canFireSuperTorreta
        /// turns on, the first volley fires on the very next frame.
        /// </summary>
        public float tiempoSuperTorreta;
        /// <summary>
        /// Counts toward the ten-second re-arm of the super turret. It is not paused during a
        /// burst, so each arm comes ten seconds after the previous one, not ten seconds after the
        /// burst ends.
        /// </summary>
        public float timeControl;
        /// <summary>
        /// Volleys fired in the current super-turret burst, from 0 up to 6.
        /// </summary>
        public int countSuper;
        public float bulletSpeed = 2.5f;
        public CCSprite effectTorreta;
        public CCSprite effectTorreta2;
        public CCSprite effectSuperTorreta;
        public CCSprite effectMetralleta;
        public CCSprite effectMetralleta2;
        public CCSprite basicSpriteSombra;
        public CCSprite torretaSprite1;
        public CCSprite torretaSprite2;
        public CCSprite metralletaSprite;
        public CCSprite metralletaSprite2;
        CCSpriteSheet spriteSheetMetralleta;
        CCSpriteSheet spriteSheetMetralleta2;
        public CCSprite helice;
        public CCSprite helice2;
        public CCSprite helice3;
        public CCSprite helice4;
        CCSpriteSheet spriteSheetHelice;
        CCSpriteSheet spriteSheetHelice2;
        CCSpriteSheet spriteSheetHelice3;
        CCSpriteSheet spriteSheetHelice4;




        /// <summary>
        /// Places every child as an offset from the node's position at construction time and makes
        /// the root itself transparent, so only the children draw. Z orders layer the shadow (1),
        /// machine guns (2), hull (3), turrets and effects (4), touch overlay (5) and propellers
        /// (6).
        /// </summary>
        public BossBeach(string sprite) : base("Beach/Boss/boss_beach.webp")
        {
            this.Scale = 0.4f;
            numberTouches = 5;
            this.Opacity = 0;
            // Each propeller loads its own sheet from the same plist and loops it forever at 0.1 s
            // per frame. The first frame is assigned up front so the sprite has an image before
            // the animation starts.
            spriteSheetHelice = new CCSpriteSheet("Beach/Boss/helice.plist");
            helice = new CCSprite
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 317,
                PositionY = this.PositionY - 250,
                ScaleX = 2.4f,
                ScaleY = 1.6f,
                Opacity = 255,
                SpriteFrame = spriteSheetHelice.Frames[0]
            };
            AddChild(helice, 6);
            var heliceAnimation = new CCRepeatForever(new CCAnimate(new CCAnimation(spriteSheetHelice.Frames, 0.1f)));
            helice.RunActions(heliceAnimation);
            spriteSheetHelice2 = new CCSpriteSheet("Beach/Boss/helice.plist");
            helice2 = new CCSprite
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 580,
                PositionY = this.PositionY - 200,
                ScaleX = 2.4f,
                ScaleY = 1.6f,
                Opacity = 255,
                SpriteFrame = spriteSheetHelice2.Frames[0]
            };
            AddChild(helice2, 6);
            var heliceAnimation2 = new CCRepeatForever(new CCAnimate(new CCAnimation(spriteSheetHelice2.Frames, 0.1f)));
            helice2.RunActions(heliceAnimation2);
            spriteSheetHelice3 = new CCSpriteSheet("Beach/Boss/helice.plist");
            helice3 = new CCSprite
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX - 325,
                PositionY = this.PositionY - 250,
                ScaleX = 2.4f,
                ScaleY = 1.6f,
                Opacity = 255,
                SpriteFrame = spriteSheetHelice3.Frames[0]
            };
            AddChild(helice3, 6);
            var heliceAnimation3 = new CCRepeatForever(new CCAnimate(new CCAnimation(spriteSheetHelice3.Frames, 0.1f)));
            helice3.RunActions(heliceAnimation3);
            spriteSheetHelice4 = new CCSpriteSheet("Beach/Boss/helice.plist");
            helice4 = new CCSprite
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX - 625,
                PositionY = this.PositionY - 200,
                ScaleX = 2.4f,
                ScaleY = 1.6f,
                Opacity = 255,
                SpriteFrame = spriteSheetHelice4.Frames[0]
            };
            AddChild(helice4, 6);
            var heliceAnimation4 = new CCRepeatForever(new CCAnimate(new CCAnimation(spriteSheetHelice4.Frames, 0.1f)));
            helice4.RunActions(heliceAnimation4);
            // Turrets are static images; only their effect sprites animate when the turrets fire.
            torretaSprite1 = new CCSprite("Beach/Boss/boss_beach_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX - 200,
                PositionY = this.PositionY - 155,
                Scale = 2.2f,
                Opacity = 255
            };
            AddChild(torretaSprite1, 4);
            torretaSprite2 = new CCSprite("Beach/Boss/boss_beach_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 210,
                PositionY = this.PositionY - 155,
                Scale = 2.2f,
                Opacity = 255
            };

            AddChild(torretaSprite2, 4);
            // The machine-gun sheets are not animated here; AddBulletEnemy plays them three times
            // per shot.
            spriteSheetMetralleta = new CCSpriteSheet("Beach/Boss/metralleta.plist");
            metralletaSprite = new CCSprite
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX - 460,
                PositionY = this.PositionY - 245,
                ScaleX = 3f,
                ScaleY = 3f,
                Opacity = 255,
                SpriteFrame = spriteSheetMetralleta.Frames[0]
            };


            AddChild(metralletaSprite, 2);
            spriteSheetMetralleta2 = new CCSpriteSheet("Beach/Boss/metralleta.plist");
            metralletaSprite2 = new CCSprite
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 440,
                PositionY = this.PositionY - 245,
                ScaleX = 3f,
                ScaleY = 3f,
                Opacity = 255,
                SpriteFrame = spriteSheetMetralleta2.Frames[0]
            };

            AddChild(metralletaSprite2, 2);
            basicSprite = new CCSprite("Beach/Boss/boss_beach.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX,
                PositionY = this.PositionY,
                ScaleX = 2.45f,
                ScaleY = 2.45f,
                Opacity = 255
            };
            AddChild(basicSprite, 3);
            // Created fully transparent; nothing in this class changes its opacity.
            spriteToque = new CCSprite("Beach/Boss/boss_touch.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX - 20,
                PositionY = this.PositionY + 30,
                ScaleX = 1.47f,
                ScaleY = 1.48f,
                Opacity = 0
            };
            AddChild(spriteToque, 5);

            basicSpriteSombra = new CCSprite("Beach/Boss/boss_beach_sombra.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 70,
                PositionY = this.PositionY - 160,
                ScaleX = 1f,
                ScaleY = 1f,
                Opacity = 200
            };
            AddChild(basicSpriteSombra, 1);
            // Effect sprites start at scale 0, so they stay invisible until a ZoomTo pulse grows
            // them and shrinks them back. The super-turret effect keeps its scale and starts at
            // opacity 0 instead, because it is flashed by opacity.
            effectTorreta = new CCSprite("Beach/Boss/efecto_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 195,
                PositionY = this.PositionY - 195,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(effectTorreta, 4);

            effectTorreta2 = new CCSprite("Beach/Boss/efecto_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX - 205,
                PositionY = this.PositionY - 195,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(effectTorreta2, 4);
            effectSuperTorreta = new CCSprite("Beach/Boss/efecto_super_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX - 5,
                PositionY = this.PositionY - 85,
                ScaleX = 3.5f,
                ScaleY = 3.5f,
                Opacity = 0
            };
            AddChild(effectSuperTorreta, 4);
            effectMetralleta = new CCSprite("Beach/Boss/efecto_metralleta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 440,
                PositionY = this.PositionY - 315,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(effectMetralleta, 4);

            effectMetralleta2 = new CCSprite("Beach/Boss/efecto_metralleta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX - 470,
                PositionY = this.PositionY - 315,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(effectMetralleta2, 4);
        }

        /// <summary>
        /// Spawns one super-turret bullet, shifting the origin down by 1.4% of screenTop and the
        /// target down by 7%. It then flashes effectSuperTorreta on and off three times over 0.6 s,
        /// in six 0.1 s opacity steps.
        /// </summary>
        void AddBulletSuperTorreta(BulletsEnemy bullets, string bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
        {
            bullets.AddBullet(bulletType, posX, posY - MainActivity.GiveMePercentage(MainActivity.screenTop, 1.4f), destinationX, destinationY - MainActivity.GiveMePercentage(MainActivity.screenTop, 7f), bulletSpeed);
            Animations.SequenceAnimationSprite(effectSuperTorreta, 1, false,
                                           Animations.OpacityTo(0.1f, 255, "1.1"),
                                           Animations.OpacityTo(0.1f, 0, "1.1"),
                                            Animations.OpacityTo(0.1f, 255, "1.1"),
                                            Animations.OpacityTo(0.1f, 0, "1.1"),
                                             Animations.OpacityTo(0.1f, 255, "1.1"),
                                           Animations.OpacityTo(0.1f, 0, "1.1"));

        }

        /// <summary>
        /// Plays both machine-gun sheets three times at 0.07 s per frame. It then spawns one bullet
        /// 1.4% of screenTop below the given point, aimed at the player target, and pulses both
        /// machine-gun effects: 0.2 s up to 3.5 converted units, then 0.1 s back to zero.
        /// </summary>
        void AddBulletEnemy(BulletsEnemy bullets, string bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
        {
            var metralletaAnimation = new CCRepeat(new CCAnimate(new CCAnimation(spriteSheetMetralleta.Frames, 0.07f)), 3);
            metralletaSprite.RunActions(metralletaAnimation);
            var metralletaAnimation2 = new CCRepeat(new CCAnimate(new CCAnimation(spriteSheetMetralleta2.Frames, 0.07f)), 3);
            metralletaSprite2.RunActions(metralletaAnimation2);
            bullets.AddBullet(bulletType, posX, posY - MainActivity.GiveMePercentage(MainActivity.screenTop, 1.4f), destinationX, destinationY, bulletSpeed);
            Animations.SequenceAnimationSprite(effectMetralleta, 1, false,
            Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(3.5f, "width"), MainActivity.ConvertScreenSize(3.5f, "height"), "1.1"),
             Animations.ZoomTo(0.1f, 0, 0, "1.1"));
            Animations.SequenceAnimationSprite(effectMetralleta2, 1, false,
                        Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(3.5f, "width"), MainActivity.ConvertScreenSize(3.5f, "height"), "1.1"),
                        Animations.ZoomTo(0.1f, 0, 0, "1.1"));

        }

        /// <summary>
        /// Runs three interlocking timers: a one-second machine-gun pair, a ten-second arm for the
        /// super turret, and a 1.3-second super volley that fires only while armed and while fewer
        /// than six volleys have gone out.
        /// </summary>
        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            tiempoMetralleta += frameTimeInSeconds;

            // Fires once more than one second has piled up. For example, at 0.016 s frames the
            // 63rd frame reaches 1.008 and fires, and resetting to 0 drops the extra 0.008 s.
            if (((1) - tiempoMetralleta) < 0)
            {
                // Both guns fire from 14.74% of screenTop below the boss, one at 45.6% of
                // screenRight to its left and one at 4.39% to its right.
                AddBulletEnemy(bullets, "bullet_beach_metralleta", this.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 45.6f), this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 14.74f), destinationX, destinationY, 6f);
                AddBulletEnemy(bullets, "bullet_beach_metralleta", this.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 4.39f), this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 14.74f), destinationX, destinationY, 6f);
                tiempoMetralleta = 0;
            }
            timeControl += frameTimeInSeconds;
            if (((10) - timeControl) < 0)
            {
                canFireSuperTorreta = true;
                timeControl = 0;

            }
            tiempoSuperTorreta += frameTimeInSeconds;
            // Each volley is a five-bullet fan from one point 25% left of and 7% below the boss.
            // It aims at the boss's own X and at 69% and 139% of screenRight to either side,
            // giving slightly higher speeds to the wider shots.
            if (((1.3f) - tiempoSuperTorreta) < 0 && canFireSuperTorreta && countSuper < 6)
            {
                float offSetX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 25f);
                float offSetY = -MainActivity.GiveMePercentage(MainActivity.screenTop, 7f);
                AddBulletSuperTorreta(bullets, "bullet_beach_super_torreta", this.PositionX + offSetX, this.PositionY + offSetY, this.PositionX, destinationY, 8.65f);
                AddBulletSuperTorreta(bullets, "bullet_beach_super_torreta", this.PositionX + offSetX, this.PositionY + offSetY, this.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 69), destinationY, 8.7f);
                AddBulletSuperTorreta(bullets, "bullet_beach_super_torreta", this.PositionX + offSetX, this.PositionY + offSetY, this.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 139), destinationY, 8.9f);
                AddBulletSuperTorreta(bullets, "bullet_beach_super_torreta", this.PositionX + offSetX, this.PositionY + offSetY, this.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 69), destinationY, 8.7f);
                AddBulletSuperTorreta(bullets, "bullet_beach_super_torreta", this.PositionX + offSetX, this.PositionY + offSetY, this.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 139), destinationY, 8.9f);

                // Six volleys at 1.3 s spacing take about 6.5 s after the first, so with the
                // ten-second arm the super turret rests roughly 3.5 s between bursts.
                tiempoSuperTorreta = 0;
                countSuper++;

            }
            // Checked after the volley, so the sixth volley still fires before the burst is
            // disarmed and the count restarts.
            if (countSuper >= 6)
            {
                countSuper = 0;
                canFireSuperTorreta = false;
            }
        }



        /// <summary>
        /// Every two seconds, fires two turret bullets from 11.26% of screenTop below the boss and
        /// pulses both turret effects. The bullets aim at the player's X but at a fixed Y of -100
        /// rather than the player's Y.
        /// </summary>
        public void BulletLogicTorretas(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            tiempoTorretas += frameTimeInSeconds;

            if (((2) - tiempoTorretas) < 0)
            {
                tiempoTorretas = 0;
                bullets.AddBullet("bullet_beach_torreta", this.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 31.94f), this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 11.26f), destinationX, -100, 9f);
                bullets.AddBullet("bullet_beach_torreta", this.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 11.11f), this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 11.26f), destinationX, -100, 9f);
                Animations.SequenceAnimationSprite(effectTorreta, 1, false,
                                           Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(3.5f, "width"), MainActivity.ConvertScreenSize(3.5f, "height"), "1.1"),
                                            Animations.ZoomTo(0.1f, 0, 0, "1.1"));
                Animations.SequenceAnimationSprite(effectTorreta2, 1, false,
                        Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(3.5f, "width"), MainActivity.ConvertScreenSize(3.5f, "height"), "1.1"),
                        Animations.ZoomTo(0.1f, 0, 0, "1.1"));
            }
        }

        /// <summary>
        /// Movement and the fast weapons share the canFire gate, so clearing it freezes the boss
        /// and stops the machine guns and super turret. The turrets keep their own gate in
        /// Activity2.
        /// </summary>
        public override void Activity(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            if (canFire)
            {
                BulletLogic(frameTimeInSeconds, bullets, destinationX, destinationY);
                // Bounces vertically between 70% and 77% of screenTop. At or above 77% the boss
                // heads down, below 70% it heads up, and in between the last direction is kept.
                if (this.PositionY >= MainActivity.GiveMePercentage(MainActivity.screenTop, 77))
                {
                    dy = -1f;
                }
                else
                if (this.PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 70))
                {
                    dy = +1f;
                }

                // Horizontal bounce keeps the node's X between 58% and 98% of screenRight.
                if (this.PositionX > MainActivity.GiveMePercentage(MainActivity.screenRight, 98))
                {
                    dx = -1f;
                }
                else
                if (this.PositionX < MainActivity.GiveMePercentage(MainActivity.screenRight, 58))
                {
                    dx = +1f;
                }

                this.PositionY += dy;
                this.PositionX += dx;
            }
        }

        /// <summary>
        /// Turret fire runs from this separate entry point, gated by canFireRotating only.
        /// </summary>
        public override void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            if (canFireRotating)
                BulletLogicTorretas(frameTimeInSeconds, bullets, destinationX, destinationY);
        }



    }
}
