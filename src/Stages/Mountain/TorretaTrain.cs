/*
 * A train turret enemy with vida 1500 that, while canFire is set, fires a volley of three bullets
 * from three points along its body every 2 seconds. It fires only while it is within a horizontal
 * range and below the height GiveMePercentage gives for 90 of screenTop. Activity2 calls
 * BulletLogic each frame, which advances tiempoBullet, triggers AddBulletEnemy when the timer
 * passes bulletFrequency, resets it, and removes bullets below y = 0 from the list passed in. The
 * constructor's effect sprites and the volley callback use the same three screen-percentage
 * offsets.
 */
using System;
using System.Collections.Generic;

using CocosSharp;
using Android.Media;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Stages.Mountain
{
    public class TorretaTrain : Enemigo
    {
        public CCSprite effectTrain;
        public CCSprite effectTrain2;
        public CCSprite effectTrain3;

        public String trainType;
        public String typeBullet;
        
        public float tiempoBullet;
        public float bulletFrequency;

        public bool canFire = true;

        /// <summary>
        /// The sprite argument is only stored in trainType. The base always loads train1, and touch
        /// names the spriteToque image.
        /// </summary>
        public TorretaTrain(String sprite, String touch) : base("Mountains/train1.webp")
        {
            trainType = sprite;
            typeBullet = "bullet_" + "train";
            bulletFrequency = 2;

            Scale = 0.9f;
            Opacity = 0;

            Rotation = 37.5f;

            vida = 1500;


            spriteToque = new CCSprite("Mountains/" + touch + ".webp")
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


            // The offsets are percentages of screen size: 23/10, 52/30 and 81/50 of
            // screenRight/screenTop, to the right of and below the node, matching the bullet
            // origins in AddBulletEnemy. All three effect sprites start at scale 0.
            effectTrain = new CCSprite("Mountains/effect_train2")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 23),
                PositionY = PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 10),
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 255,
            };
            AddChild(effectTrain, 3);

            effectTrain2 = new CCSprite("Mountains/effect_train2")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 52),
                PositionY = PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 30),
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 255,
            };
            AddChild(effectTrain2, 3);

            effectTrain3 = new CCSprite("Mountains/effect_train2")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 81),
                PositionY = PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 50),
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 255,
            };
            AddChild(effectTrain3, 3);
        }

        /// <summary>
        /// A single callback adds all three bullets in the same frame, one per offset. Each starts
        /// from the node's position at callback time, and all are aimed at the same destination
        /// with speed 6.5. Only effectTrain is passed to SequenceAnimationSprite.
        /// </summary>
        void AddBulletEnemy(BulletsEnemy bullets, String bulletType, float posX, float posY, float destinationX, float destinationY)
        {
            CCCallFunc callBack = new CCCallFunc(() =>
            {
                bullets.AddBullet(bulletType, this.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 23),
                    this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 10), destinationX, destinationY, 6.5f);
                bullets.AddBullet(bulletType, this.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 52),
                    this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 30), destinationX, destinationY, 6.5f);
                bullets.AddBullet(bulletType, this.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 81),
                    this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 50), destinationX, destinationY, 6.5f);
            });

            Animations.SequenceAnimationSprite(effectTrain, 1, false, callBack);
        }


        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            // Volleys start while PositionX lies between minus the 20 percent value of screenRight
            // and the 100 percent value. The train can therefore fire while partly past the left
            // edge, as long as PositionY is below the 90 percent height.
            tiempoBullet += frameTimeInSeconds;

            //ADD BULLETS
            if (bulletFrequency - tiempoBullet < 0 && PositionX > -MainActivity.GiveMePercentage(MainActivity.screenRight, 20) && PositionX < MainActivity.GiveMePercentage(MainActivity.screenRight, 100) && PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 90) && !isDestroyed)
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
                // destinationY is replaced with -100, so every volley aims below the bottom edge
                // at the caller's destinationX.
                BulletLogic(frameTimeInSeconds, bullets, posX, posY, destinationX, -100);
            }
        }
    }
}
