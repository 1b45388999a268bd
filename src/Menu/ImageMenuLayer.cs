using System;
using CocosSharp;
using WingsSavior.Common;
using static WingsSavior.MainActivity;

namespace WingsSavior.Menu
{
	class ImageMenuLayer : CCLayer
	{
		public CCSprite background;
		public CCSprite enemigoTitulo;
		public CCSprite heliceEnemigo;
		public CCSprite playerPlane;
		public CCSprite helicePlane;
		public CCSprite player;

		public CCSpriteSheet spriteSheetPlayer;
		public ImageMenuLayer()
		{
			// All frames of this sheet feed the player sprite twice: the first frame is its
			// starting image, and the whole list drives the looping animation below.
			spriteSheetPlayer = new CCSpriteSheet("Menu/player.plist");

			/*-------------Background Layer---------------*/

			player = new CCSprite()
			{
				ScaleX = ConvertScreenSize(1.8f, "width"),
				ScaleY = ConvertScreenSize(1.8f, "height"),
				PositionX = GiveMePercentage(screenRight, 43.0f),
				PositionY = GiveMePercentage(screenTop, 53.0f),
				AnchorPoint = CCPoint.AnchorMiddleBottom,
				BlendFunc = CCBlendFunc.NonPremultiplied,
				SpriteFrame = spriteSheetPlayer.Frames[0],
				Opacity = 0
			};
			// Each frame shows for 0.2 seconds and the animation restarts forever. With five
			// frames, for example, one cycle lasts 1 second.
			CCRepeatForever playerAnimation = new CCRepeatForever(new CCAnimate(new CCAnimation(spriteSheetPlayer.Frames, 0.2f)));
			player.RunActions(playerAnimation);

			// Anchored at its lower-left corner at the origin, so scaling grows the background up
			// and to the right from the screen corner. Like the other sprites here, it starts at
			// opacity 0 and stays hidden until the fade-in in AddedToScene.
			background = new CCSprite("Menu/fondoTitulo.webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = 0f,
				PositionY = 0f,

				AnchorPoint = CCPoint.AnchorLowerLeft,

				Opacity = 0,
				ScaleX = ConvertScreenSize(1f, "width"),
				ScaleY = ConvertScreenSize(1f, "height")
			};

			enemigoTitulo = new CCSprite("Menu/enemigo_titulo.webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = GiveMePercentage(screenRight, 16.0f),
				PositionY = GiveMePercentage(screenTop, 49.0f),

				AnchorPoint = CCPoint.AnchorMiddle,

				Opacity = 0,
				ScaleX = ConvertScreenSize(0.5f, "width"),
				ScaleY = ConvertScreenSize(0.5f, "height")
			};

			// The right-edge anchor at 29% of the width sits to the right of the enemy body at
			// 16%. Its width scale (0.33) is smaller than its height scale (0.5).
			heliceEnemigo = new CCSprite("Menu/helice_enemigo.webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = GiveMePercentage(screenRight, 29.0f),
				PositionY = GiveMePercentage(screenTop, 52.0f),

				AnchorPoint = CCPoint.AnchorMiddleRight,

				Opacity = 0,
				ScaleX = ConvertScreenSize(0.33f, "width"),
				ScaleY = ConvertScreenSize(0.5f, "height")
			};

			playerPlane = new CCSprite("Menu/avion_titulo.webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = GiveMePercentage(screenRight, 50.0f),
				PositionY = GiveMePercentage(screenTop, 37.0f),

				AnchorPoint = CCPoint.AnchorMiddle,

				Opacity = 0,
				ScaleX = ConvertScreenSize(1f, "width"),
				ScaleY = ConvertScreenSize(1f, "height")
			};

			// Uses the same position, anchor and scale as playerPlane, so the propeller lies
			// exactly over the plane.
			helicePlane = new CCSprite("Menu/helice_titulo.webp")
			{
				BlendFunc = CCBlendFunc.NonPremultiplied,
				PositionX = GiveMePercentage(screenRight, 50.0f),
				PositionY = GiveMePercentage(screenTop, 37.0f),

				AnchorPoint = CCPoint.AnchorMiddle,

				Opacity = 0,
				ScaleX = ConvertScreenSize(1f, "width"),
				ScaleY = ConvertScreenSize(1f, "height")
			};
		}


