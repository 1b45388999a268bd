/*
 * Runs the planet stage as a CocosSharp layer. The constructor builds the backgrounds, the initial
 * star field and the fixed eye and cone enemies. The per-frame methods take the frame time and the
 * shared player, bullet and HUD objects. Each enemy family has its own Collisions tracker holding
 * its live and destroyed sprites: spawn helpers add to those lists, and the Activity methods hand
 * them to Collisions for movement and hit checks. AnimatePlanetApproach plays a one-time landing
 * cutscene once the scroll passes a set depth, and its callbacks flip the flag that reveals the
 * hidden eye and cone.
 */
using CocosSharp;
using System;
using System.Collections.Generic;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.Common.Layers.Player;
using WingsSavior.Planet;

namespace WingsSavior
{
	/// <summary>
	/// A layer that owns every planet-stage sprite it creates; enemies and stars are added as its
	/// children, while the red cross is parented to the HUD level bar.
	/// </summary>
	class PlanetLayer : CCLayer
	{
		/// <summary>
		/// Seconds accumulated since the last batch of falling stars. EstrellasActivity adds the
		/// frame time and resets this to 0 once it passes 0.5.
		/// </summary>
		public float tiempoEstrella;
		/// <summary>
		/// Set true by the cutscene when the planet indicator appears. EyeActivity reads it every
		/// frame, and ConosActivity reads it and then clears it, so eyes are revealed only on
		/// frames where EyeActivity runs before ConosActivity resets it.
		/// </summary>
		public bool isShowedPlanetElements;
		/// <summary>
		/// Every star sprite currently on the layer, from AddInitialStars and AddEstrella.
		/// EstrellasActivity moves and prunes it, and RemoveStars empties it.
		/// </summary>
		public List<CCSprite> estrellas;

		public CollisionsBosses boss;
		/// <summary>
		/// background starts visible and also hosts the wave-timing sequences. background4 starts
		/// transparent, is faded in by the cutscene, and its PositionY gates saucer waves.
		/// alienPlanet and planetIndicator start at scale 0 and are grown by the cutscene.
		/// </summary>
		public CCSprite background, background4, planetIndicator, alienPlanet;

		/// <summary>
		/// One tracker per enemy family, so their enemy lists and spawn timing stay separate. Each
		/// holds live enemies in enemigos; EnemiesDestroyedActivity also reads destroyedEnemies for
		/// eyes and cones.
		/// </summary>
		public Common.Layers.Collisions eyeCollision, conosCollision, saucerCollision, spacePlaneCollision, asteroidesCollision;


		/// <summary>
		/// The sound pool is built in the constructor. soundCross keeps the id returned by Load and
		/// is played when the red cross finishes its entrance.
		/// </summary>
		public Android.Media.SoundPool mySoundPool;
		public int soundCross;

		/// <summary>
		/// Guards AnimatePlanetApproach so the landing cutscene is scheduled only once. It is
		/// cleared in the same call that sets everything up.
		/// </summary>
		public bool startAnimation = true;

		/// <summary>
		/// Shared random source for star and asteroid placement.
		/// </summary>
		public Random rnd = new Random();

