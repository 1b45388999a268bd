/*
 * Drives a space boss that drifts inside a box on screen and alternates between a normal firing
 * mode and a reverse mode. Until eight normal shots have gone out, firstFire keeps normal shots
 * coming even in reverse mode. The constructor also turns reverseMode on after 10.9 seconds. Each
 * eight-second check in reverse mode flips the boss 180 degrees and fires a beam while it slides
 * toward the target X. Inverse shots fire during that window. A scheduled sequence then flips the
 * boss back and restores normal fire. The flags iniciaDisparoNormal, iniciaDisparoNormalInverso
 * and reverseMode, all set by both per-frame code and delayed callbacks, decide which branch runs.
 */
using System;
using CocosSharp;

namespace WingsSavior.Common.Layers.Boss
{

	public class BossSpace : Boss
	{
		public CCSprite basicSpriteSombra;
		/// <summary>
		/// Drift step per call in each axis; it starts at 0.5 and becomes ±1 after the first bound
		/// is crossed.
		/// </summary>
		public float dx = 0.5f;
		public float dy = 0.5f;
		public bool iniciaDisparoNormal = true;
		public bool iniciaDisparoNormalInverso = false;
		public bool canFire = true;
		public float tiempoReverse;
		public float tiempoNormal;
		public float tiempoZigZag;
		/// <summary>
		/// While true, normal shots fire regardless of reverseMode; cleared once more than seven
		/// normal shots have been counted.
		/// </summary>
		public bool firstFire = true;
		public int countNormalBullets = 0;

		public BossSpace(String sprite) : base("Space/boss_space.webp")
		{
			this.AnchorPoint = CCPoint.AnchorMiddle;
			this.Scale = 1.5f;
			this.Opacity = 0;
			this.bossType = "space_boss";

			this.basicSprite = new CCSprite("Space/boss_space.webp", null) { BlendFunc = CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorLowerLeft, PositionX = this.PositionX, PositionY = this.PositionY, Scale = 1f, Opacity = 255 };

			this.AddChild(this.basicSprite, 2);

			this.spriteToque = new CCSprite("Space/boss_space_touch", null) { AnchorPoint = CCPoint.AnchorLowerLeft, PositionX = this.PositionX, PositionY = this.PositionY, Scale = 2f, Opacity = 0 };
			this.AddChild(this.spriteToque, 5);

			CCCallFunc esperaLlegada = new CCCallFunc(() =>
			{
				this.reverseMode = true;
			});
			// Once the 10.9-second wait ends the boss enters reverse mode, stops drifting and
			// stops zigzag fire.
			Animations.SequenceAnimationSprite(this, 1, false, Animations.WaitAction(10.9f), esperaLlegada);
		}

