/*
 * Models a helicopter enemy built from stacked sprites that fires into a shared enemy bullet pool.
 * Each frame Activity gates BulletLogic on canFire. BulletLogic advances a timer and, inside a
 * vertical band of the screen, calls AddBulletEnemy, then prunes bullets that have left the
 * bottom. Large variants fire a timed three-shot burst whose pattern depends on bigLeft. Small
 * ones fire one shot and then clear canFire, so they stop shooting.
 */
using CocosSharp;
using System;
using WingsSavior.Common;
using WingsSavior.Common.Layers;

namespace WingsSavior.Forest
{
	public class Apache: Enemigo
	{
		/// <summary>
		/// Cleared after a small apache's single shot; nothing in this class sets it back to true.
		/// </summary>
		public bool canFire = true;
		public bool bigLeft = true;

		public CCSprite SombraEnemigoSprite;
		public CCSprite heliceSombraSprite;
		public CCSprite heliceSprite;
		public string typeBullet;
		public float tiempoBullet;
		/// <summary>
		/// Seconds that tiempoBullet must exceed before the next shot; ForestLayer raises it to 2
		/// for large variants.
		/// </summary>
		public float bulletFrequency;

		public bool isBig;
		public CCSprite apacheSprite;

		public Apache(String sprite, String sombra, String helice, String heliceSombra, String toque) : base("Forest/apache_sprite")
		{
			this.typeBullet = "bullet_apache";

			this.bulletFrequency = 1;
			// The Enemigo base node keeps its own texture at opacity 0, and the helicopter parts
			// are the child sprites added below.
			this.Opacity = 0;
			if (isBig)
			{
				this.vida = 90;
			}
			else
			{
				this.vida = 40;
			}

			this.apacheSprite = new CCSprite("Forest/" + sprite)
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				AnchorPoint = CCPoint.AnchorMiddle,
				PositionX = this.PositionX,
				PositionY = this.PositionY,

				ScaleX = 1,
				ScaleY = 1,
				Opacity = 255,
			};
			base.AddChild(this.apacheSprite, 2);

			this.spriteToque = new CCSprite("Forest/" + toque)
			{
				AnchorPoint = CCPoint.AnchorMiddle,
				PositionX = this.PositionX,
				PositionY = this.PositionY,

				ScaleX = 1.7f,
				ScaleY = 1.7f,
				Opacity = 0
			};
			base.AddChild(this.spriteToque, 2);

			this.heliceSprite = new CCSprite("Forest/" + helice)
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				AnchorPoint = CCPoint.AnchorMiddle,
				PositionX = this.PositionX,
				PositionY = this.PositionY - 10,
				ScaleX = 1,
				ScaleY = 1
			};
			base.AddChild(this.heliceSprite, 2);
			Common.Animations.SequenceAnimationSprite(heliceSprite, 0, true, Common.Animations.RotateBy(0.01f, 10, ""));
			
