/*
 * A flying saucer enemy with vida 1200 that fires a single bullet after one second of updates and
 * then stops shooting. Activity2 calls BulletLogic only while canFire is true. BulletLogic adds
 * time to tiempoBullet, and once the timer exceeds bulletFrequency it fires from the node's own
 * position and sets canFire to false. Later frames then skip BulletLogic entirely, including its
 * cleanup of bullets below y = 0, until something sets canFire back to true.
 */
using System;
using System.Collections.Generic;

using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Planet
{
    public class FlyingSaucer: Enemigo
    {
        public CCSprite SombraEnemigoSprite;
        public CCSprite heliceSombraSprite;
        public CCSprite heliceSprite;
        public String typeBullet;
        
        public float tiempoBullet;
        public float bulletFrequency;


        public CCSprite ovniSprite;

        /// <summary>
        /// Computed once per instance during construction, from whatever screenRight value
        /// MainActivity holds at that moment.
        /// </summary>
        public int positionXLimit = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 21));

        public bool canFire = true;

        /// <summary>
        /// Only sprite and sombra pick images. The ovni sprite and spriteToque use lower-left
        /// anchors, with spriteToque shifted by 20 on both axes, and the shadow sits behind them at
        /// z-order 1.
        /// </summary>
        public FlyingSaucer(String sprite, String sombra, String helice, String heliceSombra) : base("Planet/Enemies/flying_enemy.webp")
        {

            typeBullet = "bullet_" + "plane";
            bulletFrequency = 1;
            Scale = 0.8f;
            Opacity = 0;
            vida = 1200;


            ovniSprite = new CCSprite("Planet/Enemies/" + sprite + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 0.7f,
                ScaleY = 0.7f,
                Opacity = 255,
            };
            AddChild(ovniSprite, 2);

            spriteToque = new CCSprite("Planet/Enemies/flying_enemy_touch.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = ovniSprite.PositionX + 20,
                PositionY = ovniSprite.PositionY + 20,
                ScaleX = 0.7f,
                ScaleY = 0.7f,
                Opacity = 0,
            };
            AddChild(spriteToque, 2);


            SombraEnemigoSprite = new CCSprite("Planet/Enemies/" + sombra + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                PositionX = PositionX + 270,
                PositionY = PositionY - 100,
                ScaleX = 0.4f,
                ScaleY = 0.4f,
                Opacity = 100,
            };
            AddChild(SombraEnemigoSprite, 1);
            // The shadow gets a 0.1 s TintTo action with all colour channels at 0, on top of its
            // opacity of 100.
            Animations.SequenceAnimationSprite(SombraEnemigoSprite, 1, false, Animations.TintTo(0.1f, 0, 0, 0, ""));
        }

        void AddBulletEnemy(BulletsEnemy bullets, String bulletType, float destinationX, float destinationY)
        {
            
            // The start point is the node's current PositionX/PositionY, not the posX/posY the
            // caller passes to Activity2.
            bullets.AddBullet(bulletType, PositionX, PositionY, destinationX, destinationY, 6.5f);
        }


        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            tiempoBullet += frameTimeInSeconds;

            //add bullets
            if (bulletFrequency - tiempoBullet < 0 && !isDestroyed && canFire)
            {
                AddBulletEnemy(bullets, typeBullet, destinationX, destinationY);
                tiempoBullet = 0;
                canFire = false;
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
                BulletLogic(frameTimeInSeconds, bullets, destinationX, -1000);
            }
        }
    }
}
