/*
 * Runs a boss that drifts inside a rectangle on screen and fires five attack patterns, each on its
 * own timer. The constructor builds the child sprites: body, shadow, touch overlay and two claws.
 * Activity2 is called once per frame. It moves the boss and, while canFire is true, passes the
 * frame time to BulletLogic. BulletLogic adds each frame's time to one timer per attack and spawns
 * bullets through the BulletsEnemy it is given once a timer passes its threshold. The crystal
 * burst shares counters with the side-bullet volley, so those two attacks are linked.
 */
using CocosSharp;

namespace WingsSavior.Common.Layers.Boss
{
    public class BossPlanet: Boss
    {
        // Variables
        public int counterNormal;
        /// <summary>
        /// Attack timers in seconds. BulletLogic adds frame time to each and sets it to 0 once it
        /// passes its threshold: crystal 0.3, beam 8, super ray 12, side bullets 1, claws 7.
        /// Because the timer is reset to 0 and not reduced by the threshold, the overshoot of that
        /// frame is dropped.
        /// </summary>
        public float tiempoCrystal;
        public float tiempoBeam;
        public float tiempoSuperRayo;
        public float tiempoNormalBala;
        public float tiempoPinzas;
        CCSprite basicSpriteSombra;
        CCSprite pinzaIzq;
        CCSprite pinzaDer;
        public int countPinza;
        /// <summary>
        /// When false, Activity2 still moves the boss but skips BulletLogic, so no attack fires.
        /// </summary>
        public bool canFire = true;

        // Para el movimiento de los rayos
        public int counterRays = 5;
        // Delta X y delta Y
        public float dx = 1, dy = 1;

        // Constructor de la clase
        public BossPlanet(string sprite):base("Planet/Boss/boss_planet")
        {
            Opacity = 0;
            // Factor de escala de la nave main on
            Scale = 0.7f;
            this.basicSprite = new CCSprite("Planet/Boss/boss_base.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 2.5f,
                ScaleY = 2.5f,
                Opacity = 255
            };
            // Draw order of the children is set by z-order: shadow 1, body and claws 3, touch
            // overlay 5 on top.
            this.AddChild(this.basicSprite, 3);

            // The shadow sits 40 units right of and 40 units below the body, at opacity 100 of
            // 255.
            basicSpriteSombra = new CCSprite("Planet/Boss/boss_base_sombra")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 40f,
                PositionY = PositionY - 40f,
                ScaleX = 6.7f,
                ScaleY = 6.7f,
                Opacity = 100
            };
            this.AddChild(basicSpriteSombra, 1);

            // The touch overlay starts fully transparent.
            this.spriteToque = new CCSprite("Planet/Boss/boss_touch")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 6.7f,
                ScaleY = 6.7f,
                Opacity = 0
            };
            this.AddChild(this.spriteToque, 5);

