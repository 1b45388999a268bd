/*
 * Drives a city boss whose body, four spinning propeller sprites, shadow and touch sprite are
 * child sprites of the node, and whose attacks run as a cycle switched by three flags. While
 * canFire is set, Activity accumulates time and, every ten seconds, fires a five-bullet fan, spins
 * the boss and later sets canRayo. Activity2 fires turret and train bullets while canFireRotating
 * is set; once canRayo is set it clears both other flags and fires a beam every 1.5 seconds. The
 * fourth beam call restores canFire and canFireRotating and clears canRayo, so the cycle starts
 * again.
 */
using System;
using CocosSharp;

namespace WingsSavior.Common.Layers.Boss
{

	public class BossCity : Boss
	{
		/// <summary>
		/// The four propeller sprites share one texture and scale and differ only in their offsets
		/// from the body.
		/// </summary>
		public CCSprite helice1;
		public CCSprite helice2;
		public CCSprite helice3;
		public CCSprite helice4;
		/// <summary>
		/// Shadow is added at z-order 1, under the body and propellers at 2, so it is drawn behind
		/// them.
		/// </summary>
		public CCSprite basicSpriteSombra;
		/// <summary>
		/// Set by the startRayo callback in BulletLogic and cleared in AddBulletRayo when countRayo
		/// reaches 3; while true, Activity2 keeps canFire and canFireRotating false.
		/// </summary>
		public bool canRayo;
		public bool canFireRotating = true;
		public bool canFire = true;
		/// <summary>
		/// Counts beams fired in the current beam phase; reset to 0 when the phase starts.
		/// </summary>
		public int countRayo = 0;
		/// <summary>
		/// The four timers hold accumulated seconds since each attack last fired; each is compared
		/// against its own threshold and reset to 0 when it fires.
		/// </summary>
		public float tiempoRayo;
		public float tiempoVoltereta;
		public float tiempoTorretas;
		public float tiempoBullet;

		public BossCity(string sprite) : base("City/Boss/boss_city.webp")
		{

			this.Scale = 1.5f;
			// The boss node itself is transparent; what shows is the child sprites, which set
			// their own opacity.
			this.Opacity = 0;
			float escalaHelice = 0.34f;

			this.basicSprite = new CCSprite("City/Boss/boss_city.webp", null) { BlendFunc = CocosSharp.CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorLowerLeft, PositionX = this.PositionX, PositionY = this.PositionY - 5, Scale = 1f, Opacity = 255 };

			this.AddChild(this.basicSprite, 2);

			this.helice1 = new CCSprite("City/Boss/boss_city_helice.webp", null) { BlendFunc = CocosSharp.CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddle, PositionX = this.PositionX + 79, PositionY = this.PositionY + 211, Scale = escalaHelice, Opacity = 255 };

			this.AddChild(this.helice1, 2);

			// Each propeller gets a repeating RotateBy of 2 degrees per 0.01 seconds.
			Animations.SequenceAnimationSprite(this.helice1, 0, true, Animations.RotateBy(0.01f, 2f));

			this.helice2 = new CCSprite("City/Boss/boss_city_helice.webp", null) { BlendFunc = CocosSharp.CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddle, PositionX = this.PositionX + 49, PositionY = this.PositionY + 81, Scale = escalaHelice, Opacity = 255 };
			this.AddChild(this.helice2, 2);

			Animations.SequenceAnimationSprite(this.helice2, 0, true, Animations.RotateBy(0.01f, 2f));

			this.helice3 = new CCSprite("City/Boss/boss_city_helice.webp", null) { BlendFunc = CocosSharp.CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddle, PositionX = this.PositionX + 249, PositionY = this.PositionY + 211, Scale = escalaHelice, Opacity = 255 };

			this.AddChild(this.helice3, 2);

			Animations.SequenceAnimationSprite(this.helice3, 0, true, Animations.RotateBy(0.01f, 2f));

			this.helice4 = new CCSprite("City/Boss/boss_city_helice.webp", null) { BlendFunc = CocosSharp.CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddle, PositionX = this.PositionX + 280, PositionY = this.PositionY + 83, Scale = escalaHelice, Opacity = 255 };

			this.AddChild(this.helice4, 2);

			Animations.SequenceAnimationSprite(this.helice4, 0, true, Animations.RotateBy(0.01f, 2f));

			// Touch sprite sits on the top z-order at opacity 0.
			this.spriteToque = new CCSprite("City/Boss/boss_touch.webp", null) { AnchorPoint = CCPoint.AnchorLowerLeft, PositionX = this.PositionX, PositionY = this.PositionY, Scale = 1, Opacity = 0 };
			this.AddChild(this.spriteToque, 5);

			this.basicSpriteSombra = new CCSprite("City/Boss/boss_city_sombra.webp", null) { BlendFunc = CocosSharp.CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorLowerLeft, PositionX = this.PositionX + 70, PositionY = this.PositionY - 160, Scale = 1f, Opacity = 200 };
			this.AddChild(this.basicSpriteSombra, 1);
		}


