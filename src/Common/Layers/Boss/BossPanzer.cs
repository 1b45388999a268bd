/*
 * Tank boss built on the base Boss as a stack of child sprites: body, shadow, animated wheels,
 * cannon, muzzle and gun flashes, and a transparent touch sprite. Activity2 is called with the
 * frame time and runs a two-phase cycle switched by isInCenter. While isInCenter is true the tank
 * fires timed machine-gun bursts and five-bullet turret fans, and each burst schedules the switch
 * to false 3 s later. While it is false the tank makes cannon attacks, each time moving to
 * destinationX and firing downward. The second cannon shot, handled in AddBulletEnemyCanon, moves
 * the tank back and sets isInCenter true again about 3 s later.
 */
using CocosSharp;
using System;
using WingsSavior.Common.Layers;

namespace WingsSavior.Common.Layers.Boss
{
	public class BossPanzer : Boss
    {    
        public float lastMovement = 0;
        /// <summary>
        /// Seconds accumulated since each attack last fired. Activity2 adds frameTimeInSeconds to
        /// all three on every call and compares them with 3.1, 2 and 1 s.
        /// </summary>
        public float tiempoCanon = 0;
        public float tiempoMetralleta = 0;
        public float tiempoTorreta = 0;
        /// <summary>
        /// Set to 1 when a gun burst fires and cleared later in the same Activity2 call, so it only
        /// blocks the turret fan in that frame.
        /// </summary>
        public int counterBullets = 0;
        /// <summary>
        /// Cannon shots fired in the current cannon phase. At 0 the attack first turns the tank and
        /// the cannon, and the second shot makes AddBulletEnemyCanon reset it and return the tank.
        /// </summary>
        public int counterCanons = 0;
        public bool canFire = true;
        public bool firstMovement = true;
        /// <summary>
        /// Phase flag: true allows gun and turret fire, false allows cannon attacks. It is changed
        /// only from scheduled callbacks.
        /// </summary>
        public bool isInCenter = true;

        public CCSprite effectTrain;
        public CCSprite effectTrain2;
        public CCSprite canonEffect;
        CCSprite basicSpriteSombra;
        CCSprite ruedas;
        CCSprite spriteCanon;
        CCSpriteSheet spriteSheetRuedas;

        /// <summary>
        /// The base constructor runs first, so the sound pool, star and eye already exist. The root
        /// sprite is made transparent and basicSprite draws the body. The z orders stack the shadow
        /// (1) under the wheels (2), the body (3), the cannon and touch sprite (5), the gun flashes
        /// (6) and the muzzle flash (7).
        /// </summary>
        public BossPanzer(string sprite) : base("Forest/Boss/panzer_base")
        {
            Opacity = 0;
            Scale = 1f;

            // ADD ENEMY PICTURE
            basicSprite = new CCSprite("Forest/Boss/panzer_base")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 2.5f,
                ScaleY = 2.5f,
                Opacity = 255
            };
            AddChild(basicSprite, 3);


            // ADD ENEMY PICTURE SOMBRA
            basicSpriteSombra = new CCSprite("Forest/Boss/panzer_sombra_base")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 40f,
                PositionY = PositionY - 40f,
                ScaleX = 7.5f,
                ScaleY = 7.5f,
                Opacity = 100
            };
            AddChild(basicSpriteSombra, 1);

