/*
 * Drives a drilling boss: an invisible root carrying the hull, a touch overlay, a shadow, an
 * animated drill and two muzzle-effect sprites. Each frame, Activity2 bounces the boss while it is
 * not drilling and, when canFire is set, runs BulletLogic. BulletLogic keeps three accumulators: a
 * four-second machine-gun burst, a two-second beam held back while drilling, and a ten-second
 * drill dive. The dive sets canPerfora and clears it from its last action, and both the movement
 * and the beam pause while that flag is true.
 */
using CocosSharp;

namespace WingsSavior.Common.Layers.Boss
{
    public class BossPerforator : Common.Layers.Boss.Boss
    {
        /// <summary>
        /// Initial step of half a unit; Activity2 replaces it with ±1 once a bound is crossed.
        /// </summary>
        public float dy = 0.5f;
        public float dx = 0.5f;
        public bool started = true;
        /// <summary>
        /// True from the start of a drill dive until its final callback; it freezes the bounce and
        /// the beam.
        /// </summary>
        public bool canPerfora = false;
        public bool canFire = true;
        public int counterNormal;
        public float tiempoNormalBala;
        public float tiempoPerfora;
        public float tiempoMetralleta;
        public CCSprite effectTrain;
        public CCSprite effectTrain2;
        public CCSprite basicSpriteSombra;
        public CCSprite drill;
        CCSpriteSheet spriteSheetDrill;
        /// <summary>
        /// Children are placed relative to the node's position at construction, and the root is
        /// made transparent. The drill shows only its first frame until MoveDrill plays the sheet,
        /// and both effect sprites start at scale 0, so they appear only during ZoomTo pulses.
        /// </summary>
        public BossPerforator(string sprite) : base("Mountains/Boss/perforator.webp")
        {
            this.Scale = 1.5f;
            this.Opacity = 0;
            basicSprite = new CCSprite("Mountains/Boss/perforator.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 90,
                PositionY = this.PositionY,
                ScaleX = 1f,
                ScaleY = 1f,
                Opacity = 255
            };
            AddChild(basicSprite, 3);
            spriteToque = new CCSprite("Mountains/Boss/boss_touch")
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 90,
                PositionY = this.PositionY,
                Scale = 2.4f,
                Opacity = 0,
            };
            AddChild(spriteToque, 5);
            basicSpriteSombra = new CCSprite("Mountains/Boss/perforator_sombra")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 130,
                PositionY = this.PositionY - 40,
                ScaleX = 4.5f,
                ScaleY = 4.5f,
                Opacity = 100
            };

