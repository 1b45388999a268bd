/*
 * Defines a turret enemy that fires at a target the caller supplies, from a launch point the
 * caller also supplies. The node's own texture is hidden, and a caller-chosen Beach/ texture plus
 * an invisible touch sprite are its children. Activity does nothing. The per-frame entry is
 * Activity2, which calls BulletLogic with the caller's coordinates while canFire is set.
 * BulletLogic advances tiempoBullet, fires through AddBulletEnemy when due, and removes bullets
 * below y 0.
 */
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Beach
{
    public class Torreta : Enemigo
    {
        public CCSprite torretaSprite;
        public bool canFire = true;
        public string typeBullet;
        public float tiempoBullet = 0;
        public float bulletFrequency;

        public Torreta(string sprite) : base("Beach/torreta")
        {
            typeBullet = "bullet_police";
            bulletFrequency = 2f;
            Opacity = 0;
            vida = 70;
            torretaSprite = new CCSprite("Beach/" + sprite)
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX,
                PositionY = PositionY,
                ScaleX = 0.8f,
                ScaleY = 0.8f,
                Opacity = 255
            };
            AddChild(torretaSprite, 2);

            // The touch sprite is offset 50 right and 50 up from the middle-anchored turret. Its
            // scale of 1.6 is double the turret's 0.8.
            spriteToque = new CCSprite("Beach/torreta_touch")
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 50,
                PositionY = PositionY + 50,
                ScaleX = 1.6f,
                ScaleY = 1.6f,
                Opacity = 0
            };
            AddChild(spriteToque, 2);
        }

        void AddBulletEnemy(BulletsEnemy bullets, string bulletType, float posX, float posY, float destinationX, float destinationY)
        {
            // The launch point moves 20 right when PositionX is left of the 50 value derived from
            // screenRight, and 20 left otherwise. In both cases it starts 30 down and uses speed
            // argument 7.5.
            if (PositionX < MainActivity.GiveMePercentage(MainActivity.screenRight, 50))
            {
                bullets.AddBullet(bulletType, posX + 20, posY - 30, destinationX, destinationY, 7.5f);
            }
            else
            {
                bullets.AddBullet(bulletType, posX - 20, posY - 30,destinationX,destinationY,7.5f);
            }
        }

        void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            tiempoBullet += frameTimeInSeconds;

            // The band check reads this node's PositionY, while the bullet starts from the posX
            // and posY handed in. The timer must strictly exceed bulletFrequency before a shot.
            if (bulletFrequency - tiempoBullet < 0 && PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 77) && PositionY > MainActivity.GiveMePercentage(MainActivity.screenTop, 42) && isDestroyed == false)
            {
                AddBulletEnemy(bullets, typeBullet, posX, posY, destinationX, destinationY);                
                tiempoBullet = 0;
            }

            // Going from the last index down lets bullets be removed mid-loop without skipping
            // any.
            for (int i = bullets.balas.Count - 1; i > -1; i--)
            {
                CCSprite bala = bullets.balas[i];
                if (bala.PositionY < 0)
                {
                    bala.RemoveFromParent(true);
                    bullets.balas.Remove(bala);
                }
            }
        }

        public override void Activity(float frameTimeInSeconds, BulletsEnemy bullets)
        {
        }

        public override void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float posX, float posY, float destinationX, float destinationY)
        {
            // The caller's destinationY is replaced by -100, so the turret aims at the caller's x
            // at a fixed y.
            if (canFire) BulletLogic(frameTimeInSeconds, bullets, posX, posY,destinationX,-100);
        }
    }
}
