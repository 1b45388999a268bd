/*
 * Builds the main-menu overlay: the two title pieces, the start button, the background hole
 * sprites, the how-to-play and high-scores labels, and on/off toggle pairs for intro, music, sound
 * and vibration. The constructor reads the "UserInfo" shared preferences, creates every sprite at
 * a screen-relative position and scale, and attaches tap listeners. Each listener flips one stored
 * setting, swaps which sprite of its pair is visible and writes the new value back. The static
 * flags sound and vibration gate the static helpers PlayMySound and PlayVibration. AddedToScene
 * must run after the constructor, because it attaches the sprites it built and starts their
 * entrance animations.
 */
using Android.Content;
using Android.Media;
using CocosSharp;
using System;
using WingsSavior.Common;
using static WingsSavior.Common.Animations;
using static WingsSavior.Common.Constants;
using Xamarin.Essentials;

namespace WingsSavior.Menu
{
    /// <summary>
    /// A layer whose constructor only builds and configures sprites; nothing appears until
    /// AddedToScene adds them as children.
    /// </summary>
    class TextMenuLayer : CCLayer
    {
        /// <summary>
        /// Starts invisible and begins pulsing 3.5 s after the layer enters the scene.
        /// </summary>
        public CCSprite startButton;
        /// <summary>
        /// Shares its position with introOff. After loading, only the pair member that matches the
        /// stored setting fades in.
        /// </summary>
        public CCSprite introOn;
        public CCSprite introOff;
        /// <summary>
        /// Each on/off pair sits at the same spot, so a toggle is shown by setting one sprite to
        /// opacity 255 and the other to 0.
        /// </summary>
        public CCSprite musicOn;
        public CCSprite musicOff;
        public CCSprite soundOn;
        public CCSprite soundOff;
        public CCSprite vibrationOn;
        public CCSprite vibrationOff;
        public CCSprite smallHole;
        public CCSprite hole;
        public CCSprite tituloSup;
        public CCSprite tituloInf;
        public CCSprite highScores;
        public CCSprite howToPlay;

        /// <summary>
        /// These static flags are read by the static helpers below. Within this class, music
        /// changes only in the music tap listener.
        /// </summary>
        public static bool music = true;
        public static bool sound = true;
        public static bool vibration = true;

