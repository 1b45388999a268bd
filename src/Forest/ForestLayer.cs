/*
 * Drives the forest stage's scenery and enemy waves. The constructor loads the background, places
 * forty hidden clouds on the HUD layer and queues the first large apache. StandardPlaneActivity,
 * ApacheActivity and EnemyBigActivity take a frame time and advance spawning and collision checks.
 * Each spawner adds its enemies both to this layer and to one Collisions list, so those lists can
 * test them against the player's projectile kinds. Small and large apaches share apachesCollision.
 */
using CocosSharp;
using System;
using System.Collections.Generic;
using WingsSavior.Beach;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using static CocosSharp.CCLayer;

namespace WingsSavior.Forest
{
	class ForestLayer : CCLayer
	{
		/// <summary>
		/// Holds all forty cloud sprites, ten rows of four; they are children of the HUD layer
		/// passed to the constructor, not of this layer.
		/// </summary>
		public List<CCSprite> nubes;
		public CCSprite background;
		public Random rnd = new Random();
		public CollisionsBosses boss;

		public int bossTouchedCount;
		public float danoEnemigoApache;
		public float tiempoTest;
		/// <summary>
		/// Seconds since EnemyBigActivity last queued a pair of large apaches.
		/// </summary>
		public float tiempoBig1;
		public float tiempoBird;
		public float tiempoCounter;
		public bool flipBird;

		public bool setBoss;
		public Collisions apachesCollision;
		public Collisions ramboCollision;
		public Collisions standardPlaneCollision;

		public ForestLayer(HudPlayerInfo layer)
		{
			this.ramboCollision = new Collisions();
			this.standardPlaneCollision = new Collisions();
			this.apachesCollision = new Collisions();
			this.nubes = new List<CCSprite>();
			// The background is placed 14% of the screen width left of the origin and scaled to
			// the screen size; it is attached only in AddedToScene.
			this.background = new CCSprite("Forest/fondoForest.webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = 0 - MainActivity.GiveMePercentage(MainActivity.screenRight, 14),
				PositionY = 0,
				AnchorPoint = CCPoint.AnchorLowerLeft,
				Opacity = 255,
				ScaleX = MainActivity.ConvertScreenSize(2.067f, "width"),
				ScaleY = MainActivity.ConvertScreenSize(2, "height"),
			};

			float escale = 5;
			// Ten passes of four clouds give forty sprites, stacked upward in steps that differ
			// per cloud. nube1 sits at 1620 + i·1600, so its last row, i = 9, starts at 16020. All
			// of them start transparent until ShowNubes.
			for (int i = 0; i < 10; i++)
			{
				CCSprite nube1 = new CCSprite("Forest/Nubes/nube1")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = -60,
					PositionY = 1620 + i * 1600,
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 0,
					Scale = escale
				};
				// Clouds are added to the HUD layer at z-order 0, not to this layer.
				layer.AddChild(nube1, 0);
				nubes.Add(nube1);

				CCSprite nube2 = new CCSprite("Forest/Nubes/nube2")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = 620,
					PositionY = 220 + i * 1800,
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 0,
					Scale = escale
				};
				layer.AddChild(nube2, 0);
				nubes.Add(nube2);

				CCSprite nube3 = new CCSprite("Forest/Nubes/nube3")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = 160,
					PositionY = 820 + i * 1500,
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 0,
					Scale = escale
				};
				layer.AddChild(nube3, 0);
				nubes.Add(nube3);

