/*
 * Builds the main menu from an image layer and a text layer, plus the menu background music and a
 * sound pool with start and button effects. Three one-by-one touch listeners sit on the
 * how-to-play, high-scores and start sprites, and they share one canTouch flag, so the first tap
 * they accept locks out the others. A tap goes on only when the network check reports Internet
 * access; otherwise the connection message appears. Each accepted path hides the settings sprites,
 * zooms the hole sprite, fades in the small hole and then pushes the next scene.
 */
namespace WingsSavior
{
    using Android;
    using Android.App;
    using Android.Content;
    using Android.Media;
    using Android.Runtime;
    using CocosSharp;
    using System.IO;
    using WingsSavior.Common;
    using WingsSavior.Intro;
    using WingsSavior.Menu;
    using WingsSavior.PantallaHow;
    using WingsSavior.PantallaRecords;
    using WingsSavior.PantallaSeleccion;

    internal class MenuScene : CCScene
    {
        public ImageMenuLayer imageLayer;
        public TextMenuLayer textLayer;
        /// <summary>
        /// The pool is built with room for 30 streams, and both effect IDs below come from it.
        /// </summary>
        public SoundPool mySoundPoolMenu;
        public CCSprite message;
        /// <summary>
        /// These are sound IDs returned by SoundPool.Load, later handed to
        /// TextMenuLayer.PlayMySound together with the pool.
        /// </summary>
        public int startSound;
        public int buttonSound;
        /// <summary>
        /// All three touch listeners share this flag. Each sets it to false when it accepts a tap,
        /// and nothing in this class sets it back, so later taps on any button fall through to
        /// return false.
        /// </summary>
        public bool canTouch = true;

        public MenuScene(CCGameView gameview) : base(gameview)
        {
            // Stored in static state on MainActivity, so other code sees the menu value as soon as
            // this scene is built.
            MainActivity.myMusicString = "menu";

            // The UserInfo preferences file supplies the Music setting here and the Intro setting
            // in the start listener.
            ISharedPreferences sharedPref = Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
            this.imageLayer = new ImageMenuLayer();
            this.textLayer = new TextMenuLayer();
            AddLayer(this.imageLayer);
            AddLayer(this.textLayer);
            // A new MediaPlayer is created on each construction and kept in the static Constants
            // field, which the listeners and StartMenuSong use. The volume is set to a quarter on
            // both channels.
            Constants.suenaBackgroundMenu = MediaPlayer.Create(Android.App.Application.Context, Resource.Raw.pantallaprincipal);
            Constants.suenaBackgroundMenu.SetVolume(0.25f, 0.25f);
            this.mySoundPoolMenu = new SoundPool.Builder().SetMaxStreams(30).Build();
            // Load returns a sound ID straight away; the button listeners play by ID rather than
            // by resource.
            this.startSound = this.mySoundPoolMenu.Load(Android.App.Application.Context, Resource.Raw.start, 2);
            this.buttonSound = this.mySoundPoolMenu.Load(Android.App.Application.Context, Resource.Raw.buttonSound, 2);

            // Music defaults to 1 when the key is missing, so music is on until the player turns
            // it off.
            int music = sharedPref.GetInt("Music", 1);

            // The song starts only on arrival from EmpresaScene with music enabled. Every accepted
            // tap below clears this flag, so a MenuScene built after such a tap does not start the
            // song here.
            if (MainActivity.comingFromEmpresa == true)
            {
                if (music == 1)
                {
                    StartMenuSong();
                }
            }

            // Added before the listeners are wired, because any tap that fails the network check
            // sets this sprite's opacity.
            AddMessageConnection();

            var touchListener = new CCEventListenerTouchOneByOne();
            // Not swallowing lets other listeners still receive the same touch.
            touchListener.IsSwallowTouches = false;
            touchListener.OnTouchBegan = (touch, touchEvent) =>
            {
                // CurrentTarget is the sprite this listener was attached to (howToPlay), so the
                // cast holds.
                var target = (CCSprite)touchEvent.CurrentTarget;
                CCPoint locationInNode = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);

                CCSize s = target.ContentSize;
                // The touch is converted from screen space to the sprite layer's world space and
                // tested against the sprite's world bounding box. canTouch must also still be
                // true, so taps after an accepted one are ignored.
                if (target.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode) && this.canTouch == true)
                {
                    // Only full Internet access counts; every other NetworkAccess value shows the
                    // connection message instead.
                    bool response = MainActivity.CheckNetworkState() == Xamarin.Essentials.NetworkAccess.Internet;

                    if (response == true)
                    {
                        // Hides a message that an earlier failed tap left visible.
                        message.Opacity = 0;

                        TextMenuLayer.PlayMySound(this.mySoundPoolMenu, this.buttonSound, 0.3f, 0.3f);

                        CCCallFunc HowToPlay = new CCCallFunc(() =>
                        {
                            GoToHowToPlay();
                        });

                        // The button zooms to 0.5/0.4 of the converted screen size, waits 0.1,
                        // then zooms to 0.7/0.6 before GoToHowToPlay runs, so the scene change
                        // begins only after this sequence ends.
                        Animations.SequenceAnimationSprite(textLayer.howToPlay, 1, false,
                                                    Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(0.5f, "width"), MainActivity.ConvertScreenSize(0.4f, "height"), "5.2"),
                                                    Animations.WaitAction(0.1f),
                                                    Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(0.7f, "width"), MainActivity.ConvertScreenSize(0.6f, "height"), "5.2"),
                                                    HowToPlay
                                                    );
                        // Locked at once, while the zoom is still running, so a second tap during
                        // the animation cannot start another transition.
                        this.canTouch = false;

