/*
 * Plays an intro cutscene of fading backgrounds and captions over a music track, then hands
 * control to the selection scene. The constructor adds an image layer and a text layer and creates
 * the sounds. It then starts the track and queues every timed sequence at once, so each sequence's
 * opening wait counts from construction. The final caption sequence ends with a callback to
 * ComienzaJuego. ComienzaJuego pauses the track, switches the shared music tag and pushes
 * SelectScene.
 */
using System;

using CocosSharp;




namespace WingsSavior
{
	class IntroScene : CCScene
	{
		public Intro.ImageIntroLayer imageLayer;
		public Intro.TextIntroLayer textLayer;
		/// <summary>
		/// Built in CreateSounds with room for 30 simultaneous streams.
		/// </summary>
		public Android.Media.SoundPool mySoundPoolSelection;
		public int flyby;

		public IntroScene(CCGameView gameview) : base (gameview)
		{
			// Names this scene in the shared music state; ComienzaJuego later changes it to
			// "playing".
			MainActivity.myMusicString = "intro";

			imageLayer = new Intro.ImageIntroLayer();
			textLayer = new Intro.TextIntroLayer();

			// The text layer is added after the image layer, so at equal z-order the captions draw
			// above the backgrounds.
			AddLayer(imageLayer);
			AddLayer(textLayer);

			// Must run before the next two lines, because it assigns the shared
			// suenaBackgroundIntro player they adjust and start.
			CreateSounds();

			Common.Constants.suenaBackgroundIntro.SetVolume(0.6f, 0.6f);
			Common.Constants.suenaBackgroundIntro.Start();

            #region Animacion Background Intro
            //Fondo
            Common.Animations.SequenceAnimationSprite(imageLayer.background1, 1, false, 
				Common.Animations.MoveTo(9, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 0)), -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70)), "1.1"));

            //Texto 1
            Common.Animations.SequenceAnimationSprite(textLayer.texto1, 1, false, 
				Common.Animations.WaitAction(2), Common.Animations.OpacityTo(1, 255, "1.1"), 
				Common.Animations.WaitAction(5), Common.Animations.OpacityTo(1, 0, "1.1"));

            //Texto 2
			Common.Animations.SequenceAnimationSprite(textLayer.texto2, 1, false,
				Common.Animations.WaitAction(9), Common.Animations.OpacityTo(1, 255, "1.1"),
				Common.Animations.WaitAction(3), Common.Animations.OpacityTo(1, 0, "1.1"));

			//Fondo 1 bajar
			Common.Animations.SequenceAnimationSprite(imageLayer.background1, 1, false, 
				Common.Animations.WaitAction(14), Common.Animations.OpacityTo(1, 0, "1.1"));

			//Fondo 2 cargado
			Common.Animations.SequenceAnimationSprite(imageLayer.background2, 1, false, 
				Common.Animations.WaitAction(14), Common.Animations.OpacityTo(1, 255, "1.1"));
		
			//Texto 3
			Common.Animations.SequenceAnimationSprite(textLayer.texto3, 1, false, 
				Common.Animations.WaitAction(15), Common.Animations.OpacityTo(1, 255, "1.1"),
				Common.Animations.WaitAction(3), Common.Animations.OpacityTo(1, 0, "1.1"));

            //Fondo 2 bajar
            Common.Animations.SequenceAnimationSprite(imageLayer.background2, 1, false,
                Common.Animations.WaitAction(21), Common.Animations.OpacityTo(1, 0, "1.1"));

            //Fondo 3 cargado
            Common.Animations.SequenceAnimationSprite(imageLayer.background3, 1, false,
                Common.Animations.WaitAction(21), Common.Animations.OpacityTo(1, 255, "1.1"));

            // A second sequence on background3 with the same 21-second wait, so its move runs
            // alongside the fade-in queued just above.
            Common.Animations.SequenceAnimationSprite(imageLayer.background3, 1, false,
                Common.Animations.WaitAction(21), Common.Animations.MoveTo(9, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 0)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 160)), "1.1"));			

			//Texto 4
			Common.Animations.SequenceAnimationSprite(textLayer.texto4, 1, false,
				Common.Animations.WaitAction(21), Common.Animations.OpacityTo(1, 255, "1.1"),
				Common.Animations.WaitAction(8), Common.Animations.OpacityTo(1, 0, "1.1"));

            // Built here but only appended as the last step of texto5's sequence, so the scene
            // switch follows texto5's 34-second wait, fade-in, 3-second wait and fade-out.
            CCCallFunc ejecuta = new CCCallFunc(() => {
                ComienzaJuego();
            });

            //Fondo 3 bajar
            Common.Animations.SequenceAnimationSprite(imageLayer.background3, 1, false,
                Common.Animations.WaitAction(33), Common.Animations.OpacityTo(1, 0, "1.1"));

            //Fondo 4 cargado
            Common.Animations.SequenceAnimationSprite(imageLayer.background4, 1, false,
                Common.Animations.WaitAction(33), Common.Animations.OpacityTo(1, 255, "1.1"));


            //Texto 5
            Common.Animations.SequenceAnimationSprite(textLayer.texto5, 1, false,
				Common.Animations.WaitAction(34), Common.Animations.OpacityTo(1, 255, "1.1"),
				Common.Animations.WaitAction(3), Common.Animations.OpacityTo(1, 0, "1.1"), ejecuta);

            #endregion
        }

        void RunGame(float frameTimeInSeconds){
		}

        /// <summary>
        /// Any player already held in the shared static field is replaced by one created from the
        /// IntroSong raw resource with the application context.
        /// </summary>
        void CreateSounds()
        {
			//Sonidos de efecto Pool
			mySoundPoolSelection = new Android.Media.SoundPool.Builder()
				.SetMaxStreams(30)
				.Build();

            //Sonido de fondo
            Common.Constants.suenaBackgroundIntro = Android.Media.MediaPlayer.Create(Android.App.Application.Context, Resource.Raw.IntroSong);

        }

        public void ComienzaJuego()
        {
            // The player is paused, not released, so it stays in the shared field.
            Common.Constants.suenaBackgroundIntro.Pause();
			
			MainActivity.myMusicString = "playing";

            // PushScene keeps this scene on the director's stack beneath SelectScene.
            Director.PushScene(new SelectScene(GameView));
        }
    }
}