				CCSprite nube4 = new CCSprite("Forest/Nubes/nube4")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = -60,
					PositionY = 120 + i * 1600,
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 0,
					Scale = escale
				};
				layer.AddChild(nube4, 0);
				nubes.Add(nube4);
			}

			this.boss = new CollisionsBosses();
			// The first large apache enters from 120% of the screen width and turns to 80 degrees.
			// It is queued 4 s after construction through an action sequence run on the
			// background.
			CCCallFunc call1 = new CCCallFunc(() =>
			{
				AddEnemyBig(
					10,
					Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 120)),
					Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 85)),
					Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70)),
					Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 54)),
					Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 42)),
					-Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 18)),
					Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 6)),
					80
				);
			});
			Common.Animations.SequenceAnimationSprite(background, 1, false, Common.Animations.WaitAction(4), call1);

		}
		public void StandardPlaneActivity(float frameTimeInSeconds, Common.Layers.Player.Player player, Common.Layers.Player.Bullets bullets, Common.Layers.Player.HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, HudTexts hudTexts, BulletsEnemy bulletsEnemy, Cabin cabin)
		{
			// Runs the plane wave: ActivityControl with the plane_forest kind and the enemy bullet
			// pool, then EnemyTiming with 3 and a spawner. After that comes one collision pass per
			// player projectile kind against the same enemy list.
			this.standardPlaneCollision.ActivityControl(frameTimeInSeconds, "plane_forest", bulletsEnemy);
			this.standardPlaneCollision.EnemyTiming(frameTimeInSeconds, 3, () =>
			{
				// Planes head to 10% of the screen height below the bottom edge, so they leave the
				// screen.
				this.AddStandardPlaneLayer(-MainActivity.GiveMePercentage(MainActivity.screenTop, 10));
			});

			this.standardPlaneCollision.Collision(this, "balas", "plane_forest", player, bullets, playerInfo, effects, levelBar, hudTexts, 20, null, 2, cabin);
			this.standardPlaneCollision.Collision(this, "rays", "plane_forest", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 2, cabin);

			this.standardPlaneCollision.Collision(this, "bombs", "plane_forest", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 2, cabin);
			this.standardPlaneCollision.Collision(this, "additional_bombs", "plane_forest", player, bullets, playerInfo, effects, levelBar, hudTexts, 20, null, 2, cabin);
			this.standardPlaneCollision.Collision(this, "magic_spheres", "plane_forest", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 2, cabin);
			
			// Combo logic and the player's bullet interaction run after this frame's collision
			// passes.
			effects.LogicaCombo(frameTimeInSeconds);
			player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
		}
		public void ApacheActivity(float frameTimeInSeconds, Common.Layers.Player.Player player, Common.Layers.Player.Bullets bullets, Common.Layers.Player.HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, BulletsEnemy bulletsEnemy, Cabin cabin, HudTexts hudTexts)
		{
			// Same flow as StandardPlaneActivity for apaches, with 5 given to EnemyTiming and
			// different numeric arguments in each collision pass.
			this.apachesCollision.ActivityControl(frameTimeInSeconds, "apache", bulletsEnemy);
			this.apachesCollision.EnemyTiming(frameTimeInSeconds, 5, () =>
			{
				this.AddApacheLayer(MainActivity.GiveMePercentage(MainActivity.screenTop, 75));
			});

			this.apachesCollision.Collision(this, "balas", "apache", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, null, 1, cabin);
			this.apachesCollision.Collision(this, "rays", "apache", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, null, 1, cabin);

			this.apachesCollision.Collision(this, "bombs", "apache", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, null, 1, cabin);
			this.apachesCollision.Collision(this, "additional_bombs", "apache", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, null, 1, cabin);
			this.apachesCollision.Collision(this, "magic_spheres", "apache", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, null, 1, cabin);
			

			effects.LogicaCombo(frameTimeInSeconds);
			player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
		}
		public void EnemyBigActivity(float frameTimeInSeconds)
		{
			this.tiempoBig1 += frameTimeInSeconds;
			// Fires once tiempoBig1 passes 10 s and then resets it, so with 0.016 s frames a pair
			// is queued about every 10 s. The first apache of the pair enters near the left edge,
			// and the second enters 5 s later from 110% of the width.
			if (10 - this.tiempoBig1 < 0)
			{
				this.tiempoBig1 = 0;

				CCCallFunc call1 = new CCCallFunc(() =>
				{
					// The left entry ends at 118% of the width with rotation -80, which keeps
					// bigLeft true in AddEnemyBig.
					AddEnemyBig(
						10,
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 1)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 25)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 55)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 42)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 118)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 6)),
						-80
					);
				});

				CCCallFunc call2 = new CCCallFunc(() =>
				{
					// The right entry ends at -18% with rotation 80, which sets bigLeft false.
					AddEnemyBig(
						10,
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 110)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 75)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 44)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 42)),
						-Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 18)),
						Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 6)),
						80
					);
				});
				Common.Animations.SequenceAnimationSprite(background, 1, false, call1, Common.Animations.WaitAction(5), call2);
			}
		}
		public void AddStandardPlaneLayer(float posYDest)
		{
			// Loops until both x slots 1 and 2 have been drawn; a repeated draw places nothing.
			// The result is exactly two planes, at 40% and 80% of the width.
			HashSet<int> xGenerated = new HashSet<int>();

			while (xGenerated.Count < 2)
			{
				int PosX = rnd.Next(1, 3);

				if (!xGenerated.Contains(PosX))
				{
					// Each plane starts above the screen, at 110% of the height plus a random
					// 0–900 in steps of 100, so the pair is staggered vertically. It then moves
					// straight down over 9 s.
					PlaneForest enemigoGenerado1 = new PlaneForest()
					{
						BlendFunc = CCBlendFunc.NonPremultiplied,
						PositionX = PosX * MainActivity.GiveMePercentage(MainActivity.screenRight, 40),
						PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 110) + (rnd.Next(10) * 100),
						AnchorPoint = CCPoint.AnchorMiddleBottom,
						Scale = MainActivity.ConvertScreenSize(1.35f, "width")
					};
					base.AddChild(enemigoGenerado1, 2);
					this.standardPlaneCollision.enemigos.Add(new Enemies() { PlaneForest = enemigoGenerado1 });
					Common.Animations.SequenceAnimationSprite(enemigoGenerado1, 1, false, Common.Animations.MoveTo(9, Convert.ToInt32(enemigoGenerado1.PositionX), Convert.ToInt32(posYDest), "1.1"));
				}
				xGenerated.Add(PosX);
			}
		}
		public void AddApacheLayer(float posYDest)
		{
			HashSet<int> xGenerated = new HashSet<int>();

			while (xGenerated.Count < 3)
			{
				// rnd.Next(1, 4) yields 1, 2 or 3, giving one apache at each quarter of the width.
				// escala is drawn on every pass, including passes that are discarded.
				int PosX = rnd.Next(1, 4);
				float escala = new float[] { 0.7f, 1.0f, 0.2f, 0.5f }[rnd.Next(0, 4)];

				if (!xGenerated.Contains(PosX))
				{
					Apache Enemy = new Apache("apache_sprite", "apache_sombra", "helice_apache", "apache_helice_sombra", "apache_toque")
					{
						BlendFunc = CCBlendFunc.NonPremultiplied,
						PositionX = PosX * (MainActivity.screenRight / 4),
						PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 110),
						AnchorPoint = CCPoint.AnchorMiddleBottom,
						Scale = MainActivity.ConvertScreenSize(1.355f, "width")
					};
					base.AddChild(Enemy, 2);
					this.apachesCollision.enemigos.Add(new Enemies() { Apache = Enemy });

					CCCallFunc call1 = new CCCallFunc(() =>
					{
						Enemy.RemoveFromParent(true);
					});
					// The start delay is the count of slots already placed times escala: the first
					// apache waits 0, the second escala and the third twice that, e.g. 2 × 0.7 =
					// 1.4 s. It then descends in 1 s, hovers 0.5 s, climbs back to 110% and is
					// removed.
					Common.Animations.SequenceAnimationSprite(Enemy, 1, false, Common.Animations.WaitAction(xGenerated.Count * escala), Common.Animations.MoveTo(1, Convert.ToInt32(Enemy.PositionX), Convert.ToInt32(posYDest), "5.2"), Common.Animations.WaitAction(0.5f), Common.Animations.MoveTo(1, Convert.ToInt32(Enemy.PositionX), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 110)), "5.2"), call1);
					// A second sequence, with the same delay plus 1 s, turns the apache to -180
					// during its 0.5 s hover.
					Common.Animations.SequenceAnimationSprite(Enemy, 1, false, Common.Animations.WaitAction(xGenerated.Count * escala), Common.Animations.WaitAction(1), Common.Animations.RotateTo(0.5f, -180, "1.1"));
				}
				xGenerated.Add(PosX);
			}
		}
		public void NubesActivity()
		{
			// Moves each cloud down 3 units per call, regardless of frame time.
			for (int i = (this.nubes.Count - 1); i > -1; i--)
			{
				this.nubes[i].PositionY -= 3;
			}
		}
		public void ShowNubes()
		{
			for (int i = (this.nubes.Count - 1); i > -1; i--)
			{
				// Fades every cloud to full opacity over 0.5 s.
				Common.Animations.SequenceAnimationSprite(nubes[i], 1, false, Common.Animations.OpacityTo(0.5f, 255, "1.1"));
			}
		}
		public void AddEnemyBig(float time, int startX, int point1X, int point1Y, int point2X, int point2Y, int endPointX, int endPointY, int rotation)
		{
			Apache enemyBig = new Apache("apache2", "apache2_sombra", "apache2_helice", "apache2_helice_sombra", "apache2_toque")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = startX,
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 110),
				AnchorPoint = CCPoint.AnchorMiddleBottom,
				Rotation = 0,
				Scale = MainActivity.ConvertScreenSize(1.8f, "width"),
			};
			// These assignments run after the Apache constructor, so vida 60 and bulletFrequency 2
			// replace its values. isBig set here is what AddBulletEnemy reads when it picks the
			// burst.
			enemyBig.SombraEnemigoSprite.Opacity = 75;
			enemyBig.typeBullet = "bullet_police";
			enemyBig.isBig = true;
			enemyBig.bulletFrequency = 2;
			enemyBig.vida = 60;

			// Only a positive rotation switches to the bigLeft false burst pattern; zero or
			// negative keeps the default true.
			if (rotation > 0)
			{
				enemyBig.bigLeft = false;
			}
			base.AddChild(enemyBig, 2);
			this.apachesCollision.enemigos.Add(new Enemies() { Apache = enemyBig });

			float timeint = time;
			// The Bezier path and the rotation run together over time seconds. The sequence below
			// removes the helicopter after the same span, when it reaches EndPosition.
			enemyBig.RunActionAsync(new CCBezierTo(timeint, new CCBezierConfig { ControlPoint1 = new CCPoint(point1X, point1Y), ControlPoint2 = new CCPoint(point2X, point2Y), EndPosition = new CCPoint(endPointX, endPointY) }));
			enemyBig.RunActionAsync(new CCRotateTo(timeint, rotation));

			CCCallFunc call1 = new CCCallFunc(() =>
			{
				enemyBig.RemoveFromParent(true);
			});
			Common.Animations.SequenceAnimationSprite(enemyBig, 1, false, Common.Animations.WaitAction(timeint), call1);
		}
		protected override void AddedToScene()
		{
			base.AddedToScene();
			// The background goes in at z-order 0, under the enemies added at 2.
			base.AddChild(this.background, 0);
		}
	}
}