		/// <summary>
		/// Sprites are attached here rather than in the constructor. The z-orders stack the
		/// background at 0, the bodies at 1 and both propellers at 2, so the propellers draw on
		/// top.
		/// </summary>
		protected override void AddedToScene()
		{
			base.AddedToScene();
			/*-------Background Layer---------*/
			AddChild(background, 0);
			AddChild(player, 1);
			AddChild(enemigoTitulo, 1);
			AddChild(playerPlane, 1);
			AddChild(helicePlane, 2);
			AddChild(heliceEnemigo, 2);

			/*---------Fade In-------------*/
			Animations.SequenceAnimationSprite(background, 1, false, Animations.WaitAction(1.5f), Animations.OpacityTo(1f, 255, "1.1"));
			// The player waits 0.2 seconds longer than the other sprites and stops at opacity 120.
			// The enemy sprites stop at 150, so none of these three becomes fully opaque.
			Animations.SequenceAnimationSprite(player, 1, false, Animations.WaitAction(1.7f), Animations.OpacityTo(1f, 120, "1.1"));
			Animations.SequenceAnimationSprite(playerPlane, 1, false, Animations.WaitAction(1.5f), Animations.OpacityTo(1f, 255, "1.1"));
			Animations.SequenceAnimationSprite(helicePlane, 1, false, Animations.WaitAction(1.5f), Animations.OpacityTo(1f, 255, "1.1"));
			Animations.SequenceAnimationSprite(enemigoTitulo, 1, false, Animations.WaitAction(1.5f), Animations.OpacityTo(1f, 150, "1.1"));
			Animations.SequenceAnimationSprite(heliceEnemigo, 1, false, Animations.WaitAction(1.5f), Animations.OpacityTo(1f, 150, "1.1"));

			/*-------Float animation-------*/
			Animations.SequenceAnimationSprite(enemigoTitulo, 0, true, Animations.MovePixels(1.5f, 0, 20, "5.3"), Animations.MovePixels(3f, 0, -40, "5.3"), Animations.MovePixels(2f, 0, 20, "5.3"));
			Animations.SequenceAnimationSprite(heliceEnemigo, 0, true, Animations.MovePixels(1.5f, 0, 20, "5.3"), Animations.MovePixels(3f, 0, -40, "5.3"), Animations.MovePixels(2f, 0, 20, "5.3"));

			CCFlipX flipOut = new CCFlipX(true);
			CCFlipX flipIn = new CCFlipX(false);
			CCDelayTime DelayTime = new CCDelayTime(0.07f);
			// Toggles the horizontal flip every 0.07 seconds, a full cycle of 0.14 seconds. This
			// produces the spinning flicker of the enemy propeller.
			CCRepeatForever flipLoop = new CCRepeatForever(new CCSequence(DelayTime, flipOut, DelayTime, flipIn));
			heliceEnemigo.RunAction(flipLoop);

			var parar = new CCCallFunc(() => {
				// The offsets again sum to zero (+20, -60, +40) over 6.5 seconds, the same loop
				// length as the enemy's.
				Animations.SequenceAnimationSprite(playerPlane, 0, true, Animations.MovePixels(1.5f, 0, 20, "5.3"), Animations.MovePixels(3f, 0, -60, "5.3"), Animations.MovePixels(2f, 0, 40, "5.3"));
				Animations.SequenceAnimationSprite(helicePlane, 0, true, Animations.MovePixels(1.5f, 0, 20, "5.3"), Animations.MovePixels(3f, 0, -60, "5.3"), Animations.MovePixels(2f, 0, 40, "5.3"));
				// 14400 degrees in 10 seconds is 40 full turns, or 4 turns per second.
				Animations.SequenceAnimationSprite(helicePlane, 0, true, Animations.RotateBy(10f, 14400, "1.2"));
			});
			// The callback fires after a 0.5-second wait and starts the plane's float loop and the
			// propeller's spin.
			Animations.SequenceAnimationSprite(playerPlane, 1, false, Animations.WaitAction(0.5f), parar);
		}
	}
}
