/*
 * Runs the how-to-play screen by stacking its image and text layers, starting looping background
 * music, loading a button sound and wiring the exit button. Touching exit plays a click and pauses
 * the music at once. After a short zoom it pushes the menu scene, releases the sound pool and
 * restarts menu music if the stored preference allows. GoToMenuScreen reaches the menu another
 * way, through a shrinking hole animation.
 */
using CocosSharp;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using WingsSavior.Common;
using WingsSavior.Menu;

namespace WingsSavior.PantallaHow
{
    class HowScene : CCScene
    {
        public SoundPool mySoundPoolMenu;
        public int buttonSound;

        public ImageHowLayer imageLayer;
        public TextHowLayer textLayer;

        public HowScene(CCGameView gameview) : base(gameview)
        {
            MainActivity.myMusicString = "howto";

            // Read later inside the exit handler, which captures it.
            var pref = Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);

            imageLayer = new ImageHowLayer();
            textLayer = new TextHowLayer();

            AddLayer(imageLayer, 0);
            AddLayer(textLayer, 0);

            // Música
            Constants.suenaBackgroundHowToPlay = MediaPlayer.Create(Application.Context, Resource.Raw.Menu);
            // The player lives in a static Constants field, so it outlives this method. Here it
            // loops at a quarter of full volume.
            Constants.suenaBackgroundHowToPlay.SetVolume(0.25f, 0.25f);
            Constants.suenaBackgroundHowToPlay.Looping = true;
            Constants.suenaBackgroundHowToPlay.Start();

            // Sound Effects

            mySoundPoolMenu = new SoundPool.Builder().SetMaxStreams(30).Build();
            // The returned sound ID is what PlayMySound needs to play the click.
            buttonSound = mySoundPoolMenu.Load(Application.Context, Resource.Raw.Button, 2);

            // Botones

            var buttonExitListener = new CCEventListenerTouchOneByOne();
            // Not swallowing lets other listeners still receive the same touch.
            buttonExitListener.IsSwallowTouches = false;

            buttonExitListener.OnTouchBegan = (touch, touchEvent) =>
            {
                var button = touchEvent.CurrentTarget as CCSprite;
                var locationInNode = button.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                var rect = button.BoundingBoxTransformedToWorld;

                // The touch, converted through the button's layer into world space, is tested
                // against the button's world bounding box.
                if (rect.ContainsPoint(locationInNode))
                {

                    TextMenuLayer.PlayMySound(mySoundPoolMenu, buttonSound, 0.3f, 0.3f);

                    // Runs only after the zoom sequence: scale to 0.5 over 0.2 s, wait 0.1 s, then
                    // back to 0.7 over 0.2 s, about 0.5 s after the tap. GetInt defaults to 1, so
                    // music restarts when no preference was ever saved.
                    var animationEnd = new CCCallFunc(() =>
                    {
                        this.Director.PushScene(new MenuScene(gameview));
                        mySoundPoolMenu.Release();
                        if (pref.GetInt("Music", 1) == 1)
                            MenuScene.StartMenuSong();
                    });

                    Animations.SequenceAnimationSprite(textLayer.buttonExit, 1, false,
                        Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(0.5f, "width"), MainActivity.ConvertScreenSize(0.5f, "height"), "5.2"), Animations.WaitAction(0.1f),
                        Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(0.7f, "width"), MainActivity.ConvertScreenSize(0.7f, "height"), "5.2"), animationEnd);

                    // Pauses immediately, before the zoom has finished.
                    Constants.suenaBackgroundHowToPlay.Pause();

                    // True claims the touch for this listener; touches outside the button return
                    // false.
                    return true;
                }

                return false;
            };

            textLayer.buttonExit.AddEventListener(buttonExitListener);
        }

        public void GoToMenuScreen()
        {
            textLayer.buttonExit.Opacity = 0;

            var animationEnd2 = new CCCallFunc(() =>
            {
                this.Director.PushScene(new MenuScene(this.GameView));
            });

            // The hole shrinks over 1 s to a 1.1 factor, with both axes converted using "width".
            // Then, after a 0.1 s wait, the menu is pushed. Meanwhile smallHole waits 0.8 s and
            // fades in over 0.05 s, near the end of the shrink.
            Animations.SequenceAnimationSprite(textLayer.hole, 1, false,
            Animations.ZoomTo(1, MainActivity.ConvertScreenSize(1.1f, "width"), MainActivity.ConvertScreenSize(1.1f, "width"), "1.2"), Animations.WaitAction(0.1f),
            animationEnd2);
            Animations.SequenceAnimationSprite(textLayer.smallHole, 1, false, Animations.WaitAction(0.8f), Animations.OpacityTo(0.05f, 255, "1.1"));
        }
    }
}
