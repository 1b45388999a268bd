/*
 * Builds and plays the intro shown when a stage starts, as a CocosSharp layer built on Animations.
 * The constructor only creates and places the sprites, using the stage number and player type to
 * pick textures. AddedToScene then loads sounds, adds the sprites and queues timed sequences: a
 * plane crosses the screen, black borders close in, "mission" and the stage number slide in and
 * out, then the destroy text appears while the borders open again. A queued callback also picks
 * and starts the stage's background music. AnimateBlackBorders is a separate one-shot
 * close-and-reopen of the borders that can be called later.
 */
using Android.Media;
using CocosSharp;
using System;
using Xamarin.Essentials;
using WingsSavior.Menu;
using Android.App;

namespace WingsSavior.Common.Layers
{
    public class StageStart : Animations
    {
        public CCSprite borderBlackUp;
        public CCSprite borderBlackDown;
        public CCSprite startText;
        public CCSprite stageIntro;
        public CCSprite missionNumber;
        public CCSprite transicionPlane;
        public bool onceWarning = true;
        /// <summary>
        /// Kept as a string because it is part of the number texture path and is also matched
        /// against "1" to "6" when picking music.
        /// </summary>
        public string stageNumber;
        /// <summary>
        /// Only the three player types handled in the constructor set this; any other type leaves
        /// it null when the plane texture path is built.
        /// </summary>
        public string nameTransition;
        /// <summary>
        /// Created in AddedToScene, so the sound ids below only mean something after the layer is
        /// in a scene.
        /// </summary>
        public SoundPool mySoundPool;
        public int mission;
        public int flyby;
        public int destroyIt;
        /// <summary>
        /// Loaded inside the stageMusic callback, not with the other sounds; the default branch
        /// there leaves it unset.
        /// </summary>
        public int soundNumber;

        public StageStart(string stageNumber, string tipoPlayer)
        {
            this.stageNumber = stageNumber;

            switch (tipoPlayer)
            {
                case "red_player":
                    nameTransition = "transicion_enter_red";
                    break;
                case "yellow_player":
                    nameTransition = "transicion_enter_yellow";
                    break;
                case "blue_player":
                    nameTransition = "transicion_enter_blue";
                    break;
            }
            

            // Both borders start with a height scale of ConvertScreenSize(0, "height") and are
            // later zoomed taller to close in. Up is anchored at its bottom edge just below the
            // screen, Down at its top edge on the top of the screen.
            borderBlackUp = new CCSprite("Hud/StartLevel/border_black")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = -100,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                ScaleX = MainActivity.ConvertScreenSize(4, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0, "height")
            };

