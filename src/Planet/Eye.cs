/*
 * An eye enemy with vida 1000 that, while canFire is set, fires three aimed bullets each time its
 * 2-second timer runs out and it is inside the band between GiveMePercentage of screenTop at 21
 * and 77. Activity2 calls BulletLogic each frame. BulletLogic advances tiempoBullet, hands a burst
 * to AddBulletEnemy, resets the timer, and removes bullets below y = 0 from the list passed in.
 */
using System;
using System.Collections.Generic;

using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Planet
{
    public class Eye : Enemigo
    {
        public CCSprite eye1;
        public String typeBullet;
        
        public float tiempoBullet;
        public float bulletFrequency;

        public bool canFire = true;

        public Eye() : base("")
		{
            typeBullet = "bullet_" + "torreta";
            bulletFrequency = 2;
            Opacity = 0;
            vida = 1000;

            eye1 = new CCSprite("Planet/Enemies/eye2.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 0.8f,
                ScaleY = 0.8f,
                Opacity = 0,
            };
            AddChild(eye1, 2);

            // spriteToque is offset from eye1 by -50 in x and +100 in y, and like eye1 it starts
            // at opacity 0.
            spriteToque = new CCSprite("Planet/Enemies/eye_touch.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = eye1.PositionX - 50,
                PositionY = eye1.PositionY + 100,
                ScaleX = 0.8f,
                ScaleY = 0.8f,
                Opacity = 0,
            };
            AddChild(spriteToque, 2);
        }

        /// <summary>
        /// The first callback comes before any wait, so one shot leaves at once and the other two
        /// follow 0.3 s apart. Each starts left of posX by GiveMePercentage of screenRight at 4 and
        /// flies at speed 8.5.
        /// </summary>
        void AddBulletEnemy(BulletsEnemy bullets, String bulletType, float posX, float posY, float destinationX, float destinationY)
        {
            CCCallFunc callBack = new CCCallFunc(() =>
            {
                bullets.AddBullet(bulletType, posX - MainActivity.GiveMePercentage(MainActivity.screenRight, 4), posY, destinationX, destinationY, 8.5f);
            });

            Animations.SequenceAnimationSprite(eye1, 1, false, callBack, Animations.WaitAction(0.3f), callBack, Animations.WaitAction(0.3f), callBack);
        }


        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            tiempoBullet += frameTimeInSeconds;

            //add bullets
            if (bulletFrequency - tiempoBullet < 0 && PositionY < (MainActivity.GiveMePercentage(MainActivity.screenTop, 77)) && PositionY > (MainActivity.GiveMePercentage(MainActivity.screenTop, 21)) && !isDestroyed)
            {
                AddBulletEnemy(bullets, typeBullet, posX, posY, destinationX, destinationY);
                tiempoBullet = 0;
            }

            for (int i = bullets.balas.Count - 1; i > -1; i--)
            {
                CCSprite bullet = bullets.balas[i];
                if (bullet.PositionY < 0)
                {
                    bullet.RemoveFromParent();
                    bullets.balas.Remove(bullet);
                }
            }
        }

        public override void Activity(float frameTimeInSeconds, BulletsEnemy bullets)
        {
            
        }

        public override void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            if (canFire)
            {
                // destinationY is overridden with -300, so shots head past the bottom edge toward
                // the caller's destinationX.
                BulletLogic(frameTimeInSeconds, bullets, posX, posY, destinationX, -300);
            }
        }
    }
}