			// The shadow sprites sit at z-order 1 beneath the body and rotor at 2. They are offset
			// 50 right and 50 down and scaled to 0.75.
			this.SombraEnemigoSprite = new CCSprite("Forest/" + sombra)
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				AnchorPoint = CCPoint.AnchorMiddle,
				PositionX = this.PositionX + 50,
				PositionY = this.PositionY - 50,
				ScaleX = 0.75f,
				ScaleY = 0.75f,
				Opacity = 100,
			};
			base.AddChild(this.SombraEnemigoSprite, 1);
			Common.Animations.SequenceAnimationSprite(SombraEnemigoSprite, 1, false, Common.Animations.TintTo(0.1f, 0, 0, 0, ""));
			
			this.heliceSombraSprite = new CCSprite("Forest/" + heliceSombra)
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				AnchorPoint = CCPoint.AnchorMiddle,
				PositionX = this.PositionX + 50,
				PositionY = this.PositionY - 50,
				ScaleX = 0.75f,
				ScaleY = 0.75f,
				Opacity = 130,
			};
			base.AddChild(this.heliceSombraSprite, 1);
			Common.Animations.SequenceAnimationSprite(heliceSombraSprite, 1, false, Common.Animations.TintTo(0.1f, 0, 0, 0, ""));
			
			// The shadow rotor gets the same RotateBy call with the flag true as heliceSprite, so
			// shadow and rotor turn alike.
			Common.Animations.SequenceAnimationSprite(heliceSombraSprite, 0, true, Common.Animations.RotateBy(0.01f, 10, ""));
		}
		private void AddBulletEnemy(BulletsEnemy bullets, String bulletType, float posX, float posY)
		{
			if (this.isBig)
			{
				if (this.bigLeft)
				{
					CCCallFunc call1;
					CCCallFunc call2;
					CCCallFunc call3;

					// The lambdas capture posX and posY when the burst starts. The second and
					// third shots, 0.3 s and 0.6 s later, leave from that spot even if the
					// helicopter has moved since.
					call1 = new CCCallFunc(() =>
					{
						bullets.AddBullet(bulletType, posX, posY - 50, MainActivity.GiveMePercentage(MainActivity.screenRight, 55), -500, 8);
					});
					call2 = new CCCallFunc(() =>
					{
						bullets.AddBullet(bulletType, posX, posY - 50, MainActivity.GiveMePercentage(MainActivity.screenRight, 139), MainActivity.GiveMePercentage(MainActivity.screenTop, 7), 7);
					});
					call3 = new CCCallFunc(() =>
					{
						bullets.AddBullet(bulletType, posX, posY - 100, -200, MainActivity.GiveMePercentage(MainActivity.screenTop, 14), 7);
					});

					Common.Animations.SequenceAnimationSprite(apacheSprite, 1, false, call1, Common.Animations.WaitAction(0.3f), call2, Common.Animations.WaitAction(0.3f), call3);
				}
				else
				{
					//right
					CCCallFunc call1;
					CCCallFunc call2;
					CCCallFunc call3;

					// The bigLeft false pattern starts each shot 100 units left of posX and aims
					// at different targets.
					call1 = new CCCallFunc(() =>
					{
						bullets.AddBullet(bulletType, posX - 100, posY - 50, MainActivity.GiveMePercentage(MainActivity.screenRight, 14), -500, 8);
					});
					call2 = new CCCallFunc(() =>
					{
						bullets.AddBullet(bulletType, posX - 100, posY - 50, MainActivity.GiveMePercentage(MainActivity.screenRight, 166), MainActivity.GiveMePercentage(MainActivity.screenTop, 7), 7);
					});
					call3 = new CCCallFunc(() =>
					{
						bullets.AddBullet(bulletType, posX - 100, posY - 100, -400, MainActivity.GiveMePercentage(MainActivity.screenTop, 14), 6);
					});

					Common.Animations.SequenceAnimationSprite(apacheSprite, 1, false, call1, Common.Animations.WaitAction(0.3f), call2, Common.Animations.WaitAction(0.3f), call3);
				}
			}
			else
			{
				// A small apache fires once: clearing canFire makes Activity skip BulletLogic on
				// every later frame.
				this.canFire = false;
				bullets.AddBullet(bulletType, posX - 20, posY - 50, 0, 0, 5.5f);
			}
		}
		private void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets)
		{
			this.tiempoBullet += frameTimeInSeconds;

			// tiempoBullet keeps growing while the apache is outside the 21%–77% band, so it fires
			// on its first frame inside the band. Example: with bulletFrequency 2 and 0.5 s
			// frames, it fires on the fifth frame, when the sum reaches 2.5.
			if ((bulletFrequency - this.tiempoBullet < 0) && this.PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 77) && this.PositionY > MainActivity.GiveMePercentage(MainActivity.screenTop, 21) && !this.isDestroyed)
			{
				AddBulletEnemy(bullets, typeBullet, this.PositionX, this.PositionY);
				this.tiempoBullet = 0;
			}

			// Every apache scans the whole shared bullet list, walking backwards so that removing
			// an item does not skip the next one.
			for (int i = (bullets.balas.Count - 1); i > -1; i--)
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
			if (this.canFire == true)
			{
				this.BulletLogic(frameTimeInSeconds, bullets);
			}
		}
	}
}