            // ADD ENEMY TOUCH
            spriteToque = new CCSprite("Forest/Boss/panzer_touch")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 7.5f,
                ScaleY = 7.5f,
                Opacity = 0
            };
            AddChild(spriteToque, 5);

            spriteSheetRuedas = new CCSpriteSheet("Forest/Boss/ruedas.plist");
            ruedas = new CCSprite()
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY - 200,
                ScaleX = 3.65f,
                ScaleY = 3.6f,
                Opacity = 255,
                SpriteFrame = spriteSheetRuedas.Frames[0]
            };
            AddChild(ruedas, 2);

            spriteCanon = new CCSprite("Forest/Boss/panzer_canon")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY - 20,
                ScaleX = 2.5f,
                ScaleY = 2.5f,
                Opacity = 255
            };
            AddChild(spriteCanon, 5);

            // The flash sprites start at scale 0, which keeps them invisible until the attack code
            // zooms them up.
            canonEffect = new CCSprite("Forest/Boss/canon_bullet_effect")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX - 250,
                PositionY = PositionY - 20,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(canonEffect, 7);

            effectTrain = new CCSprite("Mountains/bullet_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 15.5f),
                PositionY = PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 12),
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(effectTrain, 6);

            effectTrain2 = new CCSprite("Mountains/bullet_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 16.26f),
                PositionY = PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 12),
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(effectTrain2, 6);

            MoveWheels(20);
        }

        /// <summary>
        /// Plays the whole wheel sheet times times at 0.07 s per frame. It runs 20 passes at
        /// construction and 5 passes each time the tank moves.
        /// </summary>
        void MoveWheels(uint times)
        {
            var ruedasAnimation = new CCRepeat(new CCAnimate(new CCAnimation(spriteSheetRuedas.Frames, 0.07f)), times);
            ruedas.RunActions(ruedasAnimation);
        }

       

        /// <summary>
        /// Turret shots start 20 units below the given point.
        /// </summary>
        void AddBulletEnemy(BulletsEnemy bullets, String bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
        {
            bullets.AddBullet(bulletType, posX, posY - 20, destinationX, destinationY, bulletSpeed);
        }

        /// <summary>
        /// The muzzle flash zooms to 1.5 and back to 0, and only then is the bullet spawned, from
        /// the point captured when this method was called. Meanwhile the cannon recoils 30 px and
        /// returns. counterCanons counts the shots.
        /// </summary>
        void AddBulletEnemyCanon(BulletsEnemy bullets, String bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
        {
            var fireBullet = new CCCallFunc(() =>
            {
                bullets.AddBullet(bulletType, posX, posY - 20, destinationX, destinationY, bulletSpeed);
            });
            Animations.SequenceAnimationSprite(canonEffect, 1, false,
            Animations.ZoomTo(0.2f, 1.5f, 1.5f, "1.1"),
            Animations.ZoomTo(0.2f, 0f, 0f, "1.1"),
            fireBullet
            );

            Animations.SequenceAnimationSprite(spriteCanon, 1, false,
            Animations.MovePixels(0.5f, 30, 0, "3.2"),
            Animations.MovePixels(0.2f, -30, 0, "1.1")
            );
            counterCanons++;
            // On the second shot (counter 2) the return starts. The body rotates +90, and the
            // cannon rotates -90 and moves 70 px, reversing the -90, +90 and -70 px applied before
            // the first shot. The body moves to 61% of screenRight and keeps its Y. The steps
            // before changeState add up to 0.5 + 0.5 + 0.5 + 1.5 = 3.0 s. tiempoCanon is zeroed
            // here, so it stays under the 3.1 s cannon threshold until isInCenter is true.
            if (counterCanons > 1)
            {
                tiempoCanon = 0;
                counterCanons = 0;
                var changeState = new CCCallFunc(() =>
                {
                    isInCenter = true;
                });
                var moveWheels = new CCCallFunc(() =>
                {
                    MoveWheels(5);
                });

                Animations.SequenceAnimationSprite(this, 1, false,
                 Animations.WaitAction(0.5f),
                 Animations.WaitAction(0.5f),
                 Animations.RotateBy(0.5f, 90, "1.1"),
                 Animations.WaitAction(1.5f),
                 changeState);

                Animations.SequenceAnimationSprite(spriteCanon, 1, false,
                 Animations.WaitAction(0.5f),
                 Animations.WaitAction(0.5f),
                 Animations.RotateBy(0.5f, -90, "1.1")
                 );
                Animations.SequenceAnimationSprite(spriteCanon, 1, false,
                 Animations.WaitAction(0.5f),
                 Animations.WaitAction(0.5f),
                 Animations.MovePixels(0.5f, 70, 0, "1.1")
                 );
                Animations.SequenceAnimationSprite(this, 1, false,
                 Animations.WaitAction(0.5f),
                 Animations.MoveTo(0.5f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 61)), Convert.ToInt32(PositionY), "1.1"));

                Animations.SequenceAnimationSprite(this, 1, false,
                 Animations.WaitAction(0.5f),
                 moveWheels);
            }
        }

        /// <summary>
        /// Five volleys 0.2 s apart, each spawning two bullets from points captured at call time:
        /// 21% of screenRight left of posX and 7.5% right of it, 20.1% of screenTop below posY.
        /// They fall straight down to y -100 at speed 4, 10 bullets in all. They bypass
        /// AddBulletEnemy, so they get no 20-unit shift. Both gun flashes pulse to scale 10 and
        /// back three times.
        /// </summary>
        void AddBulletMetralleta(BulletsEnemy bullets, String bulletType, float posX, float posY)
        {
            float valor = 10;

            var fireTrain = new CCCallFunc(() =>
            {
                bullets.AddBullet(bulletType, posX - MainActivity.GiveMePercentage(MainActivity.screenRight, 21), posY - MainActivity.GiveMePercentage(MainActivity.screenTop, 20.1f), posX - MainActivity.GiveMePercentage(MainActivity.screenRight, 21), -100, 4);
                bullets.AddBullet(bulletType, posX + MainActivity.GiveMePercentage(MainActivity.screenRight, 7.5f), posY - MainActivity.GiveMePercentage(MainActivity.screenTop, 20.1f), posX + MainActivity.GiveMePercentage(MainActivity.screenRight, 7.5f), -100, 4);
            });
            Animations.SequenceAnimationSprite(effectTrain, 1, false,
                Animations.WaitAction(0.2f),
                fireTrain,
                Animations.WaitAction(0.2f),
                fireTrain,
                Animations.WaitAction(0.2f),
                fireTrain,
                Animations.WaitAction(0.2f),
                fireTrain,
                Animations.WaitAction(0.2f),
                fireTrain
            );
            Animations.SequenceAnimationSprite(effectTrain, 1, false,
                Animations.ZoomTo(0.2f, valor, valor, "1.1"),
                Animations.ZoomTo(0.2f, 0f, 0f, "1.1"),
                Animations.ZoomTo(0.2f, valor, valor, "1.1"),
                Animations.ZoomTo(0.2f, 0f, 0f, "1.1"),
                Animations.ZoomTo(0.2f, valor, valor, "1.1"),
                Animations.ZoomTo(0.2f, 0f, 0f, "1.1")
            );
            Animations.SequenceAnimationSprite(effectTrain2, 1, false,
                Animations.ZoomTo(0.2f, valor, valor, "1.1"),
                Animations.ZoomTo(0.2f, 0f, 0f, "1.1"),
                Animations.ZoomTo(0.2f, valor, valor, "1.1"),
                Animations.ZoomTo(0.2f, 0f, 0f, "1.1"),
                Animations.ZoomTo(0.2f, valor, valor, "1.1"),
                Animations.ZoomTo(0.2f, 0f, 0f, "1.1")
            );

        }

        /// <summary>
        /// Timers grow in both phases and reset only when their attack fires. So on returning to
        /// the centre phase, the gun burst and the turret fan can both be due at once.
        /// </summary>
        public override void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            tiempoMetralleta += frameTimeInSeconds;
            if ((2 - tiempoMetralleta) < 0 && isInCenter && counterBullets < 1)
            {
                AddBulletMetralleta(bullets, "bullet_torreta", PositionX, PositionY);
                counterBullets++;
                tiempoMetralleta = 0;
            }

            tiempoTorreta += frameTimeInSeconds;
            // counterBullets < 1 stops the fan from firing in the same frame as a gun burst. The
            // five bullets leave from points 3% of screenRight apart and aim at targets spread
            // from 78.2% left to 60.17% right of the tank, down to y -100.
            if ((1 - tiempoTorreta) < 0 && isInCenter && counterBullets < 1)
            {
                AddBulletEnemy(bullets, "bullet_beach_torreta",
                PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 12.72f),
                PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 9.4f),
                PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 78.2f),
                -100, 5.85f);
                AddBulletEnemy(bullets, "bullet_beach_torreta",
                PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 9.72f),
                PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 9.4f),
                PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 50.4f),
                -100, 5.65f);
                AddBulletEnemy(bullets, "bullet_beach_torreta",
                PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 6.72f),
                PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 9.4f),
                PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 17.11f),
                -100, 5.55f);

                AddBulletEnemy(bullets, "bullet_beach_torreta",
                PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 3.72f),
                PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 9.4f),
                PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 23.38f),
                -100, 5.65f);
                AddBulletEnemy(bullets, "bullet_beach_torreta",
                PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 0.72f),
                PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 9.4f),
                PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 60.17f),
                -100, 5.85f);
                tiempoTorreta = 0;
            }
            // Each burst schedules its own switch to the cannon phase 3 s later. The turret can
            // keep firing during that wait, and a burst 2 s later, still inside the window,
            // schedules another switch.
            if (counterBullets >= 1)
            {
                var changeState = new CCCallFunc(() =>
                {
                    isInCenter = false;
                });
                Animations.SequenceAnimationSprite(this, 1, false,
                    Animations.WaitAction(3f),
                    changeState
                    );
                counterBullets = 0;
            }

            // After 3.1 s, the shot is scheduled 1 s ahead while the tank moves to destinationX
            // starting 0.5 s in. tiempoCanon is zeroed now and again when the shot fires, so the
            // next attack waits 3.1 s from that shot. Example: the first trigger, with
            // counterCanons 0, also turns the body -90 and the cannon +90 and moves the cannon -70
            // px. Its shot raises counterCanons to 1, so the next trigger skips the turn and its
            // shot starts the return.
            tiempoCanon += frameTimeInSeconds;
            if ((3.1f - tiempoCanon) < 0 && !isInCenter)
            {
                var moveWheels = new CCCallFunc(() =>
                {
                    MoveWheels(5);
                });
                var fireCanon = new CCCallFunc(() =>
                {
                    // PositionX and PositionY are read when this callback runs, after the move has
                    // been scheduled. The shot falls straight down from 13.88% of screenRight
                    // right of the tank to y -300 at speed 2.
                    AddBulletEnemyCanon(bullets, "canon_bullet",
                    PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 13.88f),
                    PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 23.24f),
                    PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 13.88f),
                    -300, 2);
                    tiempoCanon = 0;
                });

                
                Animations.SequenceAnimationSprite(this, 1, false,
                    Animations.WaitAction(1f),
                    fireCanon);
                Animations.SequenceAnimationSprite(this, 1, false,
                    Animations.WaitAction(0.5f),
                    Animations.MoveTo(0.5f, Convert.ToInt32(destinationX), Convert.ToInt32(PositionY), "1.1"));
                Animations.SequenceAnimationSprite(this, 1, false,
                    Animations.WaitAction(0.5f),
                    moveWheels);
                if (counterCanons == 0)
                {
                    Animations.SequenceAnimationSprite(this, 1, false,
                    Animations.RotateBy(0.5f, -90, "1.1"));
                    Animations.SequenceAnimationSprite(spriteCanon, 1, false,
                    Animations.RotateBy(0.5f, 90, "1.1"));
                    Animations.SequenceAnimationSprite(spriteCanon, 1, false,
                    Animations.MovePixels(0.5f, -70, 0, "1.1"));

                }
                tiempoCanon = 0;
            }
        }
    }
}
