/*
 * Turns the gameplay screen into a game-over screen. The constructor loads the game-over sound
 * into its own SoundPool and builds a localized title sprite flattened to zero height;
 * AddedToScene attaches that title, so it can show only once this layer is in a scene.
 * ShowGameOver receives the live HUD parts and does the rest: it plays the sound, schedules an ad
 * and the caller's toRecords callback, hides or removes HUD pieces, moves the HUD and player out
 * of view, dims the background and grows the title.
 */
namespace WingsSavior.Common.Layers
{
    using WingsSavior.Common.Layers.Player;
    using CocosSharp;
    using WingsSavior.Menu;
    using Android.Media;
    using Android.App;

    public class GameOver : Animations
    {
        /// <summary>
        /// Set by ShowGameOver to the caller's callback, which is also scheduled there to run after
        /// a 3 s wait on this layer.
        /// </summary>
        CCCallFunc toRecords;
        public SoundPool mySoundPool;
        public int gameOverSound;
        CCSprite gameOverText;
        public CCSprite gameover;
        public bool canTouch = false;
        public bool canRegister = true;
        HudPlayerInfo playerInfo;
        HudTexts hudTexts;
        public bool recordSuperado;

        public GameOver()
        {
            mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();
            gameOverSound = mySoundPool.Load(Application.Context, Resource.Raw.gameOverSound, 2);
            // ScaleY starts at 0 so the title stays invisible until ShowGameOver zooms ScaleY up
            // to the converted 1.6 value over 1 s; ScaleX already has its final value.
            gameOverText = new CCSprite("Hud/gameover" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 49f),
                AnchorPoint = Constants.mBottom,
                ScaleX = MainActivity.ConvertScreenSize(1.5f, "width"),
                ScaleY = 0f,
                Opacity = 255
            };
        }

        protected override void AddedToScene()
        {
            base.AddedToScene();
            AddChild(gameOverText, 1);
        }

        public void ShowGameOver(CCSprite background, Player.Player player, HudLevelBar levelBar, HudBossInfo bossInfo, HudTexts hudTexts,
                                                        HudPlayerInfo playerInfo, StageStart startLetters, HudEffects effects, Cabin cabin, CCCallFunc toRecords)
        {
            TextMenuLayer.PlayMySound(mySoundPool, gameOverSound, 0.5f, 0.5f);
            this.toRecords = toRecords;
            this.hudTexts = hudTexts;
            this.playerInfo = playerInfo;

            // Wrapped in a CCCallFunc so it can end an action sequence; RunOnUiThread hands ShowAd
            // to Android's UI thread, since actions fire from the game loop.
            var showAd = new CCCallFunc(delegate () {
                MainActivity.mActivity.RunOnUiThread(delegate ()
                {
                    MainActivity.ShowAd();
                });

            });

            // The two waits run on different nodes, in parallel, so the ad appears 2.5 s after
            // this call and toRecords runs at 3.0 s.
            Animations.SequenceAnimationSprite(background, 1, false, Animations.WaitAction(2.5f), showAd);
            Animations.SequenceAnimationLayer(this, 1, false, Animations.WaitAction(3.0f), toRecords);

            if(levelBar.barraLevel!=null)
            {
                levelBar.barraLevel.RemoveFromParent();
            }

            effects.blackBackground.Opacity = 0;
            effects.marcoPlayerSpecial.Opacity = 0;
            effects.nameSpecial.Opacity = 0;
            playerInfo.EmptyBullets();
            hudTexts.stageText.RemoveFromParent();
            playerInfo.fondoFace.RemoveFromParent();
            effects.specialTextRight.RemoveFromParent();
            playerInfo.UpdateInfoNumbers(playerInfo, hudTexts.listaNumbersScore, Constants.colLeft1 + 360, Constants.linTop1 - 50, 0, false, 0, -19, CCPoint.AnchorMiddleLeft, false, "score");
            playerInfo.UpdateInfoNumbers(playerInfo, playerInfo.listaNumbersRank, Constants.colLeft1 + 360, Constants.linTop1 - 50, 0, false, 0, -19, CCPoint.AnchorMiddleLeft, false, "rank");
            playerInfo.UpdateInfoNumbers(playerInfo, playerInfo.listaNumbersLives, Constants.colLeft1 + 360, Constants.linTop1 - 50, 0, false, 0, -19, CCPoint.AnchorMiddleLeft, false, "lives");

            // Moves the HUD layers and the player to coordinates outside 0–100 percent of
            // screenRight; with screenRight 1000 the level bar goes to x = -280 and the boss info
            // to x = 1390.
            levelBar.PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 28f);
            playerInfo.PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 69f);
            hudTexts.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 111f);
            player.PositionX = 0;
            player.PositionY = -MainActivity.GiveMePercentage(MainActivity.screenRight, 21f);
            bossInfo.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 139f);

            Animations.SequenceAnimationSprite(background, 1, false, Animations.TintTo(0.3f, 90, 90, 90, "1.1"));
            Animations.SequenceAnimationSprite(gameOverText, 1, false, Animations.ZoomTo(1f, MainActivity.ConvertScreenSize(1.5f, "width"), MainActivity.ConvertScreenSize(1.6f, "height"), "4.2"));

            // Music is paused on every stage except "6", but startLetters' pool is released in all
            // cases and can play nothing afterwards.
            if(startLetters.stageNumber != "6")
            {
                Constants.suenaBackground.Pause();
            }
            startLetters.mySoundPool.Release();
        }

    }
}
