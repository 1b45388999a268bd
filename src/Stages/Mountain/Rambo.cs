/*
 * An enemy with vida 70 whose image names come from the caller. While canFire is set, it fires
 * bursts of four bullets on a 2-second timer whenever it is on screen horizontally and below the
 * height GiveMePercentage gives for 90 of screenTop. Activity2 calls BulletLogic each frame.
 * BulletLogic advances tiempoBullet, starts a burst through AddBulletEnemy, resets the timer and
 * removes bullets below y = 0. Each burst is an action sequence on effectTrain that pulses the
 * sprite and fires once per pulse.
 */
using System;
using System.Collections.Generic;

using CocosSharp;
using Android.Media;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Stages.Mountain
{
    public class Rambo : Enemigo
    {
        public CCSprite effectTrain;

        public String trainType;
        public String typeBullet;

        public float tiempoBullet;
        public float bulletFrequency;

        public bool canFire = true;

        /// <summary>
        /// Null image names fall back to empty strings. The node is rotated 37.5 degrees, which
        /// also turns its children, and effectTrain starts at scale 0 so it stays invisible until a
        /// burst enlarges it.
        /// </summary>
        public Rambo(String rambo, String ramboTouched):base(rambo ?? "")
		{
            typeBullet = "bullet_" + "torreta";
            bulletFrequency = 2;

            Scale = 0.9f;
            Opacity = 255;

            Rotation = 37.5f;

            vida = 70;



            

            spriteToque = new CCSprite(ramboTouched ?? "")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorUpperLeft,
                PositionX = PositionX,
                PositionY = PositionY + 30,
                ScaleX = 1f,
                ScaleY = 1f,
                Opacity = 0,
            };
            AddChild(spriteToque, 2);


            effectTrain = new CCSprite("Mountains/bullet_torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 15,
                PositionY = PositionY + 15,
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 255,
            };
            AddChild(effectTrain, 3);
        }

        /// <summary>
        /// The callback reads this.PositionX/PositionY when it runs, so each of the four shots
        /// leaves from wherever the node is at that moment; posX and posY play no part in the start
        /// point.
        /// </summary>
        void AddBulletEnemy(BulletsEnemy bullets, String bulletType, float posX, float posY, float destinationX, float destinationY)
        {
            CCCallFunc callBack = new CCCallFunc(() =>
            {
                bullets.AddBullet(bulletType, this.PositionX, this.PositionY, destinationX, destinationY, 6.5f);
            });

            // The sequence is four rounds of ZoomTo over 0.2 s toward 1.4, a shot, then ZoomTo
            // over 0.1 s toward 0, about 1.2 s per burst in total.
            Animations.SequenceAnimationSprite(effectTrain, 1, false, Animations.ZoomTo(0.2f, 1.4f, 1.4f, "1.1"), callBack, Animations.ZoomTo(0.1f, 0f, 0f, "1.1"), Animations.ZoomTo(0.2f, 1.4f, 1.4f, "1.1"), callBack, Animations.ZoomTo(0.1f, 0f, 0f, "1.1"), Animations.ZoomTo(0.2f, 1.4f, 1.4f, "1.1"), callBack, Animations.ZoomTo(0.1f, 0f, 0f, "1.1"), Animations.ZoomTo(0.2f, 1.4f, 1.4f, "1.1"), callBack, Animations.ZoomTo(0.1f, 0f, 0f, "1.1"));
        }


        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            tiempoBullet += frameTimeInSeconds;

            if (bulletFrequency - tiempoBullet < 0 && PositionX > 0 && PositionX < MainActivity.GiveMePercentage(MainActivity.screenRight, 100) && PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 90) && !isDestroyed)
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
                BulletLogic(frameTimeInSeconds, bullets, posX, posY, destinationX, -500);
            }
        }
    }
}