            AddChild(basicSpriteSombra, 1);
            spriteSheetDrill = new CCSpriteSheet("Mountains/Boss/drill.plist");
            drill = new CCSprite()
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 95,
                PositionY = this.PositionY - 130,
                ScaleX = 1.1f,
                ScaleY = 1.3f,
                Opacity = 255,
                SpriteFrame = spriteSheetDrill.Frames[0]
            };


            AddChild(drill, 2);
            effectTrain = new CCSprite("Mountains/bullet_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX - 10,
                PositionY = this.PositionY - 100,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(effectTrain, 6);
            effectTrain2 = new CCSprite("Mountains/bullet_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = this.PositionX + 200,
                PositionY = this.PositionY - 100,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            AddChild(effectTrain2, 6);
        }


        /// <summary>
        /// Plays the drill sheet the given number of times at 0.1 s per frame.
        /// </summary>
        void MoveDrill(uint times)
        {
            var drillAnimation = new CCRepeat(new CCAnimate(new CCAnimation(spriteSheetDrill.Frames, 0.1f)), times);
            drill.RunActions(drillAnimation);
        }

        /// <summary>
        /// Starts a burst in which effectTrain hosts a sequence that waits 0.2 s before each of
        /// five fireTrain calls. Each call spawns two bullets, so ten bullets leave in pairs at 0.2
        /// s intervals over one second, while both effects pulse three times up to scale 10 over
        /// 1.2 s.
        /// </summary>
        void AddBulletMetralleta(BulletsEnemy bullets, string bulletType, float posX, float posY)
        {
            float escalaTrain = 10f;
            // The lambda captures posX and posY as passed in, so every pair in the burst fires
            // from where the boss was when the burst started.
            var fireTrain = new CCCallFunc(() =>
            {
                // Each target X equals its start X and each target Y is -300, so both shots travel
                // straight down. Convert.ToInt32 rounds the percentage offsets to whole units
                // first.
                bullets.AddBullet(bulletType,
                      posX - System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 39)),
                  posY - System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 28)),
                  posX - System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 39)),
                   -300, 3f);
                bullets.AddBullet(bulletType,
                    posX + System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 9)),
                posY - System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 28)),
                posX + System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 9)),
                 -300, 3f);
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
                                fireTrain);
            Animations.SequenceAnimationSprite(effectTrain, 1, false,
                                Animations.ZoomTo(0.2f, escalaTrain, escalaTrain, "1.1"),
                                Animations.ZoomTo(0.2f, 0, 0, "1.1"),
                                 Animations.ZoomTo(0.2f, escalaTrain, escalaTrain, "1.1"),
                                Animations.ZoomTo(0.2f, 0, 0, "1.1"),
                                Animations.ZoomTo(0.2f, escalaTrain, escalaTrain, "1.1"),
                                Animations.ZoomTo(0.2f, 0, 0, "1.1"));
            Animations.SequenceAnimationSprite(effectTrain2, 1, false,
                              Animations.ZoomTo(0.2f, escalaTrain, escalaTrain, "1.1"),
                              Animations.ZoomTo(0.2f, 0, 0, "1.1"),
                               Animations.ZoomTo(0.2f, escalaTrain, escalaTrain, "1.1"),
                              Animations.ZoomTo(0.2f, 0, 0, "1.1"),
                              Animations.ZoomTo(0.2f, escalaTrain, escalaTrain, "1.1"),
                              Animations.ZoomTo(0.2f, 0, 0, "1.1"));


        }
        void BulletNormal(BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            bullets.AddBullet("bullet_beam2",
                   posX,
               posY,
               destinationX,
                destinationY, 5f);
        }

        /// <summary>
        /// Each timer fires once its threshold is exceeded and then resets to zero.
        /// </summary>
        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            tiempoMetralleta += frameTimeInSeconds;

            if (((4) - tiempoMetralleta) < 0)
            {
                AddBulletMetralleta(bullets, "bullet_torreta", this.PositionX, this.PositionY);
                tiempoMetralleta = 0;
            }

            tiempoNormalBala += frameTimeInSeconds;

            // The beam timer keeps counting during a dive but is not reset. The first beam
            // therefore fires on the first frame after canPerfora clears, aimed at the player's X
            // and a Y of -300.
            if (((2) - tiempoNormalBala) < 0 && !canPerfora)
            {
                BulletNormal(bullets, this.PositionX - System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 12)), this.PositionY - System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 13)), destinationX, -300);
                tiempoNormalBala = 0;
            }
            tiempoPerfora += frameTimeInSeconds;
            if (((10) - tiempoPerfora) < 0)
            {
                // The drill bullet is spawned at the boss's own position, with that same point as
                // its target.
                bullets.AddBullet("drill", this.PositionX, this.PositionY, this.PositionX, this.PositionY, 5f);
                canPerfora = true;
                var moveDrill = new CCCallFunc(() =>
                {
                    MoveDrill(6);
                });
                var stopPerfora = new CCCallFunc(() =>
                {
                    canPerfora = false;
                });

                // The dive waits 0.5 s, drops to 21% of screenTop in 0.7 s, climbs to 74% in 0.5
                // s, then clears canPerfora, about 1.7 s in total. X stays at the value captured
                // now, and the bounce in Activity2 is paused meanwhile, so nothing else moves the
                // boss.
                Animations.SequenceAnimationSprite(this, 1, false,
                    Animations.WaitAction(0.5f),
                    Animations.MoveTo(0.7f, System.Convert.ToInt32(this.PositionX), System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 21)), "1.1"),
                 Animations.MoveTo(0.5f, System.Convert.ToInt32(this.PositionX), System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 74)), "1.1"),
                 stopPerfora);
                // Runs as its own sequence, so the six drill loops play alongside the dive rather
                // than after it.
                Animations.SequenceAnimationSprite(this, 1, false,
                    moveDrill);
                tiempoPerfora = 0;
            }
            // Every frame, any bullet whose ScaleY exactly equals 1.35 converted height units is
            // pinned 12% of screenRight left of and 28% of screenTop below the boss, so it moves
            // with the boss.
            foreach (var enemy in bullets.balas)
            {
                if (enemy.ScaleY == MainActivity.ConvertScreenSize(1.35f, "height"))
                {
                    enemy.PositionX = this.PositionX - System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 12));
                    enemy.PositionY = this.PositionY - System.Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 28));
                }
            }

        }

        /// <summary>
        /// Bounces between 16% and 88% of screenRight and between 67% and 77% of screenTop, one
        /// unit per axis per call. The bounce is skipped while drilling, so it never competes with
        /// the dive's MoveTo actions.
        /// </summary>
        public override void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            if (!canPerfora)
            {
                if (this.PositionX > MainActivity.GiveMePercentage(MainActivity.screenRight, 88))
                {
                    dx = -1f;
                }
                else
                if (this.PositionX < MainActivity.GiveMePercentage(MainActivity.screenRight, 16))
                {
                    dx = +1f;
                }
                this.PositionX += dx;
                if (this.PositionY >= MainActivity.GiveMePercentage(MainActivity.screenTop, 77))
                {
                    dy = -1f;
                }
                else
                if (this.PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 67))
                {
                    dy = +1f;
                }

                this.PositionY += dy;
            }
            if (canFire)
                BulletLogic(frameTimeInSeconds, bullets, destinationX, destinationY);
        }
    }
}