                        // The music is paused, not stopped; the player object stays in
                        // Constants.suenaBackgroundMenu.
                        Constants.suenaBackgroundMenu.Pause();
                        MainActivity.comingFromEmpresa = false;
                        // Returning true tells the dispatcher this listener accepted the touch.
                        return true;
                    }
                    else
                    {
                        message.Opacity = 255;
                    }

                }
                // Misses, taps while locked and taps without a connection all end here.
                return false;
            };
            textLayer.howToPlay.AddEventListener(touchListener, textLayer.howToPlay);

            var touchListener2 = new CCEventListenerTouchOneByOne();
            touchListener2.IsSwallowTouches = false;
            touchListener2.OnTouchBegan = (touch, touchEvent) =>
            {
                // Same hit test as the how-to-play listener, here against the highScores sprite.
                var target = (CCSprite)touchEvent.CurrentTarget;
                CCPoint locationInNode = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);

                CCSize s = target.ContentSize;
                if (target.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode) && this.canTouch == true)
                {
                    bool response = MainActivity.CheckNetworkState() == Xamarin.Essentials.NetworkAccess.Internet;

                    if (response == true)
                    {
                        message.Opacity = 0;

                        TextMenuLayer.PlayMySound(this.mySoundPoolMenu, this.buttonSound, 0.3f, 0.3f);

                        CCCallFunc HighScores = new CCCallFunc(() =>
                        {
                            GoToScores();
                        });

                        // This button zooms to 0.6/0.6, then to 0.8/0.8, before GoToScores runs.
                        Animations.SequenceAnimationSprite(textLayer.highScores, 1, false,
                                                    Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(0.6f, "width"), MainActivity.ConvertScreenSize(0.6f, "height"), "5.2"),
                                                    Animations.WaitAction(0.1f),
                                                    Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(0.8f, "width"), MainActivity.ConvertScreenSize(0.8f, "height"), "5.2"),
                                                    HighScores);
                        this.canTouch = false;

                        Constants.suenaBackgroundMenu.Pause();
                        MainActivity.comingFromEmpresa = false;
                        return true;
                    }
                    else
                    {
                        message.Opacity = 255;
                    }
                }
                return false;
            };
            textLayer.highScores.AddEventListener(touchListener2, textLayer.highScores);

            var touchListener3 = new CCEventListenerTouchOneByOne();
            touchListener3.IsSwallowTouches = false;
            touchListener3.OnTouchBegan = (touch, touchEvent) =>
            {
                var target = (CCSprite)touchEvent.CurrentTarget;
                CCPoint locationInNode = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);

                CCSize s = target.ContentSize;
                if (target.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode) && this.canTouch == true)
                {
                    bool response = MainActivity.CheckNetworkState() == Xamarin.Essentials.NetworkAccess.Internet;

                    if (response == true)
                    {
                        message.Opacity = 0;
                        // Unlike the other two buttons, start locks input, pauses the music and
                        // clears the flag before it plays its sound, and it changes scene without
                        // a button zoom.
                        this.canTouch = false;

                        Constants.suenaBackgroundMenu.Pause();
                        MainActivity.comingFromEmpresa = false;

                        // The start listener plays startSound, while the other two play
                        // buttonSound.
                        TextMenuLayer.PlayMySound(this.mySoundPoolMenu, this.startSound, 0.3f, 0.3f);

                        // Intro defaults to 1, so a player without the saved key sees the intro
                        // first. Any other stored value goes straight to the selection screen.
                        int tutorialState = Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private).GetInt("Intro", 1);

                        if (tutorialState == 1)
                        {
                            GoToIntro();
                        }
                        else
                        {
                            GoToSelectScreen();
                        }
                        return true;
                    }
                    else
                    {
                        message.Opacity = 255;
                    }
                }
                return false;
            };
            textLayer.startButton.AddEventListener(touchListener3, textLayer.startButton);
        }

        /// <summary>
        /// Builds the hidden no-connection sprite centred on the screen, at 50 percent of
        /// screenRight and screenTop. MainActivity.language picks the image file, and the scale on
        /// both axes comes from the converted 2f width.
        /// </summary>
        public void AddMessageConnection()
        {
            float scaleIt = MainActivity.ConvertScreenSize(2f, "width");

            this.message = new CCSprite("Hud/check_connection" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 50),
                AnchorPoint = Constants.mMiddle,
                ScaleX = scaleIt,
                ScaleY = scaleIt,
                Opacity = 0
            };
            // Z-order 15 on the text layer draws it above lower-ordered children there.
            this.textLayer.AddChild(this.message, 15);
        }

        /// <summary>
        /// Hides the menu and setting sprites, then zooms the hole sprite and pushes IntroScene
        /// after a 0.1 wait.
        /// </summary>
        public void GoToIntro()
        {
            // startButton is not in this list and keeps its opacity during the transition.
            this.textLayer.highScores.Opacity = 0;
            this.textLayer.howToPlay.Opacity = 0;
            this.textLayer.musicOn.Opacity = 0;
            this.textLayer.musicOff.Opacity = 0;
            this.textLayer.soundOn.Opacity = 0;
            this.textLayer.soundOff.Opacity = 0;
            this.textLayer.vibrationOn.Opacity = 0;
            this.textLayer.vibrationOff.Opacity = 0;

            this.textLayer.introOn.Opacity = 0;
            this.textLayer.introOff.Opacity = 0;

            CCCallFunc GoToScene = new CCCallFunc(() =>
            {
                Director.PushScene(new IntroScene(GameView));
            });

            // The zoom target grows with the screen factors. With both factors at 1, it is 1.2 + 1
            // × 1.2 = 2.4 on each axis.
            Animations.SequenceAnimationSprite(textLayer.hole, 1, false,
                                                            Animations.ZoomTo(1f, 1.2f + MainActivity.screenXFactor * 1.2f, 1.2f + MainActivity.screenYFactor * 1.2f, "1.2"),
                                                            Animations.WaitAction(0.1f),
                                                            GoToScene
                                                           );

            // Runs alongside the hole sequence, not after it: the small hole waits 0.8 and then
            // goes fully opaque.
            Animations.SequenceAnimationSprite(textLayer.smallHole, 1, false,
                                                             Animations.WaitAction(0.8f),
                                                             Animations.OpacityTo(0.05f, 255, "1.1")
                                                                );
        }

        /// <summary>
        /// The same hide-and-zoom transition as GoToIntro, ending with a push of HowScene.
        /// </summary>
        public void GoToHowToPlay()
        {
            this.textLayer.highScores.Opacity = 0;
            this.textLayer.howToPlay.Opacity = 0;
            this.textLayer.musicOn.Opacity = 0;
            this.textLayer.musicOff.Opacity = 0;
            this.textLayer.soundOn.Opacity = 0;
            this.textLayer.soundOff.Opacity = 0;
            this.textLayer.vibrationOn.Opacity = 0;
            this.textLayer.vibrationOff.Opacity = 0;

            this.textLayer.introOn.Opacity = 0;
            this.textLayer.introOff.Opacity = 0;

            CCCallFunc GoToScene = new CCCallFunc(() =>
            {
                Director.PushScene(new HowScene(GameView));
            });

            Animations.SequenceAnimationSprite(textLayer.hole, 1, false,
                                                            Animations.ZoomTo(1f, 1.2f + MainActivity.screenXFactor * 1.2f, 1.2f + MainActivity.screenYFactor * 1.2f, "1.2"),
                                                            Animations.WaitAction(0.1f),
                                                            GoToScene
                                                           );

            Animations.SequenceAnimationSprite(textLayer.smallHole, 1, false,
                                                             Animations.WaitAction(0.8f),
                                                             Animations.OpacityTo(0.05f, 255, "1.1")
                                                                );
        }

        /// <summary>
        /// The same transition again, ending with a push of SelectScene, reached from start when
        /// the Intro setting is not 1.
        /// </summary>
        public void GoToSelectScreen()
        {
            this.textLayer.highScores.Opacity = 0;
            this.textLayer.howToPlay.Opacity = 0;
            this.textLayer.musicOn.Opacity = 0;
            this.textLayer.musicOff.Opacity = 0;
            this.textLayer.soundOn.Opacity = 0;
            this.textLayer.soundOff.Opacity = 0;
            this.textLayer.vibrationOn.Opacity = 0;
            this.textLayer.vibrationOff.Opacity = 0;

            this.textLayer.introOn.Opacity = 0;
            this.textLayer.introOff.Opacity = 0;

            CCCallFunc GoToScene = new CCCallFunc(() =>
            {
                Director.PushScene(new SelectScene(GameView));
            });

            Animations.SequenceAnimationSprite(textLayer.hole, 1, false,
                                                            Animations.ZoomTo(1f, 1.2f + MainActivity.screenXFactor * 1.2f, 1.2f + MainActivity.screenYFactor * 1.2f, "1.2"),
                                                            Animations.WaitAction(0.1f),
                                                            GoToScene
                                                           );

            Animations.SequenceAnimationSprite(textLayer.smallHole, 1, false,
                                                             Animations.WaitAction(0.8f),
                                                             Animations.OpacityTo(0.05f, 255, "1.1")
                                                                );
        }

        /// <summary>
        /// The same transition, but the final callback starts the records music before pushing
        /// RecordScene.
        /// </summary>
        public void GoToScores()
        {
            this.textLayer.highScores.Opacity = 0;
            this.textLayer.howToPlay.Opacity = 0;
            this.textLayer.musicOn.Opacity = 0;
            this.textLayer.musicOff.Opacity = 0;
            this.textLayer.soundOn.Opacity = 0;
            this.textLayer.soundOff.Opacity = 0;
            this.textLayer.vibrationOn.Opacity = 0;
            this.textLayer.vibrationOff.Opacity = 0;

            this.textLayer.introOn.Opacity = 0;
            this.textLayer.introOff.Opacity = 0;

            CCCallFunc GoToScene = new CCCallFunc(() =>
            {
                // The records track is created inside the callback, so it starts only when the
                // hole zoom finishes. It plays at 0.65 volume, looping, while the menu player
                // stays paused.
                Constants.suenaBackgroundRecords = MediaPlayer.Create(Android.App.Application.Context, Resource.Raw.records);
                Constants.suenaBackgroundRecords.SetVolume(0.65f, 0.65f);
                Constants.suenaBackgroundRecords.Looping = true;
                Constants.suenaBackgroundRecords.Start();
                Director.PushScene(new RecordScene(GameView, 0, 99, 100, 0));
            });

            Animations.SequenceAnimationSprite(textLayer.hole, 1, false,
                                                            Animations.ZoomTo(1f, 1.2f + MainActivity.screenXFactor * 1.2f, 1.2f + MainActivity.screenYFactor * 1.2f, "1.2"),
                                                            Animations.WaitAction(0.1f),
                                                            GoToScene
                                                           );

            Animations.SequenceAnimationSprite(textLayer.smallHole, 1, false,
                                                             Animations.WaitAction(0.8f),
                                                             Animations.OpacityTo(0.05f, 255, "1.1")
                                                                );
        }

        /// <summary>
        /// Static, so it runs without a scene instance. It needs Constants.suenaBackgroundMenu to
        /// exist already, which the constructor sets up before calling it.
        /// </summary>
        public static void StartMenuSong()
        {
            Constants.suenaBackgroundMenu.Start();
        }
    }
}
