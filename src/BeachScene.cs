/*
 * Runs the beach stage of the game. The constructor resets the global coin, score and efficiency
 * counters and starts the reward service if no reward is loaded yet. It then maps the player
 * number to a sprite name, builds the shared CommonScene, the BeachLayer and the Cabin from it,
 * and schedules RunGame every frame. RunGame updates regular enemies until the background scrolls
 * past a threshold, then switches to the boss. Touch listeners on the reward and map buttons lead
 * to the map, the reward service or the ForestScene. RemoveElementsInScenery is guarded by a flag
 * so the scenery is cleared at most once.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.PantallaRecords;
using WingsSavior.Menu;
using Android.Content;
using Android.App;
namespace WingsSavior
{
    class BeachScene : CCScene
    {
        /// <summary>
        /// Holds the player, HUD, bullets, map, reward and game-over objects that every method here
        /// reaches through.
        /// </summary>
        public CommonScene commonScene;
        private BeachLayer beachLayer;
        private Cabin cabin;
        public bool enemyDied;
        /// <summary>
        /// Set by the first RemoveElementsInScenery call; later calls do nothing.
        /// </summary>
        public bool removeElements;
        /// <summary>
        /// Started either by AdsManagement, when no reward is loaded, or by GoToReward.
        /// </summary>
        public Intent myReward = new Intent(Application.Context, typeof(RewardService));
        /// <summary>
        /// Stays empty if numeroPlayer is not 1, 2 or 3.
        /// </summary>
        public string tipoPlayer = "";
        public int numeroPlayer;
        /// <summary>
        /// numeroPlayer is copied into the field, so later changes to the field do not reach the
        /// caller's variable. Only the field is later passed on by ref to ForestScene. Score and
        /// efficiency go to CommonScene as given, while MainActivity's copies restart at 0 and 100.
        /// </summary>
        public BeachScene(CCGameView gameview, int datoScore, int datoRank, int datoEfficiency, ref int datoVidas, ref int numeroPlayer, ref int datoTouches, int starsCount) : base(gameview)
        {
            MainActivity.coins = 0;
            MainActivity.score = 0;
            MainActivity.rank = datoRank;
            MainActivity.efficiency = 100;
            AdsManagement();
            this.numeroPlayer = numeroPlayer;
            // Must run before CommonScene is built, because the sprite name is passed to it.
            CheckPlayerType(ref tipoPlayer);
            commonScene = new CommonScene(this, 2, 1, this.tipoPlayer, this.numeroPlayer.ToString(), "boss_beach", datoScore, datoRank, datoEfficiency, datoVidas, datoTouches, starsCount);
            beachLayer = new BeachLayer(commonScene.playerInfo);
            // Needs beachLayer, so the layers are built in this order. With z-orders 0 and 2, the
            // cabin draws above the beach.
            cabin = new Cabin(this.tipoPlayer, commonScene.player, commonScene.playerInfo, commonScene.effects, commonScene.levelBar, commonScene.bullets, starsCount, beachLayer, commonScene.hudTexts);
            AddLayer(beachLayer, 0);
            AddLayer(cabin, 2);
            commonScene.player.playerCommon.AddInitialRankStars(beachLayer, commonScene.player.PositionX, commonScene.player.PositionY, starsCount);
            // The player's continueGame flag is set true only when the HUD start animation runs
            // this callback.
            CCCallFunc call = new CCCallFunc(() => commonScene.player.continueGame = true);
            commonScene.AnimationHudStart(call);
            AddListeners();
            Schedule(RunGame);
        }
        void RunGame(float frameTimeInSeconds)
        {
            commonScene.CheckAccelerometer(cabin);
            if (commonScene.player.continueGame)
            {
                // Regular enemy phase. Once the background's Y drops to or below the negative of
                // this screen-derived value, the boss phase runs instead.
                if (beachLayer.background.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 243))
                {
                    // Element updates and cleanup are handed over as callbacks. When they run is
                    // up to ActivityControl.
                    commonScene.ActivityControl(() => ElementsActivity(frameTimeInSeconds), () => RemoveElementsInScenery(), beachLayer.background);

                    // Turrets turn with the player's X, in degrees. Example: at X = 200, turret 1
                    // gets -40 - 20 = -60 and turrets 2 and 3 get -20.
                    beachLayer.torreta1.Rotation = -40 - (commonScene.bullets.playerSprite.PositionX / 10);
                    beachLayer.torreta2.Rotation = 0 - (commonScene.bullets.playerSprite.PositionX / 10);
                    beachLayer.torreta3.Rotation = 0 - (commonScene.bullets.playerSprite.PositionX / 10);

                }
                else
                {
                    BossActivity(beachLayer, frameTimeInSeconds);
                }
                // Runs in both the enemy and boss phases, as long as the game continues.
                commonScene.player.Activity(frameTimeInSeconds, commonScene.bullets, commonScene.playerInfo);
            }
            else if (!commonScene.player.continueGame)
            {
                // When play is stopped, PauseFunctions receives the game-over route and the
                // scenery cleanup as callbacks.
                commonScene.PauseFunctions(() => GoToGameOver(), () => RemoveElementsInScenery());
            }

        }
        /// <summary>
        /// Called with the tipoPlayer field, so the ref parameter writes straight into it. For
        /// numbers other than 1 to 3, nothing changes.
        /// </summary>
        void CheckPlayerType(ref string tipoPlayer)
        {
            switch (this.numeroPlayer)
            {
                case 1:
                    tipoPlayer = "blue_player";
                    this.numeroPlayer = 1;
                    break;
                case 2:
                    tipoPlayer = "yellow_player";
                    this.numeroPlayer = 2;
                    break;
                case 3:
                    tipoPlayer = "red_player";
                    this.numeroPlayer = 3;
                    break;
            }
        }
        void AdsManagement()
        {
            // Skips starting the service once a reward is marked as loaded. The close-button
            // listener sets that mark.
            if (!MainActivity.isLoadedReward)
            {
                Application.Context.StartService(myReward);
            }

        }

        void BossActivity(CCLayer layer, float frameTimeInSeconds)
        {
            // nextStage is passed by ref, so the boss update can change it inside commonScene.
            this.beachLayer.boss.BossActivity(layer, frameTimeInSeconds, commonScene.effects, commonScene.playerInfo, commonScene.hudTexts, commonScene.player, commonScene.bossInfo, commonScene.bullets, commonScene.bulletsEnemy, commonScene.levelBar, commonScene.endLetters, commonScene.startLetters, ref commonScene.nextStage, "boss_beach", this.cabin);
            // frameTimeInSeconds is a local copy, so anything IniciaBoss writes to it stays in
            // this call.
            commonScene.IniciaBoss(commonScene, this.cabin, this.beachLayer.background, ref frameTimeInSeconds);

        }
        void ElementsActivity(float frameTimeInSeconds)
        {
            // Updates planes, turrets and kamikazes in that order, then clouds, then the list of
            // destroyed enemies.
            this.beachLayer.StandardPlaneActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo, commonScene.hudTexts, commonScene.bulletsEnemy, this.cabin);
            this.beachLayer.TorretasActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo, commonScene.hudTexts, commonScene.bulletsEnemy, this.cabin);
            this.beachLayer.KamikazeActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo, commonScene.bulletsEnemy, this.cabin, commonScene.hudTexts);
            this.beachLayer.NubesActivity(frameTimeInSeconds);
            this.beachLayer.EnemiesDestroyedActivity();
        }

        void AddListeners()
        {

            CCEventListenerTouchOneByOne reward = new CCEventListenerTouchOneByOne();

            // Touches are not swallowed, so other listeners still receive them.
            reward.IsSwallowTouches = false;

            reward.OnTouchBegan = (touch, touchEvent) =>
            {
                var node = (CCSprite)touchEvent.CurrentTarget;

                // Get the position of the touch in the node's layer space
                var locationInNode = node.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                // Test the bounds
                if (node.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode))
                {
                    // Marks the reward as loaded so that AdsManagement in a later scene does not
                    // start the service again, then shows the map with mode 1.
                    MainActivity.isLoadedReward = true;
                    MainActivity.myMusicString = "map";
                    commonScene.ShowMap(() => RemoveElementsInScenery(), 1, beachLayer.background, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70)));
                    Constants.suenaBackgroundMap.Start();
                    return true;
                }
                return false;
            };

            commonScene.rewardLayer.buttonClose.AddEventListener(reward);

            CCEventListenerTouchOneByOne rewardOk = new CCEventListenerTouchOneByOne();
            rewardOk.IsSwallowTouches = false;

            rewardOk.OnTouchBegan = (touch, touchEvent) =>
            {
                var node = (CCSprite)touchEvent.CurrentTarget;

                // Get the position of the touch in the node's layer space
                var locationInNode = node.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                // Test the bounds
                if (node.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode))
                {
                    // OK on the reward layer opens the map in mode 6 and starts the reward
                    // service.
                    GoToReward();

                    return true;
                }
                return false;
            };

            commonScene.rewardLayer.buttonOk.AddEventListener(rewardOk);


            CCEventListenerTouchOneByOne next = new CCEventListenerTouchOneByOne();
            next.IsSwallowTouches = false;

            next.OnTouchBegan = (touch, touchEvent) =>
            {
                var node = (CCSprite)touchEvent.CurrentTarget;

                // Get the position of the touch in the node's layer space
                var locationInNode = node.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                // Test the bounds
                if (node.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode) && commonScene.gameIsFinished)
                {

                    TextMenuLayer.PlayMySound(commonScene.mySoundPool, commonScene.buttonSound, 0.3f, 0.3f);
                    // Runs at the end of the zoom sequence, so the stage change and the map music
                    // pause wait for the button animation.
                    CCCallFunc call = new CCCallFunc(() =>
                    {
                        GoToNextStage();
                        Constants.suenaBackgroundMap.Pause();
                    });

                    // Zooms to 1.1, waits 0.1 s, zooms to 1.3, waits 0.2 s, then runs the
                    // callback.
                    Common.Animations.SequenceAnimationSprite(commonScene.map.nextButton, 1, false,
                        Common.Animations.ZoomTo(.2f, MainActivity.ConvertScreenSize(1.1f, "width"), MainActivity.ConvertScreenSize(1.1f, "height"), "5.2"),
                        Common.Animations.WaitAction(.1f),
                        Common.Animations.ZoomTo(.2f, MainActivity.ConvertScreenSize(1.3f, "width"), MainActivity.ConvertScreenSize(1.3f, "height"), "5.2"),
                        Common.Animations.WaitAction(.2f),
                        call);
                    return true;
                }
                return false;
            };

            commonScene.map.nextButton.AddEventListener(next);

        }
        void GoToReward()
        {
            // Unlike the close button, this path starts the service without checking
            // isLoadedReward.
            commonScene.ShowMap(() => RemoveElementsInScenery(), 6, this.beachLayer.background, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 80)));
            Application.Context.StartService(myReward);


        }
        void GoToNextStage()
        {
            // Carries score, rank, efficiency, lives and player number by ref, along with the
            // touch and rank-star counts, into the forest stage. The push happens only when
            // NextStageAnimation runs the callback.
            CCCallFunc call = new CCCallFunc(() => this.Director.PushScene(new ForestScene(GameView, commonScene.hudTexts.score, commonScene.playerInfo.rank, commonScene.hudTexts.efficiency, ref commonScene.playerInfo.lives, ref this.numeroPlayer, commonScene.playerInfo.listaTouches.Count, commonScene.player.playerCommon.rankStars.Count)));

            commonScene.NextStageAnimation(this.beachLayer.background, call);
        }
        void GoToGameOver()
        {
            // Carries the final stats into the record screen.
            CCCallFunc callGameOver = new CCCallFunc(() => this.Director.PushScene(new RecordScene(GameView, commonScene.hudTexts.score, commonScene.playerInfo.rank, commonScene.hudTexts.efficiency, commonScene.playerInfo.lives)));

            commonScene.gameOver.ShowGameOver(this.beachLayer.background,
                                             commonScene.player,
                                             commonScene.levelBar,
                                             commonScene.bossInfo,
                                             commonScene.hudTexts,
                                             commonScene.playerInfo,
                                             commonScene.startLetters,
                                             commonScene.effects,
                                             this.cabin,
                                             callGameOver);


            // When a non-empty Name is stored under UserInfo, the same callback is also scheduled
            // on the game-over layer after a 2 s wait.
            if (Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private).GetString("Name", "") != "")
            {
                Common.Animations.SequenceAnimationLayer(commonScene.gameOver, 1, false,
                                         Common.Animations.WaitAction(2),
                                          callGameOver);
            }


        }


        void RemoveElementsInScenery()
        {
            if (!removeElements)
            {
                removeElements = true;

                // Each loop walks backwards, so removing the current item never shifts an index
                // still to be visited.
                for (int i = beachLayer.nubes.Count - 1; i > -1; i--)
                {
                    var temp = beachLayer.nubes[i];
                    // Removes the node from its parent with cleanup, then drops it from the list.
                    temp.RemoveFromParent(true);
                    beachLayer.nubes.Remove(temp);
                }

                // Standard planes, turrets and kamikazes are wrappers, so their sprite member is
                // what gets detached.
                for (int i = beachLayer.standardPlaneCollision.enemigos.Count - 1; i > -1; i--)
                {
                    var temp = beachLayer.standardPlaneCollision.enemigos[i];
                    temp.Standard.RemoveFromParent(true);
                    beachLayer.standardPlaneCollision.enemigos.Remove(temp);
                }

                // Enemy bullets live in commonScene, not in beachLayer, but are cleared here too.
                for (int i = commonScene.bulletsEnemy.balas.Count - 1; i > -1; i--)
                {
                    var temp = commonScene.bulletsEnemy.balas[i];
                    temp.RemoveFromParent(true);
                    commonScene.bulletsEnemy.balas.Remove(temp);

                }

                for (int i = beachLayer.torretasCollision.destroyedEnemies.Count - 1; i > -1; i--)
                {
                    var temp = beachLayer.torretasCollision.destroyedEnemies[i];
                    temp.RemoveFromParent(true);
                    beachLayer.torretasCollision.destroyedEnemies.Remove(temp);
                }
                for (int i = beachLayer.torretasCollision.enemigos.Count - 1; i > -1; i--)
                {
                    var temp = beachLayer.torretasCollision.enemigos[i];
                    temp.Torreta.RemoveFromParent(true);
                    beachLayer.torretasCollision.enemigos.Remove(temp);
                }
                for (int i = beachLayer.kamikazeCollision.enemigos.Count - 1; i > -1; i--)
                {
                    var temp = beachLayer.kamikazeCollision.enemigos[i];
                    temp.Kamikaze.RemoveFromParent(true);
                    beachLayer.kamikazeCollision.enemigos.Remove(temp);
                }
            }

        }

    }
}