        public TextMenuLayer()
        {
            //Leer las preferencias
            ISharedPreferences preferences = Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
            ISharedPreferencesEditor edit = preferences.Edit();

            // The scale grows with the screen factor; for example, screenXFactor 0.5 gives 1.8 +
            // 0.9 = 2.7.
            float textsScaleX = 1.8f + MainActivity.screenXFactor * 1.8f;
            float textsScaleY = 1.8f + MainActivity.screenYFactor * 1.8f;
            // One Y value for the sound, music and vibration toggles (X at 10, 20 and 30 of
            // screenRight) so they line up as a row.
            float rowButtonsY = MainActivity.GiveMePercentage(MainActivity.screenTop, 95);

            //Textos opciones
            introOn = new CCSprite($"Menu/intro_on{MainActivity.language}.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 3),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 30),
                AnchorPoint = CCPoint.AnchorMiddleLeft,
                ScaleX = textsScaleX,
                ScaleY = textsScaleY,
                Opacity = 0
            };
            // Same position and scale as introOn, so swapping opacities looks like one label
            // changing state.
            introOff = new CCSprite($"Menu/intro_off{MainActivity.language}.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 3),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 30),
                AnchorPoint = CCPoint.AnchorMiddleLeft,
                ScaleX = textsScaleX,
                ScaleY = textsScaleY,
                Opacity = 0
            };
            // The vibration pair is the rightmost of the three toggles in the row.
            vibrationOn = new CCSprite("Menu/vibration_on.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 30),
                PositionY = rowButtonsY,
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = textsScaleX,
                ScaleY = textsScaleY,
                Opacity = 0
            };
            vibrationOff = new CCSprite("Menu/vibration_off.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 30),
                PositionY = rowButtonsY,
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = textsScaleX,
                ScaleY = textsScaleY,
                Opacity = 0
            };
            // The music pair sits between sound (10) and vibration (30).
            musicOn = new CCSprite("Menu/music_on.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 20),
                PositionY = rowButtonsY,
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = textsScaleX,
                ScaleY = textsScaleY,
                Opacity = 0
            };
            musicOff = new CCSprite("Menu/music_off.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 20),
                PositionY = rowButtonsY,
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = textsScaleX,
                ScaleY = textsScaleY,
                Opacity = 0
            };
            // The sound pair is the leftmost toggle of the row.
            soundOn = new CCSprite("Menu/sound_on.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 10),
                PositionY = rowButtonsY,
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = textsScaleX,
                ScaleY = textsScaleY,
                Opacity = 0
            };
            soundOff = new CCSprite("Menu/sound_off.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 10),
                PositionY = rowButtonsY,
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = textsScaleX,
                ScaleY = textsScaleY,
                Opacity = 0
            };
            // Uses its own scale of 0.7 wide by 0.6 high, smaller than the toggles.
            howToPlay = new CCSprite($"Menu/how_to_play{MainActivity.language}.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 20),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 88),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = 0.7f + MainActivity.screenXFactor * 0.7f,
                ScaleY = 0.6f + MainActivity.screenYFactor * 0.6f,
                Opacity = 0
            };

            // Top-right label, sized through ConvertScreenSize rather than the factor formula used
            // by the other labels.
            highScores = new CCSprite($"Menu/high_scores{MainActivity.language}.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 81),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 92),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.8f, "height"),
                Opacity = 0
            };

            //StartButton
            startButton = new CCSprite($"Menu/startButton{MainActivity.language}.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 20),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(1.3f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.3f, "height"),
                Opacity = 0
            };

            //Fondo
            hole = new CCSprite("Menu/hole.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 50),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                ScaleX = 140 + MainActivity.screenXFactor * 140,
                ScaleY = 140 + MainActivity.screenYFactor * 140
            };

            // Centred like hole but starts at opacity 0, and nothing in this class changes that.
            smallHole = new CCSprite("Menu/small_hole.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 50),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 0,
                ScaleX = 20 + MainActivity.screenXFactor * 20,
                ScaleY = 20 + MainActivity.screenYFactor * 20
            };

            // Starts above the visible area, at 112 of screenTop. AddedToScene slides it down-left
            // to (40, 65).
            tituloSup = new CCSprite("Menu/titulo_sup.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 61),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 112),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                ScaleX = 2 + MainActivity.screenXFactor * 2,
                ScaleY = 2 + MainActivity.screenYFactor * 2
            };

            // Starts below the bottom edge, at a negative Y. AddedToScene slides it up-right to
            // (61, 53), so the two title pieces cross paths.
            tituloInf = new CCSprite("Menu/titulo_inf.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 40),
                PositionY = -MainActivity.GiveMePercentage(MainActivity.screenTop, 14),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                ScaleX = 2 + MainActivity.screenXFactor * 2,
                ScaleY = 2 + MainActivity.screenYFactor * 2
            };

            //EventListeners
            #region Textos Opciones EventListeners Touch
            CCEventListenerTouchOneByOne listenerMusicOn = new CCEventListenerTouchOneByOne();
            // Not swallowing lets other listeners, including those on overlapping sprites, still
            // receive the same touch.
            listenerMusicOn.IsSwallowTouches = false;
            // Returning true claims the touch for this listener. Returning false means the tap
            // fell outside this sprite.
            listenerMusicOn.OnTouchBegan = (touch, touchEvent) =>
            {
                // CurrentTarget is the sprite the listener was added to, here musicOn.
                var target = (CCSprite)touchEvent.CurrentTarget; //Get the received target.
                // Converts to world space so the point can be compared with the world-space
                // bounding box below.
                var pos = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                var contentSize = target.ContentSize;

                // Opacity 0 does not remove the sprite or its listener. Because musicOn overlaps
                // musicOff, tapping there toggles in both directions even while musicOn is hidden.
                if (target.BoundingBoxTransformedToWorld.ContainsPoint(pos))
                {
                    ISharedPreferences preferences = Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
                    ISharedPreferencesEditor edit = preferences.Edit();

                    // A missing key defaults to 1, so a fresh install treats music as on.
                    int recibeMusica = preferences.GetInt("Music", 1);

                    // The stored value, not the static flag, decides the new state. For example, a
                    // stored 1 switches music off, shows musicOff and saves 0.
                    if (recibeMusica == 1)
                    {
                        music = false;
                        musicOn.Opacity = 0;
                        musicOff.Opacity = 255;
                        // Pauses the shared menu MediaPlayer; ActivateMusic later resumes it with
                        // Start.
                        DeactivateMusic(suenaBackgroundMenu);

                        edit.PutInt("Music", 0);
                        // Apply updates the in-memory preferences at once and writes to disk in
                        // the background.
                        edit.Apply();
                    }
                    else
                    {
                        music = true;
                        musicOn.Opacity = 255;
                        musicOff.Opacity = 0;
                        ActivateMusic(suenaBackgroundMenu);

                        edit.PutInt("Music", 1);
                        edit.Apply();
                    }

                    // Reached only after the setting has been flipped and saved.
                    return true;
                }

                return false;
            };
            musicOn.AddEventListener(listenerMusicOn);

            // Same pattern as the music listener, but no player is touched. The sound flag only
            // changes what PlayMySound does from now on.
            CCEventListenerTouchOneByOne listenerSoundOn = new CCEventListenerTouchOneByOne();
            listenerSoundOn.IsSwallowTouches = false;
            listenerSoundOn.OnTouchBegan = (touch, touchEvent) =>
            {
                var target = (CCSprite)touchEvent.CurrentTarget; //Get the received target.
                var pos = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                var contentSize = target.ContentSize;

                if (target.BoundingBoxTransformedToWorld.ContainsPoint(pos))
                {
                    ISharedPreferences preferences = Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
                    ISharedPreferencesEditor edit = preferences.Edit();

                    // A missing "Sound" key counts as on.
                    int recibeSonido = preferences.GetInt("Sound", 1);

                    if (recibeSonido == 1)
                    {
                        sound = false;
                        soundOn.Opacity = 0;
                        soundOff.Opacity = 255;

                        edit.PutInt("Sound", 0);
                        edit.Apply();
                    }
                    else
                    {
                        sound = true;
                        soundOn.Opacity = 255;
                        soundOff.Opacity = 0;

                        edit.PutInt("Sound", 1);
                        edit.Apply();
                    }

                    return true;
                }

                return false;
            };
            soundOn.AddEventListener(listenerSoundOn);

            // Same pattern; the vibration flag gates PlayVibration.
            CCEventListenerTouchOneByOne listenerVibrationOn = new CCEventListenerTouchOneByOne();
            listenerVibrationOn.IsSwallowTouches = false;
            listenerVibrationOn.OnTouchBegan = (touch, touchEvent) =>
            {
                var target = (CCSprite)touchEvent.CurrentTarget; //Get the received target.
                var pos = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                var contentSize = target.ContentSize;

                if (target.BoundingBoxTransformedToWorld.ContainsPoint(pos))
                {
                    ISharedPreferences preferences = Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
                    ISharedPreferencesEditor edit = preferences.Edit();

                    // The key name here is "Vib"; the constructor reads the same key when
                    // restoring state.
                    int recibeVibracion = preferences.GetInt("Vib", 1);

                    if (recibeVibracion == 1)
                    {
                        vibration = false;
                        vibrationOn.Opacity = 0;
                        vibrationOff.Opacity = 255;

                        edit.PutInt("Vib", 0);
                        edit.Apply();
                    }
                    else
                    {
                        vibration = true;
                        vibrationOn.Opacity = 255;
                        vibrationOff.Opacity = 0;

                        edit.PutInt("Vib", 1);
                        edit.Apply();
                    }

                    return true;
                }

                return false;
            };
            vibrationOn.AddEventListener(listenerVibrationOn);

            // The intro toggle has no static flag. Only the "Intro" preference and the visible
            // sprite change.
            CCEventListenerTouchOneByOne listenerIntroOn = new CCEventListenerTouchOneByOne();
            listenerIntroOn.IsSwallowTouches = false;
            listenerIntroOn.OnTouchBegan = (touch, touchEvent) =>
            {
                var target = (CCSprite)touchEvent.CurrentTarget; //Get the received target.
                var pos = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                var contentSize = target.ContentSize;

                if (target.BoundingBoxTransformedToWorld.ContainsPoint(pos))
                {
                    ISharedPreferences preferences = Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
                    ISharedPreferencesEditor edit = preferences.Edit();

                    int recibeIntro = preferences.GetInt("Intro", 1);

                    // A stored 1 (or no key) turns intro off and saves 0.
                    if (recibeIntro == 1)
                    {
                        introOn.Opacity = 0;
                        introOff.Opacity = 255;

                        edit.PutInt("Intro", 0);
                        edit.Apply();
                    }
                    else
                    {
                        introOn.Opacity = 255;
                        introOff.Opacity = 0;

                        edit.PutInt("Intro", 1);
                        edit.Apply();
                    }

                    return true;
                }

                return false;
            };
            introOn.AddEventListener(listenerIntroOn);
            #endregion

            //Aquí recogeremos la información guardada del usuario, si existe
            ISharedPreferences pref = Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);

