/*
 * A mountain turret enemy that, while canFire is set, fires bursts of three bullets on a 2-second
 * timer whenever it sits inside a vertical band of the screen. Activity2 is the per-frame entry
 * point. It calls BulletLogic, which advances tiempoBullet, starts a burst through AddBulletEnemy
 * once the timer passes bulletFrequency, and removes from the list it is given any bullet that has
 * fallen below y = 0. Each burst is scheduled as actions on torretaSprite, so the shots are spread
 * over time instead of being added in one frame.
 */
using System;
using System.Collections.Generic;

using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Mountain
{
	public class TorretaMountain : Enemigo
	{
        public CCSprite torretaSprite;
        public String typeBullet;
        
        public float tiempoBullet;
        public float bulletFrequency;

        public bool canFire = true;

        /// <summary>
        /// The sprite argument only picks torretaSprite's image. The base node always gets the
        /// fixed turret image and opacity 0, torretaSprite is drawn at 255, and spriteToque starts
        /// hidden at 0.
        /// </summary>
        public TorretaMountain(string sprite):base("Mountains/torreta.webp")
		{
            typeBullet = "bullet_" + "torreta";
            bulletFrequency = 2;

            this.Opacity = 0;
            vida = 120;


            torretaSprite = new CCSprite("Mountains/"+ sprite + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 0.8f,
                ScaleY = 0.8f,
                Opacity = 255,
            };
            AddChild(torretaSprite, 2);


            spriteToque = new CCSprite("Mountains/torreta_touch.webp")
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 104,
                PositionY = PositionY + 284,
                ScaleX = 1.05f,
                ScaleY = 1.05f,
                Opacity = 0,
            };
            AddChild(spriteToque, 2);
		}

        /// <summary>
        /// The lambda captures posX, posY and the destination as they were when the burst began.
        /// All three shots therefore start from the same point even if the turret moves during the
        /// 0.1 s waits between them.
        /// </summary>
        void AddBulletEnemy(BulletsEnemy bullets, String bulletType, float posX, float posY, float destinationX, float destinationY)
        {
            CCCallFunc callBack = new CCCallFunc(() =>
            {
                bullets.AddBullet(bulletType, posX, posY, destinationX, destinationY, 6.5f);
            });

            Animations.SequenceAnimationSprite(torretaSprite, 1, false, Animations.WaitAction(0.1f), callBack, Animations.WaitAction(0.1f), callBack, Animations.WaitAction(0.1f), callBack);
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
                // The caller's destinationY is replaced by -100, so every shot aims below the
                // bottom edge, where the cleanup loop removes it.
                BulletLogic(frameTimeInSeconds, bullets, posX, posY, destinationX, -100);
            }
        }
    }
}