		public PlanetLayer(HudPlayerInfo layer)
		{

			// Marks the current music state for MainActivity; the cutscene later switches it to
			// "planet".
			MainActivity.myMusicString = "playing_6";
			// The planet track is only created and quieted here. AnimatePlanetApproach starts it
			// 3.5 seconds after the landing begins.
			Constants.suenaBackgroundPlanet = Android.Media.MediaPlayer.Create(Android.App.Application.Context, 2131689530);
			Constants.suenaBackgroundPlanet.SetVolume(0.2f, 0.2f);

			// Allows up to 30 simultaneous streams. The cross sound is loaded once with priority
			// 2, and its id is reused for every play.
			mySoundPool = new Android.Media.SoundPool.Builder().SetMaxStreams(30).Build();
			soundCross = mySoundPool.Load(Android.App.Application.Context, 2131689476, 2);


			eyeCollision = new Common.Layers.Collisions();
			conosCollision = new Common.Layers.Collisions();
			saucerCollision = new Common.Layers.Collisions();
			asteroidesCollision = new Common.Layers.Collisions();
			spacePlaneCollision = new Common.Layers.Collisions();


			// Filled by AddInitialStars below, so it must exist before those calls.
			estrellas = new List<CCSprite>();




			// Both backgrounds start slightly left of 0, anchored bottom-left, and are scaled well
			// past the screen on each axis. Only this one is visible at first.
			background = new CCSprite("Planet/planet1.webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 3),
				PositionY = 0,
				AnchorPoint = CCPoint.AnchorLowerLeft,
				Opacity = 255,
				ScaleX = MainActivity.ConvertScreenSize(2.05f, "width"),
				ScaleY = MainActivity.ConvertScreenSize(1.85f, "height")
			};

			// Stays at opacity 0 until the cutscene fades it to 255 while the alien planet grows.
			background4 = new CCSprite("Planet/planet4.webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 5.5f),
				PositionY = 0,
				AnchorPoint = CCPoint.AnchorLowerLeft,
				Opacity = 0,
				ScaleX = MainActivity.ConvertScreenSize(2.02f, "width"),
				ScaleY = MainActivity.ConvertScreenSize(2f, "height")
			};

			// Created at zero scale so it stays invisible until the cutscene zooms it in.
			alienPlanet = new CCSprite("Planet/alien_planet.webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 56.33f),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				ScaleX = 0,
				ScaleY = 0
			};

			// The image name includes MainActivity.language, so there must be one indicator asset
			// per language under Planet/.
			planetIndicator = new CCSprite("Planet/planet_indicator" + MainActivity.language + ".webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 66),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 61.61f),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				ScaleX = 0,
				ScaleY = 0
			};

			// Four bands of nine stars each, 36 in all, fill the screen at start before
			// AddEstrella begins spawning at the top.
			AddInitialStars(Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 42)));
			AddInitialStars(Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 56)));
			AddInitialStars(Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70)));
			AddInitialStars(Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 84)));

			// All eyes share this width-derived factor, applied to both axes through Scale, unlike
			// the backgrounds, which scale each axis separately.
			var scale = MainActivity.ConvertScreenSize(0.5f, "width");
			// Seven eyes sit at fixed slots, each added at z 2 and registered in eyeCollision. The
			// Y arguments run from 65.7 up to 255, stacking the eyes progressively higher. eye1
			// starts transparent and is shown by EyeActivity once isShowedPlanetElements is set;
			// the other eyes start opaque.
			var eye1 = new Eye()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 12 + 75),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 65.7f),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 0,
				Scale = scale
			};

			AddChild(eye1, 2);
			// Each Enemies wrapper carries only the Eye field; the collision code is given the
			// "eye" kind so it knows which field to read.
			eyeCollision.enemigos.Add(new Common.Layers.Enemies() { Eye = eye1 });

			var eye2 = new Eye()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 12 + 9),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 95),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				Scale = scale
			};

			AddChild(eye2, 2);
			eyeCollision.enemigos.Add(new Common.Layers.Enemies() { Eye = eye2 });

			var eye3 = new Eye()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 12 + 53),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 125),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				Scale = scale
			};

			AddChild(eye3, 2);
			eyeCollision.enemigos.Add(new Common.Layers.Enemies() { Eye = eye3 });

			var eye4 = new Eye()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 12 + 3),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 150),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				Scale = scale
			};

			AddChild(eye4, 2);
			eyeCollision.enemigos.Add(new Common.Layers.Enemies() { Eye = eye4 });

			var eye5 = new Eye()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 12 + 33),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 190),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				Scale = scale
			};

			AddChild(eye5, 2);
			eyeCollision.enemigos.Add(new Common.Layers.Enemies() { Eye = eye5 });

			var eye6 = new Eye()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 12 + 13),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 235),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				Scale = scale
			};

			AddChild(eye6, 2);
			eyeCollision.enemigos.Add(new Common.Layers.Enemies() { Eye = eye6 });

			var eye7 = new Eye()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 12 + 73),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 255),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				Scale = scale
			};

			AddChild(eye7, 2);
			eyeCollision.enemigos.Add(new Common.Layers.Enemies() { Eye = eye7 });

			// Cones use the same scale factor as the eyes.
			var scale2 = MainActivity.ConvertScreenSize(0.5f, "width");

			// cono1 starts transparent and is revealed by ConosActivity. cono2 and cono3 use the
			// absolute Y values 2090 and 2790 instead of GiveMePercentage.
			var cono1 = new Conos()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 91),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 0,
				Scale = scale2
			};

			AddChild(cono1, 2);
			conosCollision.enemigos.Add(new Common.Layers.Enemies() { Cono = cono1 });

			var cono2 = new Conos()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 83),
				PositionY = 2090,
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				Scale = scale2
			};

			AddChild(cono2, 2);
			conosCollision.enemigos.Add(new Common.Layers.Enemies() { Cono = cono2 });

			var cono3 = new Conos()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 62),
				PositionY = 2790,
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				Scale = scale2
			};

			AddChild(cono3, 2);
			conosCollision.enemigos.Add(new Common.Layers.Enemies() { Cono = cono3 });

			boss = new CollisionsBosses();
		}

		/// <summary>
		/// Called with the current scroll depth. It does nothing until posY falls below the
		/// negative of GiveMePercentage(screenTop, 876), and it runs only the first time because
		/// startAnimation is cleared below. When it fires, it hides parts of the player's ship and
		/// schedules a timeline of callbacks. The visuals are driven by actions on redCross,
		/// background4, alienPlanet and planetIndicator.
		/// </summary>
		public void AnimatePlanetApproach(float posY, Player player, Bullets bullets, StageStart stageStart, Cabin cabin, HudLevelBar levelBar)
		{
			if (posY < -MainActivity.GiveMePercentage(MainActivity.screenTop, 876) && startAnimation)
			{

				// Flags the cabin right away, before any animation has played.
				cabin.isInPlanet = true;

				// Starts transparent and is added to the level bar rather than to this layer, so
				// it draws on the HUD at z 10.
				var redCross = new CCSprite("Planet/red_cross")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					ScaleX = MainActivity.ConvertScreenSize(15f, "width"),
					ScaleY = MainActivity.ConvertScreenSize(15f, "height"),
					PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 8),
					PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 82),
					AnchorPoint = Constants.mMiddle,
					Opacity = 0
				};

				levelBar.AddChild(redCross, 10);

				// Runs after the cross's 1-second wait. It resets the level bar, pauses the
				// regular background music, switches the music marker and plays the cross sound at
				// 0.4 volume.
				var sequenceTargetFinish = new CCCallFunc(() =>
				{
					levelBar.ResetLevelBar(player);
					Constants.suenaBackground.Pause();

					MainActivity.myMusicString = "planet";

					Menu.TextMenuLayer.PlayMySound(mySoundPool, soundCross, 0.4f, 0.4f);
				});

				// Three separate sequences on the same sprite, each with a 1-second wait, so the
				// zoom, the fade-in and the callback all start together.
				Common.Animations.SequenceAnimationSprite(redCross, 1, false, Common.Animations.WaitAction(1f), Common.Animations.ZoomTo(1, 2.3f, 2.3f, "1.1"));
				Common.Animations.SequenceAnimationSprite(redCross, 1, false, Common.Animations.WaitAction(1f), Common.Animations.OpacityTo(0.15f, 255, "1.1"));
				Common.Animations.SequenceAnimationSprite(redCross, 1, false, Common.Animations.WaitAction(1f), sequenceTargetFinish);

				// Planet music starts 3.5 seconds in; background4 serves only as the host that
				// runs the wait.
				var sequenceBackgroundPlanet = new CCCallFunc(() =>
				{
					Constants.suenaBackgroundPlanet.Start();
				});
				Common.Animations.SequenceAnimationSprite(background4, 1, false, Common.Animations.WaitAction(3.5f), sequenceBackgroundPlanet);

				// Later frames still below the threshold skip the whole block because of this.
				startAnimation = false;

				// Touch and firing stay disabled until sequenceHidePlanetPlayer gives them back.
				player.detieneToque = true;
				player.canFire = false;

				// Shadow row 0 is hidden for every player type. What else is hidden depends on
				// tipoPlayer: the armour sprites for red, normal rows 1 to 3 and shadow rows 1 to
				// 4 for yellow, and the support sprites for blue. Any other type loses only shadow
				// row 0.
				player.playerMovement.listSombras[0][0].Sprite.Opacity = 0;
				player.playerMovement.listSombras[0][1].Sprite.Opacity = 0;
				player.playerMovement.listSombras[0][2].Sprite.Opacity = 0;

				if (player.playerType.tipoPlayer == "red_player")
				{
					player.playerCharacteristics.blueArmour.Opacity = 0;
					player.playerCharacteristics.orangeArmour.Opacity = 0;
					player.playerCharacteristics.redArmour.Opacity = 0;
				}
				else if (player.playerType.tipoPlayer == "yellow_player")
				{
					player.playerMovement.listNormal[1][0].Sprite.Opacity = 0;
					player.playerMovement.listNormal[1][1].Sprite.Opacity = 0;
					player.playerMovement.listNormal[1][2].Sprite.Opacity = 0;
					player.playerMovement.listNormal[2][0].Sprite.Opacity = 0;
					player.playerMovement.listNormal[2][1].Sprite.Opacity = 0;
					player.playerMovement.listNormal[2][2].Sprite.Opacity = 0;
					player.playerMovement.listNormal[3][0].Sprite.Opacity = 0;
					player.playerMovement.listNormal[3][1].Sprite.Opacity = 0;
					player.playerMovement.listNormal[3][2].Sprite.Opacity = 0;

					player.playerMovement.listSombras[1][0].Sprite.Opacity = 0;
					player.playerMovement.listSombras[1][1].Sprite.Opacity = 0;
					player.playerMovement.listSombras[1][2].Sprite.Opacity = 0;
					player.playerMovement.listSombras[2][0].Sprite.Opacity = 0;
					player.playerMovement.listSombras[2][1].Sprite.Opacity = 0;
					player.playerMovement.listSombras[2][2].Sprite.Opacity = 0;
					player.playerMovement.listSombras[3][0].Sprite.Opacity = 0;
					player.playerMovement.listSombras[3][1].Sprite.Opacity = 0;
					player.playerMovement.listSombras[3][2].Sprite.Opacity = 0;
					player.playerMovement.listSombras[4][0].Sprite.Opacity = 0;
					player.playerMovement.listSombras[4][1].Sprite.Opacity = 0;
					player.playerMovement.listSombras[4][2].Sprite.Opacity = 0;
				}
				else if (player.playerType.tipoPlayer == "blue_player")
				{
					player.playerCharacteristics.soporte1.Opacity = 0;
					player.playerCharacteristics.soporte2.Opacity = 0;
					player.playerCharacteristics.soporte3.Opacity = 0;
				}


				// Maps the player type to its asset folder. Only these three strings have arms, so
				// any other tipoPlayer makes the switch expression throw here.
				var playerFolder = player.playerType.tipoPlayer switch
				{
					"red_player" => "RedPlayer",
					"yellow_player" => "YellowPlayer",
					"blue_player" => "BluePlayer"
				};




				// The sheet's frames drive the engine-flame animation; frame 0 is shown until the
				// animation runs.
				var atlasSprites = new CCSpriteSheet("Planet/fire_effect_planet.plist");

				var fire = new CCSprite()
				{
					ScaleX = MainActivity.ConvertScreenSize(2, "width"),
					ScaleY = MainActivity.ConvertScreenSize(2, "height"),
					PositionX = bullets.playerSprite.PositionX,
					PositionY = bullets.playerSprite.PositionY + 20,
					AnchorPoint = CCPoint.AnchorMiddleBottom,
					BlendFunc = CCBlendFunc.NonPremultiplied,
					SpriteFrame = atlasSprites.Frames[0],
					Opacity = 200
				};

				// Each frame lasts 0.05 s, and the whole cycle repeats 50 times.
				// sequenceHidePlanetPlayer removes the sprite itself.
				var anim = new CCAnimate(new CCAnimation(atlasSprites.Frames, 0.05f));
				var repeat = new CCRepeat(anim, 50);
				fire.RunActions(repeat);

				// A separate landing sprite of the ship, placed where the real player sprite is at
				// trigger time and scaled taller. Both it and fire take that position now but are
				// attached only later, by sequenceAddPlanet.
				var playerSprite = new CCSprite("Player/" + playerFolder + "/player_planet")
				{
					ScaleX = MainActivity.ConvertScreenSize(2, "width"),
					ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"),
					PositionX = bullets.playerSprite.PositionX,
					PositionY = bullets.playerSprite.PositionY,
					Opacity = 255,
					AnchorPoint = CCPoint.AnchorMiddle,
					BlendFunc = CCBlendFunc.NonPremultiplied
				};

				// At about 3 s, this attaches the landing ship and flame and sets isInPlanet to
				// "go". The alien planet zooms to 4 over 4 s and fades out after 3.8 s, while
				// background4 fades in after the same wait. It also hides the planet indicator and
				// the player's hand and indicator sprites.
				var sequenceAddPlanet = new CCCallFunc(() =>
				{
					AddChild(playerSprite, 0);
					AddChild(fire, 0);
					player.playerCharacteristics.isInPlanet = "go";
					Common.Animations.SequenceAnimationSprite(alienPlanet, 1, false, Common.Animations.ZoomTo(4, MainActivity.ConvertScreenSize(4, "width"), MainActivity.ConvertScreenSize(4, "height"), "1.1"));
					Common.Animations.SequenceAnimationSprite(alienPlanet, 1, false, Common.Animations.WaitAction(3.8f), Common.Animations.OpacityTo(1f, 0, "1.1"));
					Common.Animations.SequenceAnimationSprite(background4, 1, false, Common.Animations.WaitAction(3.8f), Common.Animations.OpacityTo(1f, 255, "1.1"));

					planetIndicator.Opacity = 0;

					player.playerCommon.mano.Opacity = 0;
					player.playerCommon.indicatorInteriorSprite.Opacity = 0;
					player.playerCommon.indicatorExteriorSprite.Opacity = 0;
				});

				// At about 7 s, this detaches the landing sprites and sets isInPlanet to "back".
				// It shows normal sprite [0][0] again and returns touch and fire to the player.
				var sequenceHidePlanetPlayer = new CCCallFunc(() =>
				{
					fire.RemoveFromParent();
					player.playerCharacteristics.isInPlanet = "back";
					player.playerMovement.listNormal[0][0].Sprite.Opacity = 255;
					playerSprite.RemoveFromParent();
					player.detieneToque = false;
					player.canFire = true;
				});

				// At about 3 s, this detaches the space protection sprite and every rank star from
				// their parents.
				var sequenceRemoveProtection = new CCCallFunc(() =>
				{
					bullets.spaceProtection.RemoveFromParent();

					foreach (var star in player.playerCommon.rankStars)
					{
						star.RemoveFromParent();
					}
				});

				// At about 9 s, this brings back the hand and indicator sprites hidden by
				// sequenceAddPlanet.
				var sequenceShowPlayerIndicator = new CCCallFunc(() =>
				{

					player.playerCommon.mano.Opacity = 255;
					player.playerCommon.indicatorInteriorSprite.Opacity = 255;
					player.playerCommon.indicatorExteriorSprite.Opacity = 255;
				});

				// At about 1 s, this starts the planetIndicator pulse between scale 0.65 and 0.5
				// and sets isShowedPlanetElements so the hidden eye and cone appear. It then
				// chains the protection removal (+2 s), the landing-sprite removal (+6 s) and the
				// indicator restore (+8 s).
				var sequenceShowPlanetIndicator = new CCCallFunc(() =>
				{
					Common.Animations.SequenceAnimationSprite(planetIndicator, 0, true, Common.Animations.ZoomTo(0.5f, MainActivity.ConvertScreenSize(0.65f, "width"), MainActivity.ConvertScreenSize(0.65f, "height"), "1.1"), Common.Animations.ZoomTo(0.5f, MainActivity.ConvertScreenSize(0.5f, "width"), MainActivity.ConvertScreenSize(0.5f, "height"), "1.1"));
					isShowedPlanetElements = true;

					Common.Animations.SequenceAnimationSprite(planetIndicator, 1, false, Common.Animations.WaitAction(2f), sequenceRemoveProtection, Common.Animations.WaitAction(4f), sequenceHidePlanetPlayer, Common.Animations.WaitAction(2f), sequenceShowPlayerIndicator);
				});

				// At about 6.8 s, this shows the parts hidden at the start, at fixed opacities
				// rather than their earlier values. Shadow row 0, the red armour and the yellow
				// normal rows get 255, the yellow shadows 150 and the blue supports 100.
				var sequenceRestorePlayer = new CCCallFunc(() =>
				{
					player.playerMovement.listSombras[0][0].Sprite.Opacity = 255;
					player.playerMovement.listSombras[0][1].Sprite.Opacity = 255;
					player.playerMovement.listSombras[0][2].Sprite.Opacity = 255;

					if (player.playerType.tipoPlayer == "red_player")
					{
						player.playerCharacteristics.blueArmour.Opacity = 255;
						player.playerCharacteristics.orangeArmour.Opacity = 255;
						player.playerCharacteristics.redArmour.Opacity = 255;
					}

					if (player.playerType.tipoPlayer == "yellow_player")
					{
						player.playerMovement.listNormal[1][0].Sprite.Opacity = 255;
						player.playerMovement.listNormal[1][1].Sprite.Opacity = 255;
						player.playerMovement.listNormal[1][2].Sprite.Opacity = 255;
						player.playerMovement.listNormal[2][0].Sprite.Opacity = 255;
						player.playerMovement.listNormal[2][1].Sprite.Opacity = 255;
						player.playerMovement.listNormal[2][2].Sprite.Opacity = 255;
						player.playerMovement.listNormal[3][0].Sprite.Opacity = 255;
						player.playerMovement.listNormal[3][1].Sprite.Opacity = 255;
						player.playerMovement.listNormal[3][2].Sprite.Opacity = 255;

						player.playerMovement.listSombras[1][0].Sprite.Opacity = 150;
						player.playerMovement.listSombras[1][1].Sprite.Opacity = 150;
						player.playerMovement.listSombras[1][2].Sprite.Opacity = 150;
						player.playerMovement.listSombras[2][0].Sprite.Opacity = 150;
						player.playerMovement.listSombras[2][1].Sprite.Opacity = 150;
						player.playerMovement.listSombras[2][2].Sprite.Opacity = 150;
						player.playerMovement.listSombras[3][0].Sprite.Opacity = 150;
						player.playerMovement.listSombras[3][1].Sprite.Opacity = 150;
						player.playerMovement.listSombras[3][2].Sprite.Opacity = 150;
						player.playerMovement.listSombras[4][0].Sprite.Opacity = 150;
						player.playerMovement.listSombras[4][1].Sprite.Opacity = 150;
						player.playerMovement.listSombras[4][2].Sprite.Opacity = 150;
					}
					else if (player.playerType.tipoPlayer == "blue_player")
					{
						player.playerCharacteristics.soporte1.Opacity = 100;
						player.playerCharacteristics.soporte2.Opacity = 100;
						player.playerCharacteristics.soporte3.Opacity = 100;
					}
				});


				// Master timeline on alienPlanet: a 1-second zoom from 0 to scale 0.07, the
				// indicator callback, a 2 s wait, the landing callback, a 3.8 s wait, then the
				// restore. Counting the waits, these land at about 1, 3 and 6.8 s after this call,
				// and the nested indicator sequence adds events at 3, 7 and 9 s.
				Common.Animations.SequenceAnimationSprite(alienPlanet, 1, false, Common.Animations.ZoomTo(1, MainActivity.ConvertScreenSize(0.07f, "width"), MainActivity.ConvertScreenSize(0.07f, "height"), "4.2"), sequenceShowPlanetIndicator, Common.Animations.WaitAction(2), sequenceAddPlanet, Common.Animations.WaitAction(3.8f), sequenceRestorePlayer);


			}
		}

		/// <summary>
		/// Advances the star field by one frame. A new batch spawns whenever more than 0.5 s has
		/// accumulated. The timer is reset to 0 rather than reduced, so any leftover fraction is
		/// dropped. Example: frames of 0.2 s give 0.2, 0.4 and 0.6, and the third frame spawns a
		/// batch and resets.
		/// </summary>
		public void EstrellasActivity(float frameTimeInSeconds)
		{

			tiempoEstrella += frameTimeInSeconds;

			if (0.5f - tiempoEstrella < 0)
			{
				tiempoEstrella = 0;

				AddEstrella();
			}

			// Walks backwards so that Remove inside the loop does not shift entries not yet
			// visited.
			for (var i = estrellas.Count - 1; i > -1; i--)
			{
				var star = estrellas[i];

				// Speed is chosen by matching ScaleX exactly against the scale each star kind was
				// created with. Scale 2 moves by the 0.42 step, 2.5 by 0.49, 3 by 0.56 and 5 by
				// 0.84. The step is per frame and is not multiplied by frameTimeInSeconds. A star
				// whose ScaleX matches none of these never moves.
				if (star.ScaleX == MainActivity.ConvertScreenSize(2.5f, "width"))
					star.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.49f);
				if (star.ScaleX == MainActivity.ConvertScreenSize(2f, "width"))
					star.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.42f);
				if (star.ScaleX == MainActivity.ConvertScreenSize(3f, "width"))
					star.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.56f);
				if (star.ScaleX == MainActivity.ConvertScreenSize(5f, "width"))
					star.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.84f);



				// A star is detached and dropped from the list once its bottom-left anchor falls
				// below GiveMePercentage(screenTop, 0.7f).
				if (star.PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 0.7f))
				{
					star.RemoveFromParent();

					estrellas.Remove(star);
				}

			}


		}
		/// <summary>
		/// Moves destroyed eye and cone sprites down by a fixed step on each call. Once PositionY
		/// goes below 0, each is detached and removed from its list. Only these two families are
		/// handled, matching that only their Collision calls pass a destroyed-sprite image; both
		/// loops run backwards for the same reason as in EstrellasActivity.
		/// </summary>
		public void EnemiesDestroyedActivity()
		{
			for (var i = eyeCollision.destroyedEnemies.Count - 1; i > -1; i--)
			{
				var destroyedEnemy = eyeCollision.destroyedEnemies[i];

				destroyedEnemy.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.1f);

				if (destroyedEnemy.PositionY < 0)
				{
					destroyedEnemy.RemoveFromParent();

					eyeCollision.destroyedEnemies.Remove(destroyedEnemy);
				}
			}


			for (var i = conosCollision.destroyedEnemies.Count - 1; i > -1; i--)
			{
				var destroyedEnemy = conosCollision.destroyedEnemies[i];

				destroyedEnemy.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.1f);

				if (destroyedEnemy.PositionY < 0)
				{
					destroyedEnemy.RemoveFromParent();

					conosCollision.destroyedEnemies.Remove(destroyedEnemy);
				}
			}
		}
		/// <summary>
		/// Per-frame update for eyes. It reveals eye sprites while isShowedPlanetElements is set,
		/// lets eyeCollision move them, and checks them against each of the five player weapon
		/// kinds. It finishes with combo logic and enemy-bullet hits on the player. The numeric
		/// argument is 40 for balas and additional_bombs and 20 for the other three; every Activity
		/// method below keeps this 2-to-1 pattern.
		/// </summary>
		public void EyeActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, BulletsEnemy bulletsEnemy, Cabin cabin, HudTexts hudTexts)
		{
			if (isShowedPlanetElements)
			{
				foreach (var enemy in eyeCollision.enemigos)
				{
					// Sets the eye1 member's opacity on every eye, on each frame the flag stays
					// true, since this method never clears it.
					enemy.Eye.eye1.Opacity = 255;

				}
			}

			eyeCollision.ActivityControlRotating(frameTimeInSeconds, "eye", bulletsEnemy, bullets);

			eyeCollision.Collision(this, "balas", "eye", player, bullets, playerInfo, effects, levelBar, hudTexts, 40, "Planet/Enemies/eye_destroyed.webp", 1, cabin);
			eyeCollision.Collision(this, "rays", "eye", player, bullets, playerInfo, effects, levelBar, hudTexts, 20, "Planet/Enemies/eye_destroyed.webp", 1, cabin);
			eyeCollision.Collision(this, "bombs", "eye", player, bullets, playerInfo, effects, levelBar, hudTexts, 20, "Planet/Enemies/eye_destroyed.webp", 1, cabin);
			eyeCollision.Collision(this, "additional_bombs", "eye", player, bullets, playerInfo, effects, levelBar, hudTexts, 40, "Planet/Enemies/eye_destroyed.webp", 1, cabin);
			eyeCollision.Collision(this, "magic_spheres", "eye", player, bullets, playerInfo, effects, levelBar, hudTexts, 20, "Planet/Enemies/eye_destroyed.webp", 1, cabin);

			// Each Activity method makes these two calls itself, so if several run in one frame,
			// combo logic and player bullet interaction run once per call.
			effects.LogicaCombo(frameTimeInSeconds);
			player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
		}
		/// <summary>
		/// Same flow as EyeActivity for cones, with values 100 and 50. It reveals the cones and
		/// clears isShowedPlanetElements in the same frame, making it the one-shot consumer of that
		/// flag.
		/// </summary>
		public void ConosActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, BulletsEnemy bulletsEnemy, Cabin cabin, HudTexts hudTexts)
		{
			if (isShowedPlanetElements)
			{
				isShowedPlanetElements = false;

				foreach (var enemy in conosCollision.enemigos)
				{
					enemy.Cono.cono.Opacity = 255;

				}
			}


			conosCollision.ActivityControlRotating(frameTimeInSeconds, "cono", bulletsEnemy, bullets);

			conosCollision.Collision(this, "balas", "cono", player, bullets, playerInfo, effects, levelBar, hudTexts, 100, "Planet/Enemies/conos_destroyed.webp", 1, cabin);
			conosCollision.Collision(this, "rays", "cono", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, "Planet/Enemies/conos_destroyed.webp", 1, cabin);
			conosCollision.Collision(this, "bombs", "cono", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, "Planet/Enemies/conos_destroyed.webp", 1, cabin);
			conosCollision.Collision(this, "additional_bombs", "cono", player, bullets, playerInfo, effects, levelBar, hudTexts, 100, "Planet/Enemies/conos_destroyed.webp", 1, cabin);
			conosCollision.Collision(this, "magic_spheres", "cono", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, "Planet/Enemies/conos_destroyed.webp", 1, cabin);

			effects.LogicaCombo(frameTimeInSeconds);
			player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
		}

		/// <summary>
		/// Saucers have no fixed placement. EnemyTiming is given 5 and a callback that queues a
		/// saucer wave starting 0.5 s later. The destroyed-sprite argument is null, so nothing is
		/// passed on for EnemiesDestroyedActivity.
		/// </summary>
		public void SaucerActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, BulletsEnemy bulletsEnemy, Cabin cabin, HudTexts hudTexts)
		{

			saucerCollision.ActivityControlRotating(frameTimeInSeconds, "saucer", bulletsEnemy, bullets);

			saucerCollision.EnemyTiming(frameTimeInSeconds, 5f, () =>
			{
				AddSaucerLayer(0.5f);
			});



			saucerCollision.Collision(this, "balas", "saucer", player, bullets, playerInfo, effects, levelBar, hudTexts, 30, null, 1, cabin);
			saucerCollision.Collision(this, "rays", "saucer", player, bullets, playerInfo, effects, levelBar, hudTexts, 15, null, 1, cabin);
			saucerCollision.Collision(this, "bombs", "saucer", player, bullets, playerInfo, effects, levelBar, hudTexts, 15, null, 1, cabin);
			saucerCollision.Collision(this, "additional_bombs", "saucer", player, bullets, playerInfo, effects, levelBar, hudTexts, 30, null, 1, cabin);
			saucerCollision.Collision(this, "magic_spheres", "saucer", player, bullets, playerInfo, effects, levelBar, hudTexts, 15, null, 1, cabin);

			effects.LogicaCombo(frameTimeInSeconds);
			player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
		}

		/// <summary>
		/// Like SaucerActivity, but with 3 and AddPlaneLayer for spawning and collision values 20
		/// and 10.
		/// </summary>
		public void SpacePlaneActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, BulletsEnemy bulletsEnemy, Cabin cabin, HudTexts hudTexts)
		{

			spacePlaneCollision.ActivityControlRotating(frameTimeInSeconds, "space_plane", bulletsEnemy, bullets);

			spacePlaneCollision.EnemyTiming(frameTimeInSeconds, 3f, () =>
			{
				AddPlaneLayer(0.5f);
			});



			spacePlaneCollision.Collision(this, "balas", "space_plane", player, bullets, playerInfo, effects, levelBar, hudTexts, 20, null, 1, cabin);
			spacePlaneCollision.Collision(this, "rays", "space_plane", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 1, cabin);
			spacePlaneCollision.Collision(this, "bombs", "space_plane", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 1, cabin);
			spacePlaneCollision.Collision(this, "additional_bombs", "space_plane", player, bullets, playerInfo, effects, levelBar, hudTexts, 20, null, 1, cabin);
			spacePlaneCollision.Collision(this, "magic_spheres", "space_plane", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 1, cabin);

			effects.LogicaCombo(frameTimeInSeconds);
			player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
		}

		/// <summary>
		/// Like SaucerActivity, but with 5 and AddAsteroide, which adds three asteroids per
		/// callback, and collision values 10 and 5.
		/// </summary>
		public void AsteroidesActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, BulletsEnemy bulletsEnemy, Cabin cabin, HudTexts hudTexts)
		{

			asteroidesCollision.ActivityControlRotating(frameTimeInSeconds, "asteroid", bulletsEnemy, bullets);

			asteroidesCollision.EnemyTiming(frameTimeInSeconds, 5f, () =>
			{
				AddAsteroide();
			});



			asteroidesCollision.Collision(this, "balas", "asteroid", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 1, cabin);
			asteroidesCollision.Collision(this, "rays", "asteroid", player, bullets, playerInfo, effects, levelBar, hudTexts, 5, null, 1, cabin);
			asteroidesCollision.Collision(this, "bombs", "asteroid", player, bullets, playerInfo, effects, levelBar, hudTexts, 5, null, 1, cabin);
			asteroidesCollision.Collision(this, "additional_bombs", "asteroid", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 1, cabin);
			asteroidesCollision.Collision(this, "magic_spheres", "asteroid", player, bullets, playerInfo, effects, levelBar, hudTexts, 5, null, 1, cabin);

			effects.LogicaCombo(frameTimeInSeconds);
			player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
		}

		/// <summary>
		/// Schedules six planes. Three take the right-side path 0.5 s apart after startTime, then
		/// after 2 more seconds three take the left-side path 0.5 s apart. Counting waits with
		/// startTime 0.5, right planes spawn at 0.5, 1.0 and 1.5 s and left planes at 3.5, 4.0 and
		/// 4.5 s. The sequence runs on background, which serves only as a timer host.
		/// </summary>
		public void AddPlaneLayer(float startTime)
		{
			var sequenceLineRight = new CCCallFunc(() =>
			{
				// Right path: starts at the screenRight 100 value, curves through a control point
				// at X -280 and ends at the (screenRight 110, screenTop 90) point, rotating from
				// 60 to -120 degrees over 3 s.
				AddPlaneBezier(3, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 100)), -280, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 67)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 46)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 110)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 90)), 60, -120);
			});

			var sequenceLineLeft = new CCCallFunc(() =>
			{
				// Left path: ends at X -200 and rotates from -10 to 70. The final rotation of 70
				// is what AddPlaneBezier checks to set these planes' bullet frequency and X limit.
				AddPlaneBezier(3, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 86)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 66)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 74)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 46)), -200, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 22)), -10, 70);
			});

			Common.Animations.SequenceAnimationSprite(background, 1, false, Common.Animations.WaitAction(startTime), sequenceLineRight, Common.Animations.WaitAction(0.5f), sequenceLineRight, Common.Animations.WaitAction(0.5f), sequenceLineRight, Common.Animations.WaitAction(2f), sequenceLineLeft, Common.Animations.WaitAction(0.5f), sequenceLineLeft, Common.Animations.WaitAction(0.5f), sequenceLineLeft);

		}

		/// <summary>
		/// Queues saucer waves only while the background has not scrolled too far. The right wave
		/// needs background4.PositionY above -GiveMePercentage(screenTop, 211). The left wave needs
		/// it above -GiveMePercentage(screenTop, 190), which is the stricter test. Example: with
		/// background4 between those two marks, only the right wave spawns; below both, nothing
		/// does.
		/// </summary>
		public void AddSaucerLayer(float startTime)
		{

			if (background4.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 211))
			{
				var sequenceLineRight = new CCCallFunc(() =>
				{
					AddSaucerBezier(3, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 100)), -280, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 67)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 46)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 110)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 90)), 60, -120);
				});
				// Three right-side saucers 0.5 s apart from startTime. The trailing 3-second wait
				// has no callback after it.
				Common.Animations.SequenceAnimationSprite(background, 1, false, Common.Animations.WaitAction(startTime), sequenceLineRight, Common.Animations.WaitAction(0.5f), sequenceLineRight, Common.Animations.WaitAction(0.5f), sequenceLineRight, Common.Animations.WaitAction(3f));
			}
			if (background4.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 190))
			{
				var sequenceLineLeft = new CCCallFunc(() =>
				{
					AddSaucerBezier(3, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 86)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 66)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 74)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 46)), -200, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 22)), -10, 70);
				});

				// The left wave waits startTime + 4 and then 2 more seconds. With startTime 0.5,
				// its three saucers appear at 6.5, 7.0 and 7.5 s, after the right wave's 0.5 to
				// 1.5 s.
				Common.Animations.SequenceAnimationSprite(background, 1, false, Common.Animations.WaitAction(startTime + 4), Common.Animations.WaitAction(2f), sequenceLineLeft, Common.Animations.WaitAction(0.5f), sequenceLineLeft, Common.Animations.WaitAction(0.5f), sequenceLineLeft);
			}
		}


		/// <summary>
		/// Spawns one saucer at startX and a fixed height and registers it in saucerCollision. It
		/// flies along a cubic Bezier to the end point while rotating from initialRotation to
		/// rotation over the same time, both actions running in parallel. After time seconds, a
		/// separate sequence detaches the sprite from the layer.
		/// </summary>
		public void AddSaucerBezier(float time, int startX, int point1X, int point1Y, int point2X, int point2Y, int endPointX, int endPointY, int initialRotation, int rotation)
		{
			var enemyBig = new FlyingSaucer("flying_enemy", "flying_enemy_sombra", "", "")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = startX,
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 90f),
				AnchorPoint = CCPoint.AnchorMiddleBottom,
				Rotation = initialRotation,
				ScaleX = MainActivity.ConvertScreenSize(0.6f, "width"),
				ScaleY = MainActivity.ConvertScreenSize(0.6f, "height")
			};
			AddChild(enemyBig, 2);

			// Only the left-wave path passes rotation 70, so this marks those saucers. They get
			// bulletFrequency 0.5 and an X limit at GiveMePercentage(screenRight, 69).
			if (rotation == 70)
			{
				enemyBig.bulletFrequency = 0.5f;
				enemyBig.positionXLimit = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69));
			}

			saucerCollision.enemigos.Add(new Common.Layers.Enemies() { Saucer = enemyBig });

			var moveTime = time;

			var bezier = new CCBezierTo(moveTime, new CCBezierConfig()
			{
				ControlPoint1 = new CCPoint(point1X, point1Y),
				ControlPoint2 = new CCPoint(point2X, point2Y),
				EndPosition = new CCPoint(endPointX, endPointY)
			});

			// Both actions are started without awaiting, so movement and rotation share the same
			// duration and run together.
			enemyBig.RunActionAsync(bezier);
			enemyBig.RunActionAsync(new CCRotateTo(moveTime, rotation));


			var sequenceDelEnemy = new CCCallFunc(() =>
			{
				enemyBig.RemoveFromParent();
			});
			Common.Animations.SequenceAnimationSprite(enemyBig, 1, false, Common.Animations.WaitAction(moveTime), sequenceDelEnemy);


		}

		/// <summary>
		/// Same as AddSaucerBezier, but for a SpacePlane registered in spacePlaneCollision. Here
		/// the left-wave X limit is the absolute value 500 rather than a screen percentage.
		/// </summary>
		public void AddPlaneBezier(float time, int startX, int point1X, int point1Y, int point2X, int point2Y, int endPointX, int endPointY, int initialRotation, int rotation)
		{
			var enemyBig = new SpacePlane()
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = startX,
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 90f),
				AnchorPoint = CCPoint.AnchorMiddleBottom,
				Rotation = initialRotation,
				ScaleX = MainActivity.ConvertScreenSize(0.6f, "width"),
				ScaleY = MainActivity.ConvertScreenSize(0.6f, "height")
			};
			AddChild(enemyBig, 2);

			if (rotation == 70)
			{
				enemyBig.bulletFrequency = 0.5f;
				enemyBig.positionXLimit = 500;
			}

			spacePlaneCollision.enemigos.Add(new Common.Layers.Enemies() { SpacePlane = enemyBig });

			var moveTime = time;

			var bezier = new CCBezierTo(moveTime, new CCBezierConfig()
			{
				ControlPoint1 = new CCPoint(point1X, point1Y),
				ControlPoint2 = new CCPoint(point2X, point2Y),
				EndPosition = new CCPoint(endPointX, endPointY)
			});

			enemyBig.RunActionAsync(bezier);
			enemyBig.RunActionAsync(new CCRotateTo(moveTime, rotation));


			var sequenceDelEnemy = new CCCallFunc(() =>
			{
				enemyBig.RemoveFromParent();
			});
			Common.Animations.SequenceAnimationSprite(enemyBig, 1, false, Common.Animations.WaitAction(moveTime), sequenceDelEnemy);

		}

		/// <summary>
		/// Spawns three asteroids at z 1, beneath the flying enemies at z 2. Each gets its own
		/// random r from rnd.Next(5, 10), so r is 5 to 9. Both coordinates grow with the same r: X
		/// is the screenRight 4 value plus r steps, and Y is the screenTop 72 value plus r steps of
		/// the screenTop 9.1 value. A larger r therefore puts an asteroid both further right and
		/// higher. Each also runs its own RotateBy sequence.
		/// </summary>
		public void AddAsteroide()
		{
			var randomPosition = rnd.Next(5, 10);
			var asteroide1 = new Asteroid("asteroide6", "asteroide6_touch")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 4) + randomPosition * MainActivity.GiveMePercentage(MainActivity.screenRight, 2.77f),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 72) + randomPosition * MainActivity.GiveMePercentage(MainActivity.screenTop, 9.1f),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				ScaleX = MainActivity.ConvertScreenSize(3, "width"),
				ScaleY = MainActivity.ConvertScreenSize(3, "height"),
			};

			AddChild(asteroide1, 1);
			Common.Animations.SequenceAnimationSprite(asteroide1, 0, true, Common.Animations.RotateBy(0.01f, 1, ""));

			asteroidesCollision.enemigos.Add(new Common.Layers.Enemies() { Asteroid = asteroide1 });

			var randomPosition2 = rnd.Next(5, 10);
			var asteroide2 = new Asteroid("asteroide5", "asteroide5_touch")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 4) + randomPosition2 * MainActivity.GiveMePercentage(MainActivity.screenRight, 8.33f),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 72) + randomPosition2 * MainActivity.GiveMePercentage(MainActivity.screenTop, 9.1f),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"),
				ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"),
			};

			AddChild(asteroide2, 1);
			Common.Animations.SequenceAnimationSprite(asteroide2, 0, true, Common.Animations.RotateBy(0.01f, 1, ""));

			asteroidesCollision.enemigos.Add(new Common.Layers.Enemies() { Asteroid = asteroide2 });

			var randomPosition3 = rnd.Next(5, 10);
			var asteroide3 = new Asteroid("asteroide4", "asteroide4_touch")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 4) + randomPosition3 * MainActivity.GiveMePercentage(MainActivity.screenRight, 5.55f),
				PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 72) + randomPosition3 * MainActivity.GiveMePercentage(MainActivity.screenTop, 9.1f),
				AnchorPoint = CCPoint.AnchorMiddle,
				Opacity = 255,
				ScaleX = MainActivity.ConvertScreenSize(2.8f, "width"),
				ScaleY = MainActivity.ConvertScreenSize(2.8f, "height"),
			};

			AddChild(asteroide3, 1);
			Common.Animations.SequenceAnimationSprite(asteroide3, 0, true, Common.Animations.RotateBy(0.01f, 1, ""));

			asteroidesCollision.enemigos.Add(new Common.Layers.Enemies() { Asteroid = asteroide3 });



		}

		/// <summary>
		/// Places nine stars in a band starting at posY: two estrella3 at scale 2.5, two estrella7
		/// at scale 2 and five estrella6 at scale 3. All sit at z 12, above everything else, and
		/// are recorded in estrellas. The random value from 10 to 9999 is divided as an integer, so
		/// X moves by r / 1500 (0 to 6) steps and Y by r / 2000 (0 to 4) steps. Example: r = 4700
		/// gives 3 X steps and 2 Y steps.
		/// </summary>
		public void AddInitialStars(int posY)
		{
			for (var i = 0; i < 2; i++)
			{
				var randomPosition = rnd.Next(10, 10000);

				var star = new CCSprite("Planet/estrella3")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 3.05f) + randomPosition / 1500 * MainActivity.GiveMePercentage(MainActivity.screenRight, 13.88f),
					PositionY = posY + randomPosition / 2000 * MainActivity.GiveMePercentage(MainActivity.screenTop, 4.92f),
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 255,
					Scale = MainActivity.ConvertScreenSize(2.5f, "width"),
				};

				AddChild(star, 12);

				estrellas.Add(star);
			}

			for (var i = 0; i < 2; i++)
			{
				var randomPosition = rnd.Next(10, 10000);

				var star = new CCSprite("Planet/estrella7")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 2.08f) + randomPosition / 1500 * MainActivity.GiveMePercentage(MainActivity.screenRight, 12.5f),
					PositionY = posY + randomPosition / 2000 * MainActivity.GiveMePercentage(MainActivity.screenTop, 4.92f),
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 255,
					Scale = MainActivity.ConvertScreenSize(2, "width"),
				};

				AddChild(star, 12);

				estrellas.Add(star);
			}

			for (var i = 0; i < 5; i++)
			{
				var randomPosition = rnd.Next(10, 10000);

				var star = new CCSprite("Planet/estrella6")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 1.66f) + randomPosition / 1500 * MainActivity.GiveMePercentage(MainActivity.screenRight, 15f),
					PositionY = posY + randomPosition / 2000 * MainActivity.GiveMePercentage(MainActivity.screenTop, 4.92f),
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 255,
					Scale = MainActivity.ConvertScreenSize(3, "width"),
				};

				AddChild(star, 12);

				estrellas.Add(star);
			}
		}
		/// <summary>
		/// Spawns fourteen stars at the spawn line given by the screenTop 100 value. It uses the
		/// same three kinds as AddInitialStars plus five estrella1 at scale 5 and opacity 200.
		/// Vertical spread uses 9.72 steps instead of 4.92. These scales must stay in step with the
		/// four values EstrellasActivity matches, or the new stars will not move.
		/// </summary>
		public void AddEstrella()
		{
			for (var i = 0; i < 2; i++)
			{
				var randomPosition = rnd.Next(10, 10000);

				var star = new CCSprite("Planet/estrella3")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 3.05f) + randomPosition / 1500 * MainActivity.GiveMePercentage(MainActivity.screenRight, 13.88f),
					PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 100) + randomPosition / 2000 * MainActivity.GiveMePercentage(MainActivity.screenTop, 9.72f),
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 255,
					Scale = MainActivity.ConvertScreenSize(2.5f, "width"),
				};

				AddChild(star, 12);

				estrellas.Add(star);
			}

			for (var i = 0; i < 2; i++)
			{
				var randomPosition = rnd.Next(10, 10000);

				var star = new CCSprite("Planet/estrella7")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 2.08f) + randomPosition / 1500 * MainActivity.GiveMePercentage(MainActivity.screenRight, 12.5f),
					PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 100) + randomPosition / 2000 * MainActivity.GiveMePercentage(MainActivity.screenTop, 9.72f),
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 255,
					Scale = MainActivity.ConvertScreenSize(2, "width"),
				};

				AddChild(star, 12);

				estrellas.Add(star);
			}

			for (var i = 0; i < 5; i++)
			{
				var randomPosition = rnd.Next(10, 10000);

				var star = new CCSprite("Planet/estrella6")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 1.66f) + randomPosition / 1500 * MainActivity.GiveMePercentage(MainActivity.screenRight, 15f),
					PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 100) + randomPosition / 2000 * MainActivity.GiveMePercentage(MainActivity.screenTop, 9.72f),
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 255,
					Scale = MainActivity.ConvertScreenSize(3, "width"),
				};

				AddChild(star, 12);

				estrellas.Add(star);
			}


			for (var i = 0; i < 5; i++)
			{
				var randomPosition = rnd.Next(10, 10000);

				var star = new CCSprite("Planet/estrella1")
				{
					BlendFunc = CCBlendFunc.NonPremultiplied,
					PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 2.77f) + randomPosition / 1500 * MainActivity.GiveMePercentage(MainActivity.screenRight, 13.88f),
					PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 100) + randomPosition / 2000 * MainActivity.GiveMePercentage(MainActivity.screenTop, 9.72f),
					AnchorPoint = CCPoint.AnchorLowerLeft,
					Opacity = 200,
					Scale = MainActivity.ConvertScreenSize(5, "width"),
				};

				AddChild(star, 12);

				estrellas.Add(star);
			}
		}

		/// <summary>
		/// Besides the stars, this also clears every space plane and asteroid. Each sprite is
		/// detached and removed from its list, walking backwards so removal does not skip entries.
		/// Eyes, cones and saucers are left in place.
		/// </summary>
		public void RemoveStars()
		{
			for (var i = estrellas.Count - 1; i > -1; i--)
			{
				var star = estrellas[i];

				star.RemoveFromParent();
				estrellas.Remove(star);


			}

			for (var i = spacePlaneCollision.enemigos.Count - 1; i > -1; i--)
			{
				var enemy = spacePlaneCollision.enemigos[i];

				enemy.SpacePlane.RemoveFromParent();
				spacePlaneCollision.enemigos.Remove(enemy);


			}


			for (var i = asteroidesCollision.enemigos.Count - 1; i > -1; i--)
			{
				var enemy = asteroidesCollision.enemigos[i];

				enemy.Asteroid.RemoveFromParent();
				asteroidesCollision.enemigos.Remove(enemy);


			}
		}

		/// <summary>
		/// The four background-level sprites are attached only once the layer joins a scene, all at
		/// z 0 in this order. At equal z, the later ones draw over the earlier ones, while enemies
		/// at z 1 or 2 and stars at z 12 stay above them.
		/// </summary>
		protected override void AddedToScene()
		{
			base.AddedToScene();

			AddChild(background, 0);
			AddChild(background4, 0);
			AddChild(alienPlanet, 0);
			AddChild(planetIndicator, 0);

		}
	}
}