            //Efectos Botones
            var introActive = preferences.GetInt("Intro", 1);
            // Read from the preferences instance opened at the top of the constructor; every
            // missing key defaults to 1 (on).
            var musicActive = preferences.GetInt("Music", 1);
            var vibrationActive = preferences.GetInt("Vib", 1);
            var soundActive = preferences.GetInt("Sound", 1);

            // The sprite matching the stored state fades to full opacity in 0.1 s after a 2.5 s
            // wait. The other member of the pair stays at opacity 0.
            if (introActive == 1)
            {
                SequenceAnimationSprite(introOn, 1, false, WaitAction(2.5f), OpacityTo(0.1f, 255, "1.1"));
                introOff.Opacity = 0;
            }
            else
            {
                introOn.Opacity = 0;
                SequenceAnimationSprite(introOff, 1, false, WaitAction(2.5f), OpacityTo(0.1f, 255, "1.1"));
            }

            // The sound flag is synced from storage here, so PlayMySound honours a choice saved in
            // an earlier session.
            if (soundActive == 1)
            {
                sound = true;
                SequenceAnimationSprite(soundOn, 1, false, WaitAction(2.5f), OpacityTo(0.1f, 255, "1.1"));
                soundOff.Opacity = 0;
            }
            else
            {
                sound = false;
                soundOn.Opacity = 0;
                SequenceAnimationSprite(soundOff, 1, false, WaitAction(2.5f), OpacityTo(0.1f, 255, "1.1"));
            }

