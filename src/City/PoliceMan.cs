/*
 * Defines a police enemy that hides its own base sprite and draws idle and firing sprites as
 * children instead. Each frame Activity2 hands off to BulletLogic. BulletLogic adds up elapsed
 * time and, once the interval has passed while the enemy is inside a vertical band of the screen,
 * fires through AddBulletEnemy. That call spawns a shot and shows the firing pose for about a
 * second. BulletLogic also drops bullets that have fallen below the screen.
 */
using CocosSharp;
using System.Collections.Generic;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.Menu;

namespace WingsSavior.City
{
    public class PoliceMan : Enemigo
    {
        // Sprites
        public CCSprite policeSprite;
        public CCSprite policeSpriteFiring;

        public string typeBullet;
        /// <summary>
        /// Seconds since the last shot. It is reset to 0 only when a shot fires, so it keeps
        /// growing while the enemy is outside the firing band.
        /// </summary>
        public float tiempoBullet;
        public float bulletFrequency;
        public bool canFire = true;

        public PoliceMan(string sprite) : base("City/police1.webp")
        {
            typeBullet = "bullet_police2";
            bulletFrequency = 2;
            // Hides the sprite loaded by the base constructor, so policeSprite, added below, is
            // what appears.
            Opacity = 0;
            vida = 90;

            // Police

            policeSprite = new CCSprite("City/" + sprite)
            {
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 1,
                ScaleY = 1,
                Opacity = 255
            };
            AddChild(policeSprite, 2);

            policeSpriteFiring = new CCSprite("City/police2.webp")
            {
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 1,
                ScaleY = 1,
                Opacity = 0
            };
            AddChild(policeSpriteFiring, 2);

            spriteToque = new CCSprite("City/police_toque")
            {
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX + 30,
                PositionY = PositionY,
                ScaleX = 3.8f,
                ScaleY = 3.8f,
                Opacity = 0
            };

            AddChild(spriteToque, 2);
        }

        private void AddBulletEnemy(BulletsEnemy bullets, string bulletType, float posX, float posY, float destinationX, float destinationY)
        {
            bullets.AddBullet(bulletType, posX, posY, destinationX, destinationY, 2.5f);
            // The first callback hides the idle sprite and shows the firing one; the second
            // reverses that. Run around a 1 second wait, they keep the firing pose up for about
            // one second.
            var animationFire1 = new CCCallFunc(() => { policeSprite.Opacity = 0; policeSpriteFiring.Opacity = 255; });
            var animationFire2 = new CCCallFunc(() => { policeSprite.Opacity = 255; policeSpriteFiring.Opacity = 0; });
            Animations.SequenceAnimationSprite(policeSprite, 1, false, animationFire1, Animations.WaitAction(1), animationFire2);
        }

        private void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            tiempoBullet += frameTimeInSeconds;
            // With the default 2 s, a frame that takes the total from 1.99 to 2.01 fires. Y must
            // lie strictly between 21% and 70% of screenTop. An enemy that waited 5 s outside the
            // band fires on its first frame inside it.
            if ((bulletFrequency - tiempoBullet) < 0 && PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 70f) && PositionY > MainActivity.GiveMePercentage(MainActivity.screenTop, 21f) && !isDestroyed)
            {
                AddBulletEnemy(bullets, typeBullet, posX, posY, destinationX, destinationY);
                tiempoBullet = 0;
            }
            // Walks backwards so that removing an entry does not shift entries not yet visited.
            // Every sprite in bullets.balas with Y below 0 is detached and dropped.
            for (int i = bullets.balas.Count - 1; i > -1; i--)
            {
                CCSprite ball = bullets.balas[i];
                if (ball.PositionY < 0)
                {
                    ball.RemoveFromParent();
                    bullets.balas.Remove(ball);
                }
            }
        }

        /// <summary>
        /// Left empty; this enemy acts only through Activity2.
        /// </summary>
        public override void Activity(float frameTimeInSeconds, BulletsEnemy bullets)
        {

        }

        public override void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            if (canFire)
            {
                // Replaces the caller's destinationY with -100, so every shot aims below the
                // bottom edge, where the Y < 0 cleanup removes it.
                BulletLogic(frameTimeInSeconds, bullets, posX, posY, destinationX, -100);
            }
        }
    }
}