		private void AddBulletEnemy(BulletsEnemy bullets, string bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
		{
			// Normal and zigzag shots are lowered by 3% of screenTop from the given origin.
			bullets.AddBullet(bulletType, posX, posY - MainActivity.GiveMePercentage(MainActivity.screenTop, 3), destinationX, destinationY, bulletSpeed);
		}

		public void AddBulletInverseMetralleta(BulletsEnemy bullets, string bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
		{
			// These two spawn helpers lower the origin by 5% of screenRight, a width-based offset,
			// not a height-based one.
			bullets.AddBullet(bulletType, posX, posY - MainActivity.GiveMePercentage(MainActivity.screenRight, 5), destinationX, destinationY, bulletSpeed);
		}

		public void AddBulletRayo(BulletsEnemy bullets, string bulletType, float posX, float posY, float destinationX, float destinationY, float bulletSpeed)
		{
			bullets.AddBullet(bulletType, posX, posY - MainActivity.GiveMePercentage(MainActivity.screenRight, 5), destinationX, destinationY, bulletSpeed);
		}

		private void BulletLogic(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
		{
			this.tiempoNormal += frameTimeInSeconds;

			if (1f - this.tiempoNormal < 0)
			{
				// && binds tighter than ||, so this reads firstFire || (!reverseMode &&
				// iniciaDisparoNormal). If neither branch runs, tiempoNormal is not reset and the
				// check passes again on the next call.
				if (this.firstFire || !this.reverseMode && this.iniciaDisparoNormal)
				{
					LogicNormalBullet(bullets, destinationX, -100);
					this.countNormalBullets++;
					this.tiempoNormal = 0;
				}
				else if (this.iniciaDisparoNormalInverso)
				{
					// In the reverse window iniciaDisparoNormalInverso is true and, once firstFire
					// is false, an inverse ray is queued about once per second.
					CCCallFunc disparoInverso = new CCCallFunc(() =>
					{
						AddBulletInverseMetralleta(bullets, "bullet_normal_ray", this.PositionX, this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 1), destinationX, -100, 4.65f);
					});
					Animations.SequenceAnimationSprite(this, 1, false, disparoInverso, Animations.WaitAction(1f));
					this.tiempoNormal = 0;
				}
			}

			this.tiempoZigZag += frameTimeInSeconds;

			if (1.2f - this.tiempoZigZag < 0)
			{
				if (!this.reverseMode && this.iniciaDisparoNormal)
				{
					LogicZigZagBullet(bullets, destinationX, -100);
				}
				this.tiempoZigZag = 0;
			}

			// The eighth normal shot pushes the count past 7 and switches the boss into reverse
			// mode.
			if (this.countNormalBullets > 7)
			{
				this.reverseMode = true;
				this.countNormalBullets = 0;
				this.firstFire = false;
			}

			this.tiempoReverse += frameTimeInSeconds;

			// Every eight seconds, but only acted on in reverse mode. The queued timeline is: flip
			// 180 degrees; 1.5 s later the beam and a 3-second slide toward destinationX; 5 s
			// later flip back and leave reverse mode; 1 s later normal fire resumes. The flags are
			// switched at once so the inverse branch takes over during the window.
			if (8f - this.tiempoReverse < 0)
			{
				if (this.reverseMode)
				{
					Animations.SequenceAnimationSprite(this, 1, false, Animations.RotateBy(0.5f, 180, "1.1"));

					CCCallFunc reactivaDisparo = new CCCallFunc(() =>
					{
						this.iniciaDisparoNormal = true;
					});

					CCCallFunc finReverse = new CCCallFunc(() =>
					{
						Animations.SequenceAnimationSprite(this, 1, false, Animations.RotateBy(0.5f, 180, "1.1"));
						this.reverseMode = false;
						this.iniciaDisparoNormalInverso = false;
					});

					CCCallFunc disparoRayo = new CCCallFunc(() =>
					{
						AddBulletRayo(bullets, "bullet_rayo", this.PositionX, this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenRight, 11), this.PositionX, this.PositionY, 8f);
						Animations.SequenceAnimationSprite(this, 1, false, Animations.MoveTo(3f, Convert.ToInt32(destinationX), Convert.ToInt32(this.PositionY), "1.2"));
					});

					Animations.SequenceAnimationSprite(this, 1, false, Animations.WaitAction(1.5f), disparoRayo, Animations.WaitAction(5f), finReverse, Animations.WaitAction(1f), reactivaDisparo);
					this.iniciaDisparoNormal = false;
					this.iniciaDisparoNormalInverso = true;
				}
				this.tiempoReverse = 0;
			}

			// Any bullet whose ScaleY equals exactly the converted 4.3 height value has its X
			// pinned to the boss each call, so it follows the boss sideways.
			foreach (CCSprite bala in bullets.balas)
			{
				if (bala.ScaleY == MainActivity.ConvertScreenSize(4.3f, "height"))
				{
					bala.PositionX = this.PositionX;
				}
			}
		}

		override public void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
		{

			// Drift happens only outside reverse mode, so the boss holds still (apart from queued
			// moves) while reversed.
			if (!this.reverseMode)
			{
				//MOVBILIDAD DEL BOSS
				this.PositionX = this.PositionX + this.dx;
				// The box spans 25%–75% of screen width and 55%–75% of screenTop. For example, a
				// step that carries PositionX past 75% sets dx to -1, and the boss then moves back
				// one unit per call.
				if (this.PositionX > MainActivity.GiveMePercentage(MainActivity.screenRight, 75))
				{
					this.dx = -1;
				}
				else if (this.PositionX < MainActivity.GiveMePercentage(MainActivity.screenRight, 25))
				{
					this.dx = 1;
				}
				this.PositionY = this.PositionY + this.dy;
				if (this.PositionY > MainActivity.GiveMePercentage(MainActivity.screenTop, 75))
				{
					this.dy = -1;
				}
				else if (this.PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 55))
				{
					this.dy = 1;
				}
			}



			if (this.canFire)
			{
				BulletLogic(frameTimeInSeconds, bullets, destinationX, destinationY);
			}
		}

		/// <summary>
		/// Queues a green shot 1% of screen width left of the boss and 10% of screenTop below it,
		/// then a 0.5-second wait. AddBulletEnemy lowers it a further 3%.
		/// </summary>
		public void LogicNormalBullet(BulletsEnemy bullets, float destinationX, float destinationY)
		{

			CCCallFunc addBullet = new CCCallFunc(() =>
			{
				AddBulletEnemy(bullets, "bullet_green", this.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 1), this.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 10), destinationX, destinationY, 5.5f);
			});
			Animations.SequenceAnimationSprite(this, 1, false, addBullet, Animations.WaitAction(0.5f));
		}

		/// <summary>
		/// Unlike the normal shot, the zigzag shot waits 0.5 seconds first and starts 20% of
		/// screenTop above the boss, less AddBulletEnemy's 3%.
		/// </summary>
		public void LogicZigZagBullet(BulletsEnemy bullets, float destinationX, float destinationY)
		{

			CCCallFunc addBullet = new CCCallFunc(() =>
			{
				AddBulletEnemy(bullets, "zigzag_bullet", this.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 1), this.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 20), destinationX, destinationY, 5.5f);
			});
			Animations.SequenceAnimationSprite(this, 1, false, Animations.WaitAction(0.5f), addBullet);
		}
	}
}