            // Both claws sit 260 units below the body, the left one 200 units to the left and the
            // right one 240 units to the right. The claw attack in BulletLogic moves these
            // sprites.
            pinzaIzq = new CCSprite("Planet/Boss/boss_pinza_izq")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX - 200f,
                PositionY = PositionY - 260f,
                ScaleX = 2.5f,
                ScaleY = 2.5f,
                Opacity = 255
            };
            this.AddChild(pinzaIzq, 3);

            pinzaDer = new CCSprite("Planet/Boss/boss_pinza_der")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 240f,
                PositionY = PositionY - 260f,
                ScaleX = 2.5f,
                ScaleY = 2.5f,
                Opacity = 255
            };
            this.AddChild(pinzaDer, 3);
        }

        // Bolas de cristal canon central
        private void BulletCrystalRays(BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            // The crystal spawns 12% of screenTop above the given y with speed 3. Each shot counts
            // toward the burst limit that BulletLogic checks.
            bullets.AddBullet("bullet_crystal", posX, posY + MainActivity.GiveMePercentage(MainActivity.screenTop, 12f), destinationX, destinationY, 3);
            this.counterRays += 1;
        }

        // Bolas de cristal normales en los costados
        private void BulletNormal(BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            bullets.AddBullet("bullet_cono", posX, posY, destinationX, destinationY, 5);
        }

        // Bola rayo super
        public void AddBulletRayo(BulletsEnemy bullets, string bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
        {
            // This 5% downward shift is added to the offset the caller already applied. The super
            // ray ends up 10% of screenTop below the boss, and the beam ends up 8% above it.
            bullets.AddBullet(bulletType, posX, posY - MainActivity.GiveMePercentage(MainActivity.screenTop, 5f), destinationX, destinationY, bulletSpeed);           
        }

        // Logica de la bala
        private void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            tiempoCrystal += frameTimeInSeconds;
            // Crystals fire only while counterRays is below 4, so a burst holds at most 4 shots.
            // counterRays starts at 5, so no burst happens before the first reset. tiempoCrystal
            // keeps growing while the burst is blocked, so the first shot after a reset fires on
            // the very next frame. The following shots then come about 0.3 s apart.
            if (0.3f - tiempoCrystal < 0f && this.counterRays < 4)
            {
                BulletCrystalRays(bullets, this.PositionX, this.PositionY, destinationX, -300);
                
                this.tiempoCrystal = 0;
            }

            tiempoNormalBala += frameTimeInSeconds;
            // Each volley is a pair of cone bullets aimed at destinationX and y -300. One starts
            // 30% of screenRight to the right of the boss and the other 29% to the left.
            if (1f - tiempoNormalBala < 0f)
            {
                BulletNormal(bullets, this.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 30f), this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 3f), destinationX, -300);
                BulletNormal(bullets, this.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 29f), this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 3f), destinationX, -300);
                
                this.counterNormal += 1;
                this.tiempoNormalBala = 0;
            }
            // counterNormal passes 5 on the 6th volley, about 6 s after the last reset. Both
            // counters then go to 0, which starts a new crystal burst.
            if (this.counterNormal > 5)
            {
                this.counterNormal = 0;
                this.counterRays = 0;
            }

            tiempoSuperRayo += frameTimeInSeconds;
            if (12 - tiempoSuperRayo < 0f)
            {
                // The super ray is aimed at the boss's own position and uses speed 4.
                AddBulletRayo(bullets, "bullet_super_rayo", this.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 1f), this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 5f), this.PositionX, this.PositionY, 4);
                this.tiempoSuperRayo = 0;
            }

            foreach (var balaRayo in bullets.balas)
            {
                // A bullet whose ScaleY exactly equals this converted value is moved to the super
                // ray's spawn offset every frame, so it keeps following the boss.
                if (balaRayo.ScaleY == MainActivity.ConvertScreenSize(4.3f, "height"))
                {
                    balaRayo.PositionX = this.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 1f);
                    balaRayo.PositionY = this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 5f);
                }
            }

            tiempoBeam += frameTimeInSeconds;
            if (8f - tiempoBeam < 0f)
            {
                // The beam starts 13% of screenTop above the boss before the 5% shift in
                // AddBulletRayo, and is aimed at destinationX and y -300.
                AddBulletRayo(bullets, "bullet_beam", this.PositionX, this.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 13f), destinationX, -300, 4);
                this.tiempoBeam = 0;
            }

            tiempoPinzas += frameTimeInSeconds;
            if (7 - tiempoPinzas < 0f)
            {
                // The lambdas read the boss position when the callback runs, so each claw bullet
                // spawns where the boss is at the moment of impact, not where it was when the
                // attack started.
                CCCallFunc pinzaImpacto1 = new CCCallFunc(() =>
                {
                    bullets.AddBullet("bullet_pinza", this.PositionX - 160f, this.PositionY - 260f, 0, 0, 1.1f);
                });
                CCCallFunc pinzaImpacto2 = new CCCallFunc(() =>
                {
                    bullets.AddBullet("bullet_pinza", this.PositionX + 180f, this.PositionY - 260f, 0, 0, 1.1f);
                });
                // Each claw drops 800 units in 0.7 s, spawns its bullet, then rises 800 units in
                // 0.5 s.
                Animations.SequenceAnimationSprite(pinzaIzq, 1, false, new CCFiniteTimeAction[] {  Animations.MovePixels(0.7f, 0,  -800, "3.1"), pinzaImpacto1, Animations.MovePixels(0.5f, 0, 800, "1.1") });
                // The right claw waits 0.5 s first, so its impact comes half a second after the
                // left claw's.
                Animations.SequenceAnimationSprite(pinzaDer, 1, false, new CCFiniteTimeAction[] { Animations.WaitAction(0.5f), Animations.MovePixels(0.7f, 0, -800, "3.1"), pinzaImpacto2, Animations.MovePixels(0.5f, 0, 800, "1.1") });

                this.tiempoPinzas = 0;
            }
            
        }

        // Actividad del boss planeta
        public override void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            // dx and dy change the position by a fixed amount per frame, not per second, so the
            // drift speed depends on frame rate. Both start at 1 and become ±0.5 after the first
            // bound is crossed.
            this.PositionX = this.PositionX + dx;
            // The boss bounces between 17% and 58% of screenRight horizontally, and between 56%
            // and 67% of screenTop vertically.
            if (this.PositionX > MainActivity.GiveMePercentage(MainActivity.screenRight, 58))
            {
                dx = -0.5f;
            }
            else if (this.PositionX < MainActivity.GiveMePercentage(MainActivity.screenRight, 17))
            {
                dx = 0.5f;
            }

            this.PositionY = this.PositionY + dy;
            if (this.PositionY > MainActivity.GiveMePercentage(MainActivity.screenTop,67))
            {
                dy = -0.5f;
            }
            else if (this.PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 56))
            {
                dy = 0.5f;
            }
            
            if (this.canFire)
            {
                BulletLogic(frameTimeInSeconds, bullets, destinationX, destinationY);
            }
            
        }

    }
}
