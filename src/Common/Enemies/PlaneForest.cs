/*
 * Defines a plane enemy that drops bullets at a fixed interval while inside a vertical band, with
 * a faster shot higher up the screen. The node is scaled to 0.8 and made transparent. Its children
 * are the visible plane, an invisible touch sprite of the same size and offset, and a darkened
 * shadow. Activity runs each frame, gated by canFire, and hands control to BulletLogic.
 * BulletLogic times the shots, calls AddBulletEnemy and removes bullets that have dropped below y
 * 0.
 */
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Beach
{
    public class PlaneForest : Enemigo
	{
		public CCSprite SombraEnemigoSprite;
		public bool canFire = true;
		public string typeBullet;
		public float tiempoBullet = 0;
		public float bulletFrequency;
		public CCSprite planeSprite;

		public PlaneForest() : base("Forest/plane")
		{
            typeBullet = "bullet_apache";
            bulletFrequency = 2f;
            
            Scale = 0.8f;
            Opacity = 0;
            vida = 40;
            // Lower-left anchoring with the same 30 offset and 0.9 scale puts the plane and its
            // touch sprite on one spot, so the touch sprite lines up with the drawn plane.
            planeSprite = new CCSprite("Forest/plane")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX + 30,
                PositionY = PositionY,
                ScaleX = 0.9f,
                ScaleY = 0.9f,
                Opacity = 255
            };
            AddChild(planeSprite, 2);
            spriteToque = new CCSprite("Forest/plane_touch")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX + 30,
                PositionY = PositionY,
                ScaleX = 0.9f,
                ScaleY = 0.9f,
                Opacity = 0
            };
            AddChild(spriteToque, 2);

            SombraEnemigoSprite = new CCSprite("Forest/plane_sombra")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                PositionX = PositionX + 100,
                PositionY = PositionY - 40,
                ScaleX = 0.4f,
                ScaleY = 0.4f,
                Opacity = 100
            };
            AddChild(SombraEnemigoSprite, 1);
            // The shadow is tinted black once over 0.1 s. With opacity 100 and z 1 it draws as a
            // dark patch under the plane.
            Animations.SequenceAnimationSprite(SombraEnemigoSprite, 1, false, Animations.TintTo(0.1f, 0, 0, 0));
        }

		void AddBulletEnemy(BulletsEnemy bullets, string bulletType, float posX, float posY)
		{
			// The speed argument depends on height: 8 above the 70 value derived from screenTop, 5
			// at or below it. Bullets start 35 right and 20 below the position passed in and are
			// aimed at (0, 0).
			if (PositionY > MainActivity.GiveMePercentage(MainActivity.screenTop, 70))
			{
				bullets.AddBullet(bulletType, posX + 35, posY - 20, 0, 0, 8);
			}
			else if (PositionY <= MainActivity.GiveMePercentage(MainActivity.screenTop, 70))
			{
				bullets.AddBullet(bulletType, posX + 35, posY - 20, 0, 0, 5);
			}
		}

		void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets)
		{
			tiempoBullet += frameTimeInSeconds;

			// A shot needs more than bulletFrequency seconds since the last one and PositionY
			// strictly between the 50 and 90 marks. The timer keeps running outside the band, so
			// the first shot on entering can come immediately.
			if (bulletFrequency - tiempoBullet < 0 && PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 90) && PositionY > MainActivity.GiveMePercentage(MainActivity.screenTop, 50) && isDestroyed == false)
			{
				AddBulletEnemy(bullets, typeBullet, PositionX, PositionY);
				tiempoBullet = 0;
			}

			// Backward traversal keeps the remaining indexes valid while entries are removed.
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
			if (canFire) BulletLogic(frameTimeInSeconds, bullets);
		}
	}
}