            // Unlike the sound and vibration branches, this block leaves the static music flag at
            // its current value and only picks which sprite fades in.
            if (musicActive == 1)
            {
                SequenceAnimationSprite(musicOn, 1, false, WaitAction(2.5f), OpacityTo(0.1f, 255, "1.1"));
                musicOff.Opacity = 0;
            }
            else
            {
                musicOn.Opacity = 0;
                SequenceAnimationSprite(musicOff, 1, false, WaitAction(2.5f), OpacityTo(0.1f, 255, "1.1"));
            }

            // The vibration flag is synced from storage the same way as sound.
            if (vibrationActive == 1)
            {
                vibration = true;
                SequenceAnimationSprite(vibrationOn, 1, false, WaitAction(2.5f), OpacityTo(0.1f, 255, "1.1"));
                vibrationOff.Opacity = 0;
            }
            else
            {
                vibration = false;
                vibrationOn.Opacity = 0;
                SequenceAnimationSprite(vibrationOff, 1, false, WaitAction(2.5f), OpacityTo(0.1f, 255, "1.1"));
            }
        }

        /// <summary>
        /// With vibration off, nothing happens. Otherwise Xamarin.Essentials vibrates the device
        /// for the given duration.
        /// </summary>
        public static void PlayVibration(TimeSpan duration)
        {
            if (vibration)
                Vibration.Vibrate(duration);
        }