            borderBlackDown = new CCSprite("Hud/StartLevel/border_black")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 100),
                AnchorPoint = CCPoint.AnchorMiddleTop,
                ScaleX = MainActivity.ConvertScreenSize(4, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0, "height")
            };

            // The text texture depends on MainActivity.language. Opacity starts at 0, and the
            // OpacityTo step in AddedToScene shows it.
            startText = new CCSprite("Hud/StartLevel/destroy" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 50),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(5.4f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(5.4f, "height"),
                Opacity = 0
            };

            // Starts below the screen (negative Y at 30% of screenTop) and is slid up to the
            // mirrored positive Y later.
            stageIntro = new CCSprite("Hud/StartLevel/mission" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 20),
                PositionY = -MainActivity.GiveMePercentage(MainActivity.screenTop, 30),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(2, "width"),
                ScaleY = MainActivity.ConvertScreenSize(3, "height")
            };

            // Starts above the screen at 130% of screenTop and drops to 70% during the intro.
            missionNumber = new CCSprite("Hud/StartLevel/Number/" + stageNumber)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 70),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 130),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(3, "height"),
                Opacity = 255
            };

            // Rotated 180 degrees and anchored at its top. It is added above the other sprites (z
            // 10 against 6) and moved down off the screen in AddedToScene.
            transicionPlane = new CCSprite("PantallaSeleccion/" +  nameTransition+".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = -180,
                AnchorPoint = CCPoint.AnchorMiddleTop,
                ScaleX = MainActivity.ConvertScreenSize(.85f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(.85f, "height"),
                Rotation = 180,
                Opacity = 255
            };
        }

        //Al ser un layer y no un sprite, necesitamos crear nuevos metodos para las animaciones
        public void AnimateBlackBorders()
        {
            // onceWarning makes this run only on the first call; later calls do nothing.
            if (onceWarning)
            {
                // Both borders close together from one timer: only borderBlackUp's sequence
                // carries this callback, after its 0.5 s zoom and a 1.5 s wait. Each border then
                // waits 0.8 s more and zooms back to height 0.
                CCCallFunc openBordersCC = new CCCallFunc(delegate
                {
                    SequenceAnimationSprite(borderBlackUp, 1, false, WaitAction(0.8f), ZoomTo(0.3f, MainActivity.ConvertScreenSize(6f, "width"), MainActivity.ConvertScreenSize(0f, "height"), "1.1"));
                    SequenceAnimationSprite(borderBlackDown, 1, false, WaitAction(0.8f), ZoomTo(0.3f, MainActivity.ConvertScreenSize(6f, "width"), MainActivity.ConvertScreenSize(0f, "height"), "1.1"));
                });

                SequenceAnimationSprite(borderBlackUp, 1, false, ZoomTo(0.5f, MainActivity.ConvertScreenSize(6f, "width"), MainActivity.ConvertScreenSize(5f, "height"), "1.1"), WaitAction(1.5f), openBordersCC);
                SequenceAnimationSprite(borderBlackDown, 1, false, ZoomTo(0.5f, MainActivity.ConvertScreenSize(6f, "width"), MainActivity.ConvertScreenSize(5f, "height"), "1.1"));
                // Cleared after the sequences are queued, so a second call cannot start
                // overlapping zooms.
                onceWarning = false;
            }
        }

        protected override void AddedToScene()
        {
            base.AddedToScene();

            // A fresh pool is built each time the layer enters a scene, and the ids below belong
            // to it.
            mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();
            mission = mySoundPool.Load(Application.Context, Resource.Raw.mission, 2);
            flyby = mySoundPool.Load(Application.Context, Resource.Raw.flyby, 2);
            destroyIt = mySoundPool.Load(Application.Context, Resource.Raw.destroyit, 2);

            //Hacemos que se oigan los sonidos
            CCCallFunc musicAction = new CCCallFunc(delegate
            {
                TextMenuLayer.PlayMySound(mySoundPool, mission, 0.3f, 0.3f);
            });

            // Picks the background track, its volume and the spoken number sample from
            // stageNumber. MediaPlayer.Create replaces the shared Constants.suenaBackground. The
            // number sample is loaded here, and SoundPool loads run asynchronously. This callback
            // runs about 0.3 s after the layer is added, and numberSong plays the sample at about
            // 2.5 s, so the load has time to finish.
            CCCallFunc stageMusic = new CCCallFunc(delegate
            {
                switch (stageNumber)
                {
                    case "1":
                        MainActivity.myMusicString = "playing_1";
                        Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.playin_1);

                        soundNumber = mySoundPool.Load(Application.Context, Resource.Raw._1, 2);

                        Constants.suenaBackground.SetVolume(.2f, .2f);
                        break;
                    case "2":
                        MainActivity.myMusicString = "playing_2";
                        Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.playin_2);

                        soundNumber = mySoundPool.Load(Application.Context, Resource.Raw._2, 2);

                        Constants.suenaBackground.SetVolume(.7f, .7f);
                        break;
                    case "3":
                        MainActivity.myMusicString = "playing_3";
                        Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.playin_3);

                        soundNumber = mySoundPool.Load(Application.Context, Resource.Raw._3, 2);

                        Constants.suenaBackground.SetVolume(.4f, .4f);
                        break;
                    case "4":
                        MainActivity.myMusicString = "playing_4";
                        Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.playin_4);

                        soundNumber = mySoundPool.Load(Application.Context, Resource.Raw._4, 2);

                        Constants.suenaBackground.SetVolume(.3f, .3f);
                        break;
                    case "5":
                        MainActivity.myMusicString = "playing_5";
                        Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.playin_5);

                        soundNumber = mySoundPool.Load(Application.Context, Resource.Raw._5, 2);

                        Constants.suenaBackground.SetVolume(.2f, .2f);
                        break;
                    case "6":
                        MainActivity.myMusicString = "playing_6";
                        Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.playin_6);

                        soundNumber = mySoundPool.Load(Application.Context, Resource.Raw._6, 2);

                        Constants.suenaBackground.SetVolume(.2f, .2f);
                        break;
                    // Any unknown stage number gets the first track at volume 0.2.
                    // MainActivity.myMusicString and soundNumber are left as they were.
                    default:
                        Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.playin_1);
                        Constants.suenaBackground.SetVolume(.2f, .2f);
                        break;
                }


                // The track is created either way, but it only starts when TextMenuLayer.music is
                // on.
                if (TextMenuLayer.music)
                {
                    Constants.suenaBackground.Start();
                }
                   
            });

            // Sprites go in here and not in the constructor, so they become children only when the
            // layer joins a scene.
            AddChild(borderBlackUp, 6);
            AddChild(borderBlackDown, 6);
            AddChild(startText, 6);
            AddChild(stageIntro, 6);
            AddChild(missionNumber, 6);
            AddChild(transicionPlane, 10);

            CCCallFunc sonidoAvion = new CCCallFunc(delegate
            {
                TextMenuLayer.PlayMySound(mySoundPool, flyby, 0.3f, 0.3f);
            });

            // Runs at the end of the plane's sequence: a 2 s move plus a 1.5 s wait, about 3.5 s
            // after start.
            CCCallFunc deleteSprite = new CCCallFunc(delegate
            {
                transicionPlane.RemoveFromParent();   
            });

            // Moves the plane from Y -180 to minus 250% of screenTop, well below the screen, while
            // it stays centered horizontally.
            SequenceAnimationSprite(transicionPlane, 1, false, MoveTo(2f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 50)), -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 250)), "1.1"), WaitAction(1.5f), deleteSprite);
            // A second sequence on the same plane plays the flyby sound 1 s in, partway through
            // its 2 s move.
            SequenceAnimationSprite(transicionPlane, 1, false, WaitAction(1f), sonidoAvion);

            //Ponemos una intro a la pantalla
            CCCallFunc openBordersCC = new CCCallFunc(delegate
            {
                // Triggered at 1.8 s through startText's sequence. The borders grow to height
                // scales 5.4 and 5 to frame the intro.
                SequenceAnimationSprite(borderBlackUp, 1, false, ZoomTo(0.3f, MainActivity.ConvertScreenSize(6f, "width"), MainActivity.ConvertScreenSize(5.4f, "height"), "1.1"));
                SequenceAnimationSprite(borderBlackDown, 1, false, ZoomTo(0.3f, MainActivity.ConvertScreenSize(6f, "width"), MainActivity.ConvertScreenSize(5f, "height"), "1.1"));
            });

            SequenceAnimationSprite(startText, 1, false, WaitAction(1.8f), openBordersCC);
            // At 2.2 s the mission sound plays and the label slides from -30% to +30% of screenTop
            // in 0.2 s. It holds for 1 s, then slides back below the screen.
            SequenceAnimationSprite(stageIntro, 1, false, WaitAction(2.2f), musicAction, MoveTo(0.2f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 20)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 30)), "5.2"), WaitAction(1f), MoveTo(0.2f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 20)), -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 30)), "5.2"));

            CCCallFunc numberSong = new CCCallFunc(delegate
            {
                // Uses soundNumber, which stageMusic has set by now, or which keeps its earlier
                // value for unknown stages.
                TextMenuLayer.PlayMySound(mySoundPool, soundNumber, 550.7f, 550.7f);
            });

            // At 2.5 s, just after the mission label rises, the number plays its sample. It drops
            // from 130% to 70% of screenTop, holds 0.7 s and returns above the screen.
            SequenceAnimationSprite(missionNumber, 1, false, WaitAction(2.5f), numberSong, MoveTo(0.2f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 70)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70)), "5.2"), WaitAction(0.7f), MoveTo(0.2f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 70)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 130)), "5.2"));

            // Fires at 3.3 s along with the fade-in and zoom of startText. It plays the destroy
            // sound right away; 0.8 s later the text shrinks to 0 and both borders drop back to
            // height 0, ending the intro at about 4.4 s.
            CCCallFunc sonidoDestroyIt = new CCCallFunc(delegate
            {
                SequenceAnimationSprite(startText, 1, false, WaitAction(0.8f), ZoomTo(0.15f, 0, 0, "1.2"));
                TextMenuLayer.PlayMySound(mySoundPool, destroyIt, 0.3f, 0.3f);

                SequenceAnimationSprite(borderBlackUp, 1, false, WaitAction(0.8f), ZoomTo(0.3f, MainActivity.ConvertScreenSize(6f, "width"), 0f, "1.1"));
                SequenceAnimationSprite(borderBlackDown, 1, false, WaitAction(0.8f), ZoomTo(0.3f, MainActivity.ConvertScreenSize(6f, "width"), 0f, "1.1"));
            });

            // These three sequences on startText all wait 3.3 s, so the fade to full opacity, the
            // zoom and the destroy callback start together.
            SequenceAnimationSprite(startText, 1, false, WaitAction(3.3f), OpacityTo(0.3f, 255, "1.1"));
            SequenceAnimationSprite(startText, 1, false, WaitAction(3.3f), ZoomTo(0.3f, MainActivity.ConvertScreenSize(1.5f, "width"), MainActivity.ConvertScreenSize(1.8f, "height"), "1.1"));
            SequenceAnimationSprite(startText, 1, false, WaitAction(3.3f), sonidoDestroyIt);

            // Music setup is also queued on startText, at 0.3 s, so the track starts right after
            // the intro begins instead of at the end.
            SequenceAnimationSprite(startText, 1, false, WaitAction(0.3f), stageMusic);

        }

    }
}
