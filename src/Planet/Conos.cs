/*
 * A cone enemy with vida 4000 that fires a spread of three bullets on a 2-second timer while
 * canFire is set and it lies inside a vertical screen band. Activity2 drives BulletLogic each
 * frame. BulletLogic accumulates tiempoBullet, starts a spread through AddBulletEnemy when the
 * timer exceeds bulletFrequency, and then trims bullets below y = 0 from the list it was given.
 * The spread aims at fixed horizontal offsets from posX rather than at the passed destination.
 */
using System;
using System.Collections.Generic;

using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Planet
{
    public class Conos : Enemigo
    {
        public CCSprite cono;
        public String typeBullet;
        
        public float tiempoBullet;
        public float bulletFrequency;

        public Random rnd = new Random();
        public bool canFire = true;

        public Conos() : base("")
		{
            typeBullet = "bullet_" + "cono";
            bulletFrequency = 2;
            Opacity = 0;
            vida = 4000;


            cono = new CCSprite("Planet/Enemies/conos.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 0.8f,
                ScaleY = 0.8f,
                Opacity = 0,
            };
            AddChild(cono, 2);

            spriteToque = new CCSprite("Planet/Enemies/conos_touch.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX - 30,
                PositionY = PositionY - 20,
                ScaleX = 0.8f,
                ScaleY = 0.8f,
                Opacity = 0,
            };
            AddChild(spriteToque, 2);
        }

        /// <summary>
        /// Aim points come only from posX. With posX = 500 the targets are x = -100, 1100 and 550,
        /// all at the y that GiveMePercentage gives for 105 of screenTop. Every shot starts at
        /// (posX - 20, posY - 30) with speed 24.5.
        /// </summary>
        void AddBulletEnemy(BulletsEnemy bullets, String bulletType, float posX, float posY, float destinationX, float destinationY)
        {
            int miDisparo = rnd.Next(4, 8);
            float pos1 = posX - 600;
            float pos2 = posX + 600;
            float pos3 = posX + 50;

            CCCallFunc callBack = new CCCallFunc(() =>
            {
                bullets.AddBullet(bulletType, posX - 20, posY - 30, pos1, MainActivity.GiveMePercentage(MainActivity.screenTop, 105), 24.5f);
            });
            CCCallFunc callBack2 = new CCCallFunc(() =>
            {
                bullets.AddBullet(bulletType, posX - 20, posY - 30, pos2, MainActivity.GiveMePercentage(MainActivity.screenTop, 105), 24.5f);
            });
            CCCallFunc callBack3 = new CCCallFunc(() =>
            {
                bullets.AddBullet(bulletType, posX - 20, posY - 30, pos3, MainActivity.GiveMePercentage(MainActivity.screenTop, 105), 24.5f);
            });

            // Shots fire in the order left, near-centre, right, each after a 0.5 s wait in the
            // cono sprite's action sequence.
            Animations.SequenceAnimationSprite(cono, 1, false, Animations.WaitAction(0.5f), callBack, Animations.WaitAction(0.5f), callBack3, Animations.WaitAction(0.5f), callBack2);
        }


        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            // tiempoBullet resets only when a spread starts. While the cone is outside the band
            // the timer keeps growing, so it fires on the first frame it re-enters.
            tiempoBullet += frameTimeInSeconds;

            //add bullets
            if (bulletFrequency - tiempoBullet < 0 && PositionY < (MainActivity.GiveMePercentage(MainActivity.screenTop, 77)) && PositionY > (MainActivity.GiveMePercentage(MainActivity.screenTop, 21)) && !isDestroyed)
            {
                AddBulletEnemy(bullets, typeBullet, posX, posY, destinationX, destinationY);
                tiempoBullet = 0;
            }

            // The walk runs from the end so that removing an entry does not shift the entries
            // still to be visited.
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
                BulletLogic(frameTimeInSeconds, bullets, posX, posY, destinationX, destinationY);
            }
        }
    }
}