		//Addbullet

		private void AddBulletEnemy(BulletsEnemy bullets, string bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
		{
			// Every turret and train shot is lowered 20 units from the requested origin.
			bullets.AddBullet(bulletType, posX, posY - 20, destinationX, destinationY, bulletSpeed);
		}
		/// <summary>
		/// Moves the boss horizontally to destinationX over one second and, after a 0.5-second
		/// wait, spawns the beam at destinationX, 5% of screenTop below posY. The move and the
		/// delayed shot are passed as two separate calls. The countRayo check runs before Activity2
		/// increments it: calls with counts 0, 1, 2 and 3 give four beams, and the fourth ends the
		/// phase.
		/// </summary>
		private void AddBulletRayo(BulletsEnemy bullets, string bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
		{
			CCCallFunc addbullet = new CCCallFunc(() =>
			{
				bullets.AddBullet(bulletType, Convert.ToInt32(destinationX), posY - Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 5)), destinationX, destinationY, bulletSpeed);

			});
			Animations.SequenceAnimationSprite(this, 1, false, Animations.MoveTo(1f, Convert.ToInt32(destinationX), Convert.ToInt32(this.PositionY), "3.2"));
			Animations.SequenceAnimationSprite(this, 1, false, Animations.WaitAction(0.5f), addbullet);

			if (this.countRayo == 3)
			{
				this.canRayo = false;
				this.canFire = true;
				this.canFireRotating = true;
			}

		}


		/// <summary>
		/// The beam always heads to y = -100, below the screen, at speed 2.65; it starts 1% of
		/// screenTop below the boss.
		/// </summary>
		public void BulletLogicRayo(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
		{
			AddBulletRayo(bullets, "bullet_long", this.PositionX, this.PositionY - Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 1)), destinationX, -100, 2.65f);
		}



