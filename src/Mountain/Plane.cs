/*
 * Defines an enemy plane built from a hidden base sprite plus a body sprite, an invisible enlarged
 * sprite and a semi-transparent shadow. Each frame Activity2 runs BulletLogic while canFire holds.
 * BulletLogic adds time to tiempoBullet, adds one bullet to the shared BulletsEnemy list once the
 * timer passes bulletFrequency, and drops bullets that have fallen below y = 0.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using System.Runtime;
using WingsSavior.Common.Layers.Player;
using Android.Widget;
using static CocosSharp.CCLayer;
using WingsSavior.Beach;

namespace WingsSavior.Mountain
{
	public class Plane: Enemigo
	{
		public int positionXLimit = 300;
		public bool canFire = true;
		public CCSprite SombraEnemigoSprite;
		public CCSprite heliceSombraSprite;
		public CCSprite heliceSprite;
		public string typeBullet;
		public float tiempoBullet;
		public float bulletFrequency;
		public CCSprite planeSprite;

		public Plane(String sprite, String sombra, String helice, String heliceSombra):base("Mountains/plane.webp")
		{
			this.typeBullet = "bullet_plane";

			this.bulletFrequency = 1;
			this.Scale = 0.8f;
			// The base sprite is hidden, and planeSprite below carries the visible body.
			this.Opacity = 0;
			this.vida = 50;

			this.planeSprite = new CCSprite("Mountains/"+ sprite + ".webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				AnchorPoint = CCPoint.AnchorLowerLeft,
				PositionX = this.PositionX + 30,
				PositionY = this.PositionY,
				
				ScaleX = 0.9f,
				ScaleY = 0.9f,
				Opacity = 255,
			};
			base.AddChild(this.planeSprite,2);

			this.spriteToque = new CCSprite("Mountains/plane_touch")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				AnchorPoint = CCPoint.AnchorLowerLeft,
				PositionX = this.PositionX + 30,
				PositionY = this.PositionY - 10,
				
				ScaleX = 6.2f,
				ScaleY = 6.2f,
				Opacity = 0
			};
			// Added fully transparent at 6.2 times scale, so it takes up space without being
			// drawn.
			base.AddChild(this.spriteToque, 2);
			
			this.SombraEnemigoSprite = new CCSprite("Mountains/" + sombra + ".webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				AnchorPoint = CCPoint.AnchorMiddleBottom,
				PositionX = this.PositionX + 170,
				PositionY = this.PositionY - 100,
				
				ScaleX = 0.4f,
				ScaleY = 0.4f,
				Opacity = 100,
			};
			base.AddChild(this.SombraEnemigoSprite, 1);
			Common.Animations.SequenceAnimationSprite(SombraEnemigoSprite, 1, false, Common.Animations.TintTo(0.1f, 0, 0, 0, ""));
		}
		private void AddBulletEnemy(BulletsEnemy bullets, String bulletType, float destinationX, float destinationY)
		{
			bullets.AddBullet(bulletType, this.PositionX, this.PositionY, destinationX, destinationY, 6.5f);
		}
		private void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
		{
			this.tiempoBullet += frameTimeInSeconds;

			// A shot needs more than bulletFrequency seconds of buildup. With 0.016 s frames, the
			// timer reaches 1.008 on the 63rd frame. The plane must also be left of positionXLimit
			// and not destroyed.
			if ((bulletFrequency - this.tiempoBullet < 0) && this.PositionX < positionXLimit && !this.isDestroyed && canFire)
			{
				this.AddBulletEnemy(bullets, typeBullet, destinationX, destinationY);
				this.tiempoBullet = 0;
				// Nothing in this class sets canFire back to true, so each plane fires at most
				// once.
				this.canFire = false;
			}

			// Walks backwards so that removing an entry does not shift the indices still to visit.
			for (int i = (bullets.balas.Count - 1); i > -1; i--)
			{
				CCSprite bala = bullets.balas[i];

				if ((bala.PositionY < 0))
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
			if (canFire)
			{
				// Aims at destinationX but fixes the target Y at -100, below the bottom edge. posX
				// and posY are not used.
				this.BulletLogic(frameTimeInSeconds, bullets, destinationX, -100);
			}
		}
	}
}
