/*
 * Runs the space boss stage. The constructor builds the shared CommonScene from the carried-over
 * score, rank, lives and stars, adds the space layer and the cabin, starts the HUD intro and
 * schedules RunGame. While the player's continueGame flag is set, RunGame advances the boss and
 * the player. Once the flag clears, it hands control to PauseFunctions and, after the boss dies,
 * shows the map one time. Touch listeners on the map's back and next buttons lead to the records
 * scene or to PlanetScene.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Media;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Xamarin.Essentials;
using WingsSavior.Common;
using CocosSharp;
using WingsSavior.PantallaRecords;

namespace WingsSavior
{
    internal class SpaceScene : CCScene
    {
        public CommonScene commonScene;
        private SpaceLayer spaceLayer;
        private Common.Layers.Cabin cabin;
        public bool enemyDied = false;
        public bool removeElements = false;
        /// <summary>
        /// Filled by CheckPlayerType from numeroPlayer; it stays empty for any number outside 1–3.
        /// </summary>
        public string tipoPlayer = "";
        public int numeroPlayer;
        public int datoRank;
        public Intent myReward = new Intent(Android.App.Application.Context, typeof(RewardService));
        /// <summary>
        /// Guards ShowMap so it runs on just one frame after the boss dies.
        /// </summary>
        public bool onceCheckScreen = false;

        public SpaceScene(CCGameView gameview, int datoScore, int datoRank, int datoEfficiency, ref int datoVidas,
            ref int numeroPlayer, int datoTouches, int starsCount) : base(gameview)
        {
            this.datoRank = datoRank;
            this.numeroPlayer = numeroPlayer;
            // Must run before CommonScene and Cabin are built, since both receive tipoPlayer.
            CheckPlayerType(ref tipoPlayer);

            commonScene = new CommonScene(this, 6, 5,
                tipoPlayer, numeroPlayer.ToString(), "boss_space",
                datoScore, datoRank, datoEfficiency, datoVidas, datoTouches, starsCount);

            spaceLayer = new SpaceLayer(commonScene.playerInfo);

            cabin = new Common.Layers.Cabin(tipoPlayer, commonScene.player, commonScene.playerInfo, commonScene.effects, 
                commonScene.levelBar, commonScene.bullets, starsCount, spaceLayer, commonScene.hudTexts);
            // The space layer sits at z-order 0, beneath the cabin at 2.
            AddLayer(spaceLayer, 0);
            AddLayer(cabin, 2);

            commonScene.player.playerCommon.AddInitialRankStars(spaceLayer, 
                commonScene.player.PositionX, commonScene.player.PositionY, starsCount);
            // Until the HUD start animation ends and this callback sets continueGame, RunGame
            // takes its paused branch.
            CCCallFunc callFunc7 = new CCCallFunc(() => { commonScene.player.continueGame = true; });
            commonScene.AnimationHudStart(callFunc7);

            AddListeners();
            // RunGame is called with the frame time on every scheduler tick.
            Schedule(RunGame);
        }

        private void RunGame(float frameTimeInSeconds)
        {
            // Accelerometer input is read every frame, whether paused or not.
            commonScene.CheckAccelerometer(cabin);
            if (commonScene.player.continueGame)
            {
                BossActivity(spaceLayer, frameTimeInSeconds);
                commonScene.player.Activity(frameTimeInSeconds, commonScene.bullets, commonScene.playerInfo);
            }
            else if (!commonScene.player.continueGame)
            {
                // PauseFunctions receives the game-over and bullet-clearing callbacks; CommonScene
                // decides when to invoke them.
                commonScene.PauseFunctions(() => { GoToGameOver(); }, () => { RemoveElementsInScenery(); });
                // bossDied comes from the boss bar. With onceCheckScreen, the map is shown on the
                // first paused frame after the boss dies and never again.
                if (!onceCheckScreen && commonScene.bossInfo.bossBar.bossDied)
                {
                    onceCheckScreen = true;
                    commonScene.ShowMap(() => { RemoveElementsInScenery(); }, 1,
                        spaceLayer.background, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 82)));
                }
            }
        }

        private void GoToRecords()
        {
            CCCallFunc callFunc7 = new CCCallFunc(() =>
            {
                // The final score, rank, efficiency and remaining lives go to the records scene.
                Director.PushScene(new RecordScene(GameView, commonScene.hudTexts.score, commonScene.playerInfo.rank,
                                    commonScene.hudTexts.efficiency, commonScene.playerInfo.lives));

            });
            Common.Animations.SequenceAnimationLayer(commonScene.gameOver, 1, false,
                Common.Animations.WaitAction(2), callFunc7);
        }

        private void CheckPlayerType(ref string tipoPlayer)
        {
            // Maps 1 to blue, 2 to yellow and 3 to red; reassigning numeroPlayer leaves its value
            // unchanged.
            if (numeroPlayer == 1){tipoPlayer = "blue_player"; numeroPlayer = 1; }
            else if (numeroPlayer == 2){tipoPlayer = "yellow_player";numeroPlayer = 2;}
            else if (numeroPlayer == 3){tipoPlayer = "red_player"; numeroPlayer = 3;}
        }

        private void BossActivity(CCLayer layer, float frameTimeInSeconds)
        {
            spaceLayer.boss.BossActivity(layer, frameTimeInSeconds, commonScene.effects, 
                commonScene.playerInfo, commonScene.hudTexts, commonScene.player, commonScene.bossInfo, 
                commonScene.bullets, commonScene.bulletsEnemy, commonScene.levelBar, 
                commonScene.endLetters, commonScene.startLetters, ref commonScene.nextStage,
                "boss_space", cabin);

            commonScene.IniciaBoss(commonScene, cabin, spaceLayer.background, ref frameTimeInSeconds);

            //Hide all enemy bullets
            if (commonScene.bossInfo.bossBar.bossDied)
            {
                for (int index = commonScene.bulletsEnemy.balas.Count - 1; index > -1; index--)
                    commonScene.bulletsEnemy.balas[index].Opacity = 0;
            }
        }

        private void AddListeners()
        {
            var touchListener = new CCEventListenerTouchOneByOne();
            // The listener does not swallow touches, so other listeners still receive them.
            touchListener.IsSwallowTouches = false;
            touchListener.OnTouchBegan = (touch, touchEvent) =>
            {
                var locationOnScreen = touch.LocationOnScreen;
                var node = (CCSprite)touchEvent.CurrentTarget;
                var clickLocation = node.Layer.ScreenToWorldspace(locationOnScreen);
                var clickWithinNodeBounds = node.BoundingBoxTransformedToWorld.ContainsPoint(clickLocation);
                // The back button reacts only at opacity exactly 255; a partly faded button
                // ignores taps.
                if (clickWithinNodeBounds && commonScene.map.backButton.Opacity == 255)
                {
                    Menu.TextMenuLayer.PlayMySound(commonScene.mySoundPool, commonScene.buttonSound, 0.3f, 0.3f);
                    CCCallFunc callFunc2 = new CCCallFunc(() =>
                    {
                        // The ad call is posted to the Android UI thread, while the scene change
                        // and the music pause run in the action callback itself.
                        MainActivity.mActivity.RunOnUiThread(() => { MainActivity.ShowAd(); });
                        GoToRecords();
                        Constants.suenaBackgroundMap.Pause();
                    });

                    // The button shrinks to 0.8 and grows back to 1 before callFunc2 runs, about
                    // 0.7 s in total.
                    Common.Animations.SequenceAnimationSprite(commonScene.map.backButton, 1, false,
                        Common.Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(0.8f,"width"), MainActivity.ConvertScreenSize(0.8f, "height"),"5.2"),
                        Common.Animations.WaitAction(0.1f),
                        Common.Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(1f, "width"), MainActivity.ConvertScreenSize(1f, "height"), "5.2"),
                        Common.Animations.WaitAction(0.2f),
                        callFunc2);
                    return true;
                }
                return false;
            };
            commonScene.map.backButton.AddEventListener(touchListener);

            var touchListener2 = new CCEventListenerTouchOneByOne();
            touchListener2.IsSwallowTouches = false;
            touchListener2.OnTouchBegan = (touch, touchEvent) =>
            {
                var locationOnScreen = touch.LocationOnScreen;
                var node = (CCSprite)touchEvent.CurrentTarget;
                var clickLocation = node.Layer.ScreenToWorldspace(locationOnScreen);
                var clickWithinNodeBounds = node.BoundingBoxTransformedToWorld.ContainsPoint(clickLocation);
                // The listener is attached to nextButton, but it waits for the game to be finished
                // and for passedWord, not the button itself, to be fully opaque.
                if (clickWithinNodeBounds && commonScene.gameIsFinished && commonScene.map.passedWord.Opacity == 255)
                {
                    Menu.TextMenuLayer.PlayMySound(commonScene.mySoundPool, commonScene.buttonSound, 0.3f, 0.3f);
                    CCCallFunc callFunc1 = new CCCallFunc(() => { GoToNextStage();
                        Constants.suenaBackgroundMap.Pause();
                    });
                    // The button grows to 1.1 and then to 1.3 over about 0.7 s before the stage
                    // change starts.
                    Common.Animations.SequenceAnimationSprite(commonScene.map.nextButton, 1, false,
                        Common.Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(1.1f, "width"), MainActivity.ConvertScreenSize(1.1f, "height"), "5.2"),
                        Common.Animations.WaitAction(0.1f),
                        Common.Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(1.3f, "width"), MainActivity.ConvertScreenSize(1.3f, "height"), "5.2"),
                        Common.Animations.WaitAction(0.2f),
                        callFunc1);
                    return true;
                }
                return false;
            };
            commonScene.map.nextButton.AddEventListener(touchListener2);
        }

        private void GoToNextStage()
        {
            CCCallFunc callFunc1 = new CCCallFunc(() =>
            {
                // Lives and the player number are passed by ref into PlanetScene, along with the
                // touch count and the number of rank stars.
                Director.PushScene(new PlanetScene(GameView, commonScene.hudTexts.score, commonScene.playerInfo.rank,
                    commonScene.hudTexts.efficiency, ref commonScene.playerInfo.lives, ref numeroPlayer,
                    commonScene.playerInfo.listaTouches.Count, commonScene.player.playerCommon.rankStars.Count));
            });
            // NextStageAnimation animates the background and is handed callFunc1, which pushes the
            // next scene.
            commonScene.NextStageAnimation(spaceLayer.background, callFunc1);
        }

        private void GoToGameOver()
        {
            CCCallFunc callFunc7 = new CCCallFunc(() =>
            {
                Director.PushScene(new RecordScene(GameView, commonScene.hudTexts.score, commonScene.playerInfo.rank,
                    commonScene.hudTexts.efficiency, commonScene.playerInfo.lives));

            });
            commonScene.gameOver.ShowGameOver(spaceLayer.background, commonScene.player,  commonScene.levelBar,
                commonScene.bossInfo, commonScene.hudTexts, commonScene.playerInfo, commonScene.startLetters,
                commonScene.effects, cabin, callFunc7);

            var prefs = Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
            // The game-over overlay is shown every time. The extra jump to records after 2 s is
            // queued only when a non-empty Name is stored in the UserInfo preferences.
            if(prefs.GetString("Name", "") != "")
            {
                Common.Animations.SequenceAnimationLayer(commonScene.gameOver, 1, false,
                    Common.Animations.WaitAction(2), callFunc7);
            }
        }

        //CLEAR BULLETS IN THE SCENARIO, IT LOOKS BETTER AT THE END THAN WITH OPACITY 0
        private void RemoveElementsInScenery()
        {
            if (!removeElements)
            {
                // removeElements makes this a one-time sweep, even if both PauseFunctions and
                // ShowMap call it.
                removeElements = true;
                // Walking backwards lets each bullet be removed from its parent and from the list
                // without skipping the next one.
                for (int index = commonScene.bulletsEnemy.balas.Count - 1; index > -1; index--)
                {
                    CCSprite node = commonScene.bulletsEnemy.balas[index];
                    node.RemoveFromParent(true);
                    commonScene.bulletsEnemy.balas.Remove(node);
                }
            }
        }
    }
}