        /// <summary>
        /// Start resumes a paused MediaPlayer.
        /// </summary>
        public static void ActivateMusic(MediaPlayer musica)
        {
            musica.Start();
        }

        /// <summary>
        /// Pause keeps the playback position, so a later ActivateMusic continues from where it
        /// stopped.
        /// </summary>
        public static void DeactivateMusic(MediaPlayer musica)
        {
            musica.Pause();
        }

        /// <summary>
        /// Plays at priority 1, with no looping and normal rate. SoundPool.Play returns a non-zero
        /// stream id on success and 0 on failure, so returning 0 when sound is off looks to callers
        /// like a sound that did not play.
        /// </summary>
        public static int PlayMySound(SoundPool soundPool, int mySound, float volLeft, float volRight)
        {
            if (sound)
                return soundPool.Play(mySound, volLeft, volRight, 1, 0, 1.0f);
            return 0;
        }

        /// <summary>
        /// Attaches every sprite and starts the entrance timeline. Higher z values draw on top: the
        /// labels and toggles at 3, both holes at 2, and the start button and titles at 1.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();

            // All fifteen sprites built in the constructor are added here. The toggle fade-ins
            // scheduled in the constructor become visible once their sprites are on screen.
            AddChild(startButton, 1);
            AddChild(hole, 2);
            AddChild(smallHole, 2);
            AddChild(tituloSup, 1);
            AddChild(tituloInf, 1);
            AddChild(highScores, 3);
            AddChild(howToPlay, 3);
            AddChild(musicOn, 3);
            AddChild(musicOff, 3);
            AddChild(soundOn, 3);
            AddChild(soundOff, 3);
            AddChild(vibrationOn, 3);
            AddChild(vibrationOff, 3);
            AddChild(introOn, 3);
            AddChild(introOff, 3);

            // Runs once the start button's 3.5 s wait ends. It starts two sequences on the same
            // sprite: one zooms to the screen-scaled 1.3 size over 1.2 s and then to 1 over 0.5 s,
            // while the other fades in over 1.2 s and out over 0.5 s.
            CCCallFunc CallFunctionStart = new CCCallFunc(() =>
            {
                SequenceAnimationSprite(startButton, 0, true, ZoomTo(1.2f, 1.3f + MainActivity.screenXFactor * 1.3f, 1.3f + MainActivity.screenYFactor * 1.3f, "1.2"), ZoomTo(0.5f, 1, 1, "1.2"));
                SequenceAnimationSprite(startButton, 0, true, OpacityTo(1.2f, 255, "1.2"), OpacityTo(0.5f, 0, "1.2"));
            });

            // Timeline traced from the arguments: tituloSup moves from 0.5 s to 1.0 s, tituloInf
            // from 1.0 s to 1.5 s, the labels and toggles fade in from 2.5 s to 2.6 s, and the
            // start button starts last at 3.5 s.
            SequenceAnimationSprite(startButton, 1, false, WaitAction(3.5f), CallFunctionStart);
            // Move targets are converted to whole numbers with Convert.ToInt32, so the final
            // positions are rounded to the nearest integer.
            SequenceAnimationSprite(tituloSup, 1, false, WaitAction(0.5f), MoveTo(0.5f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 40)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 65)), "5.2"));
            SequenceAnimationSprite(tituloInf, 1, false, WaitAction(1f), MoveTo(0.5f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 61)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 53)), "5.2"));
            // Same 2.5 s wait and 0.1 s fade as the toggles, so the labels and the toggle row
            // appear together.
            SequenceAnimationSprite(howToPlay, 1, false, WaitAction(2.5f), OpacityTo(0.1f, 255, "1.1"));
            SequenceAnimationSprite(highScores, 1, false, WaitAction(2.5f), OpacityTo(0.1f, 255, "1.1"));
        }
    }
}