		/// <summary>
		/// Two independent 1.5-second timers: one fires a pair of turret bullets 7% of screen width
		/// left and right of the boss, the other a pair of train bullets 28% out. Both pairs start
		/// 7% of screenTop below the boss. The left turret shot is faster, 7.5 against 6.
		/// </summary>
		public void BulletLogicTorretas(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
		{
			this.tiempoTorretas += frameTimeInSeconds;

			// True once more than 1.5 seconds have accumulated; the same comparison form is used
			// by every timer here.
			if (1.5f - this.tiempoTorretas < 0)
			{
				this.tiempoTorretas = 0;
				this.AddBulletEnemy(bullets, "bullet_beach_torreta", this.PositionX - Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 7)), this.PositionY - Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 7)), destinationX, destinationY, 7.5f);
				this.AddBulletEnemy(bullets, "bullet_beach_torreta", this.PositionX + Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 7)), this.PositionY - Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 7)), destinationX, destinationY, 6f);
			}
			this.tiempoBullet += frameTimeInSeconds;

			if (1.5f - this.tiempoBullet < 0)
			{
				this.AddBulletEnemy(bullets, "bullet_train", this.PositionX - Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 28)), this.PositionY - Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 7)), destinationX, destinationY, 8.7f);
				this.AddBulletEnemy(bullets, "bullet_train", this.PositionX + Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 28)), this.PositionY - Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 7)), destinationX, destinationY, 8.7f);
				this.tiempoBullet = 0;
			}
		}

		/// <summary>
		/// Runs only while canFire is true, so tiempoVoltereta pauses during the beam phase. After
		/// more than ten seconds it passes three sequences to Animations: the fan of shots after 1
		/// second, a 1080-degree spin over 5 seconds, and startRayo after 7 seconds.
		/// </summary>
		private void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
		{
			this.tiempoVoltereta += frameTimeInSeconds;

			if (10f - this.tiempoVoltereta < 0)
			{
				//torretas escudo
				int posX = 0;
				int posY = -100;
				// Captured by addBullet2, so each run of that callback raises the origin another
				// 30 units; the first run fires from 30 above the boss.
				int count = 0;
				CCCallFunc startRayo = new CCCallFunc(() =>
				{
					this.canRayo = true;
					this.countRayo = 0;
				});

				CCCallFunc addBullet2 = new CCCallFunc(() =>
				{
					count += 30;
					posY = count;
					this.AddBulletEnemy(bullets, "bullet_beach_super_torreta", this.PositionX + posX, this.PositionY + posY, this.PositionX, destinationY, 8.65f);
					// The five shots aim at the boss's own X and at ±69% and ±139% of screen width
					// from it. The outer pair is slightly faster at 8.9.
					this.AddBulletEnemy(bullets, "bullet_beach_super_torreta", this.PositionX + posX, this.PositionY + posY, this.PositionX + Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69)), destinationY, 8.7f);
					this.AddBulletEnemy(bullets, "bullet_beach_super_torreta", this.PositionX + posX, this.PositionY + posY, this.PositionX + Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 139)), destinationY, 8.9f);
					this.AddBulletEnemy(bullets, "bullet_beach_super_torreta", this.PositionX + posX, this.PositionY + posY, this.PositionX - Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69)), destinationY, 8.7f);
					this.AddBulletEnemy(bullets, "bullet_beach_super_torreta", this.PositionX + posX, this.PositionY + posY, this.PositionX - Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 139)), destinationY, 8.9f);

				});

				Animations.SequenceAnimationSprite(this, 5, false, Animations.WaitAction(1f), addBullet2);
				//MODO TORRETA
				Animations.SequenceAnimationSprite(this, 1, false, Animations.RotateBy(5f, 1080, "1.1"));
				Animations.SequenceAnimationSprite(this, 1, false, Animations.WaitAction(7), startRayo);


				this.tiempoVoltereta = 0;
			}


		}


		override public void Activity(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
		{

			if (this.canFire)
			{

				BulletLogic(frameTimeInSeconds, bullets, destinationX, destinationY);
			}
		}

		override public void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
		{
			if (this.canFireRotating)
			{
				// Turret and train shots always aim at y = -100 here, whatever destinationY the
				// caller passes.
				BulletLogicTorretas(frameTimeInSeconds, bullets, destinationX, -100);
			}

			if (this.canRayo)
			{

				// Both flags are forced off every frame while the beam phase lasts; only
				// AddBulletRayo turns them back on.
				canFire = false;
				canFireRotating = false;
				this.tiempoRayo += frameTimeInSeconds;

				if (1.5f - this.tiempoRayo < 0)
				{
					BulletLogicRayo(frameTimeInSeconds, bullets, destinationX, destinationY);
					this.tiempoRayo = 0;
					this.countRayo++;
				}
			}
		}
	}

}
