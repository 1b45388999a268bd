/*
 * Builds a plane enemy whose body and shadow textures are picked by the caller under Beach/, with
 * a propeller animated from a sprite sheet, and gives it timed shots inside a vertical band. The
 * constructor layers the shadow at z 1, the body and touch sprite at z 2, and the propeller at z 6
 * so it draws over everything. Each frame Activity calls BulletLogic while canFire holds.
 * BulletLogic advances tiempoBullet and fires through AddBulletEnemy once more than
 * bulletFrequency seconds have passed. It then resets the timer and removes bullets below y 0.
 */
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Beach
{
    public class StandardPlane : Enemigo
	{
		public CCSprite SombraEnemigoSprite;
		public CCSprite heliceSombraSprite;
		public CCSprite heliceSprite;
		public bool canFire = true;
		public string typeBullet;
		public float tiempoBullet = 0;
		public float bulletFrequency;
		public CCSprite planeSprite;

		public StandardPlane(string sprite, string sombra, string helice, string heliceSombra) : base("Beach/enemy")
		{
            typeBullet = "bullet_apache";
            bulletFrequency = 2f;

            Scale = 0.8f;
            Opacity = 0;
            vida = 30;

			// The propeller is held only in a local variable, so after construction it is
			// reachable only as a child of this node, not through a field.
			var heliceWorldSheetSpinning = new CCSpriteSheet("Beach/helice_plane.plist");

			// Showing frame 0 first gives the sprite an image before the looping animation begins.
			// The sheet must hold at least one frame.
			var heliceSprite1 = new CCSprite()
			{
				AnchorPoint = CCPoint.AnchorMiddle,
				PositionX = PositionX + 68,
				PositionY = PositionY,
				ScaleX = 0.5f,
				ScaleY = 0.4f,
				Opacity = 255,
				SpriteFrame = heliceWorldSheetSpinning.Frames[0]
            };
			AddChild(heliceSprite1, 6);
			// Cycles every propeller frame at 0.05 s each, with no end.
			CCRepeatForever myRepeat = new CCRepeatForever(new CCAnimate(new CCAnimation(heliceWorldSheetSpinning.Frames, 0.05f)));
			heliceSprite1.RunActions(myRepeat);

			planeSprite = new CCSprite("Beach/" + sprite)
            {
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX + 30,
                PositionY = PositionY,
                ScaleX = 0.9f,
                ScaleY = 0.9f,
                Opacity = 255
            };
            AddChild(planeSprite, 2);
            // The hit sprite is invisible and shares the body's lower-left corner and offset. It
            // is drawn at twice the body's scale (1.8 against 0.9).
            spriteToque = new CCSprite("Beach/enemy_touch")
            {
                AnchorPoint = CCPoint.AnchorLowerLeft,
                PositionX = PositionX + 30,
                PositionY = PositionY,
                ScaleX = 1.8f,
                ScaleY = 1.8f,
                Opacity = 0
            };
            AddChild(spriteToque, 2);

            SombraEnemigoSprite = new CCSprite("Beach/" + sombra)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                PositionX = PositionX + 100,
                PositionY = PositionY - 40,
                ScaleX = 1.1f,
                ScaleY = 1.1f,
                Opacity = 100
            };
            AddChild(SombraEnemigoSprite, 1);
            Animations.SequenceAnimationSprite(SombraEnemigoSprite, 1, false, Animations.TintTo(0.1f, 0, 0, 0));
        }

		void AddBulletEnemy(BulletsEnemy bullets, string bulletType, float posX, float posY)
		{
			// The speed argument is 8 when PositionY is above the 70 value derived from screenTop,
			// and 5 at or below it. A plane sitting exactly on the mark gets 5. Each bullet starts
			// 35 right and 20 below the passed position, aimed at (0, 0).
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

			// Fires only after strictly more than 2 s of accumulated frame time, and only while
			// PositionY lies strictly between the 50 and 90 marks.
			if (bulletFrequency - tiempoBullet < 0 && PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 90) && PositionY > MainActivity.GiveMePercentage(MainActivity.screenTop, 50) && isDestroyed == false)
			{
				AddBulletEnemy(bullets, typeBullet, PositionX, PositionY);
				tiempoBullet = 0;
			}

			// Iterating from the end keeps removals from disturbing the entries still ahead.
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
