/*
 * A space plane enemy with vida 90 that fires one bullet after one second of updates and then
 * stops firing. Activity2 gates on canFire, and BulletLogic accumulates tiempoBullet. On the first
 * frame where the timer exceeds bulletFrequency, it sends a bullet from the plane's current
 * position toward the caller's destinationX and y = -1000, then clears canFire. From then on
 * Activity2 does nothing until canFire is set true again.
 */
using System;
using System.Collections.Generic;

using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Planet
{
	public class SpacePlane: Enemigo
	{
        public CCSprite SombraEnemigoSprite;
        public CCSprite heliceSombraSprite;
        public CCSprite heliceSprite;
        public String typeBullet;
        
        public float tiempoBullet;
        public float bulletFrequency;


        public CCSprite planeSprite;

        public int positionXLimit = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 21));

        public bool canFire = true;

        /// <summary>
        /// The base node and planeSprite load the same image. The base is at opacity 0 and scale
        /// 0.8, planeSprite draws at 255 and 0.9, and spriteToque overlays it exactly at opacity 0.
        /// </summary>
        public SpacePlane() : base("Planet/Enemies/space_plane.webp")
		{
            typeBullet = "bullet_" + "plane";
            bulletFrequency = 1;
            Scale = 0.8f;
            Opacity = 0;
            vida = 90;

            planeSprite = new CCSprite("Planet/Enemies/space_plane.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 0.9f,
                ScaleY = 0.9f,
                Opacity = 255,
            };
            AddChild(planeSprite, 2);

            spriteToque = new CCSprite("Planet/Enemies/space_plane_touch.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = planeSprite.PositionX,
                PositionY = planeSprite.PositionY,
                ScaleX = 0.9f,
                ScaleY = 0.9f,
                Opacity = 0,
            };
            AddChild(spriteToque, 2);
        }

        void AddBulletEnemy(BulletsEnemy bullets, String bulletType, float destinationX, float destinationY)
        {
            
            bullets.AddBullet(bulletType, PositionX, PositionY, destinationX, destinationY, 6.5f);
        }


        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {
            // The check is strict, so the shot happens on the first frame where the accumulated
            // time is above 1, for example after about 61 frames of 1/60 s.
            tiempoBullet += frameTimeInSeconds;

            //add bullets
            if (bulletFrequency - tiempoBullet < 0 && !isDestroyed && canFire)
            {
                AddBulletEnemy(bullets, typeBullet, destinationX, destinationY);
                tiempoBullet = 0;
                canFire = false;
            }

            // This cleanup sits inside BulletLogic, so it stops running for this plane once
            // canFire is cleared.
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
