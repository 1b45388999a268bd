/*
 * Runs the forest stage with the same structure as the other stage scenes. The constructor builds
 * CommonScene for the chosen player colour, adds a ForestLayer and a cabin layer, wires the reward
 * and map touch listeners and schedules RunGame each frame. The background's scroll position
 * switches RunGame from clouds, large enemies, Apaches and standard planes to the "boss_panzer"
 * boss; a stopped player goes through pause handling toward the records screen.
 * RemoveElementsInScenery clears clouds, enemy bullets and both collision lists once per instance.
 * Finishing pushes MountainScene with the carried stats.
 */
using System;
using Android.App;
using Android.Content;
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.Forest;
using WingsSavior.Menu;

namespace WingsSavior
{
    class ForestScene : CCScene
    {

        /// <summary>
        /// Holds the player, HUD, bullets, effects, map, reward and game-over state shared by every
        /// method here. It must be built before ForestLayer and Cabin.
        /// </summary>
        public CommonScene commonScene;
        private ForestLayer forestLayer;

        /// <summary>
        /// Built from the CommonScene pieces, and passed to the Apache, standard plane and boss
        /// updates.
        /// </summary>
        Cabin cabin;


        public bool enemyDied = false;

        /// <summary>
        /// Intent for RewardService on the application context, used by AdsManagement and
        /// GoToReward.
        /// </summary>
        public Intent myReward = new Intent(Application.Context, typeof(RewardService));

        /// <summary>
        /// Set on the first RemoveElementsInScenery call, so any later call leaves the scene
        /// untouched.
        /// </summary>
        public bool removeElements = false;

        /// <summary>
        /// Player slot, forwarded by ref to MountainScene in GoToNextStage.
        /// </summary>
        public int numeroPlayer;
        /// <summary>
        /// Colour prefix set by CheckPlayerType. It keeps its initial value for any slot other than
        /// 1 to 3.
        /// </summary>
        public string tipoPlayer = "";





        /// <summary>
        /// The field numeroPlayer must be set before CheckPlayerType reads it, and tipoPlayer must
        /// be ready before CommonScene and Cabin receive it.
        /// </summary>
        public ForestScene(CCGameView gameview, int datoScore, int datoRank, int datoEfficiency, ref int datoVidas, ref int numeroPlayer,int datoTouches,int starsCount) : base(gameview)
        {
            AdsManagement();

            this.numeroPlayer = numeroPlayer;
            CheckPlayerType(ref tipoPlayer);

            commonScene = new CommonScene(this,3,2, tipoPlayer, numeroPlayer.ToString(),"boss_panzer", datoScore, datoRank, datoEfficiency, datoVidas, datoTouches,starsCount);
            //ForestScene
            forestLayer = new ForestLayer(commonScene.playerInfo);
            cabin = new Cabin(tipoPlayer,commonScene.player, commonScene.playerInfo, commonScene.effects, commonScene.levelBar, commonScene.bullets,starsCount, forestLayer,commonScene.hudTexts);
            this.AddLayer(forestLayer);
            // Cabin goes at z order 2, above the forest layer.
            this.AddLayer(cabin, 2);
            // Puts the carried rank stars around the player's position on the forest layer.
            commonScene.player.playerCommon.AddInitialRankStars(forestLayer, commonScene.player.PositionX, commonScene.player.PositionY,starsCount);

            // Once the HUD start animation reaches this callback, gameplay is enabled and the
            // clouds are shown in the same step.
            CCCallFunc animationHud = new CCCallFunc(() =>
               {
                   commonScene.player.continueGame = true;
                   forestLayer.ShowNubes();

               });

            commonScene.AnimationHudStart(animationHud);

            AddListeners();
            // From here on, RunGame gets every frame's elapsed time.
            this.Schedule(RunGame);
        }

        /// <summary>
        /// Reads the accelerometer every frame. When the player can continue, it picks the regular
        /// or boss phase from the background position. Otherwise it hands game-over and scenery
        /// clearing to PauseFunctions.
        /// </summary>
        private void RunGame(float frameTimeInSeconds)
        {
            commonScene.CheckAccelerometer(cabin);
            if (commonScene.player.continueGame)
            {

                // The threshold here uses 246 where the city scene uses 239. Above it the regular
                // enemies run; below it only the boss does.
                if (forestLayer.background.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 246f))
                {
                    commonScene.ActivityControl(() =>
                    {
                        ElementsActivity(frameTimeInSeconds);
                    }, () =>
                     {
                         RemoveElementsInScenery();
                     }, forestLayer.background);
                }
                else
                {
                    BossActivity(forestLayer, frameTimeInSeconds);
                }



                //Bullet Player Activity
                commonScene.player.Activity(frameTimeInSeconds, commonScene.bullets, commonScene.playerInfo);
            }
            else if (!commonScene.player.continueGame)
            {
                commonScene.PauseFunctions(() =>
                {
                    GoToGameOver();
                }, () =>
                 {
                     RemoveElementsInScenery();
                 });

            }
        }

        /// <summary>
        /// Slots 1, 2 and 3 select the blue, yellow and red prefixes, writing through ref into the
        /// tipoPlayer field. The numeroPlayer lines reassign the same value.
        /// </summary>
        private void CheckPlayerType(ref string tipoPlayer)
        {
            if (numeroPlayer == 1)
            {
                tipoPlayer = "blue_player";
                numeroPlayer = 1;
            }
            else if (numeroPlayer == 2)
            {
                tipoPlayer = "yellow_player";
                numeroPlayer = 2;
            }
            else if (numeroPlayer == 3)
            {
                tipoPlayer = "red_player";
                numeroPlayer = 3;
            }
        }

        /// <summary>
        /// The reward service starts only while MainActivity says no reward is loaded. The close
        /// handler below sets that flag.
        /// </summary>
        private void AdsManagement()
        {
            if (!MainActivity.isLoadedReward)
            {
                Application.Context.StartService(myReward);
            }
        }

        /// <summary>
        /// One boss frame with the "boss_panzer" key. nextStage is passed by ref so the boss update
        /// can change it, and IniciaBoss then runs with the frame time by ref.
        /// </summary>
        private void BossActivity(CCLayer layer, float frameTimeInSeconds)
        {
            forestLayer.boss.BossActivity(layer, frameTimeInSeconds,
                                                 commonScene.effects, commonScene.playerInfo, commonScene.hudTexts,
                                                 commonScene.player, commonScene.bossInfo,
                                                 commonScene.bullets, commonScene.bulletsEnemy,
                                                 commonScene.levelBar, commonScene.endLetters,
                                                 commonScene.startLetters, ref commonScene.nextStage,
                                                 "boss_panzer",
                                                 cabin);

            commonScene.IniciaBoss(commonScene, cabin, forestLayer.background, ref frameTimeInSeconds);
        }

        /// <summary>
        /// Regular frame: clouds, then large enemies, then Apaches, then standard planes. The last
        /// two also get the player, bullets and cabin for collisions.
        /// </summary>
        private void ElementsActivity(float frameTimeInSeconds)
        {

            forestLayer.NubesActivity();

            forestLayer.EnemyBigActivity(frameTimeInSeconds);

            forestLayer.ApacheActivity(frameTimeInSeconds, commonScene.player,
                                         commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo,
                                          commonScene.bulletsEnemy, cabin, commonScene.hudTexts);

            forestLayer.StandardPlaneActivity(frameTimeInSeconds, commonScene.player,
                                     commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo,
                                     commonScene.hudTexts, commonScene.bulletsEnemy, cabin);

        }


        /// <summary>
        /// Wires the reward close, reward OK and map next buttons. Each non-swallowing listener
        /// hit-tests its CCSprite target in world space and claims the touch only on a hit.
        /// </summary>
        private void AddListeners()
        {

            var touchListenerReward = new CCEventListenerTouchOneByOne();
            touchListenerReward.IsSwallowTouches = false;
            touchListenerReward.OnTouchBegan = (touch, touchEvent) =>
            {
                var target = touchEvent.CurrentTarget as CCSprite;

                var locationInNode = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);

                if (target.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode))
                {
                    // Marks the reward as loaded so AdsManagement skips the service, then switches
                    // the music key to the map.
                    MainActivity.isLoadedReward = true;

                    MainActivity.myMusicString = "map";
                    // This close path passes 1000 as the last ShowMap argument. GoToReward here
                    // uses the percentage value, the reverse of the city scene.
                    commonScene.ShowMap(() =>
                    {
                        RemoveElementsInScenery();
                    }, 1f, forestLayer.background, 1000);
                    Constants.suenaBackgroundMap.Start();
                    return true;
                }

                return false;
            };
            commonScene.rewardLayer.buttonClose.AddEventListener(touchListenerReward, null);



            var touchListenerReward2 = new CCEventListenerTouchOneByOne();
            touchListenerReward2.IsSwallowTouches = false;
            touchListenerReward2.OnTouchBegan = (touch, touchEvent) =>
            {
                var target = touchEvent.CurrentTarget as CCSprite;

                var locationInNode = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);

                if (target.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode))
                {
                    GoToReward();
                    return true;
                }

                return false;
            };
            commonScene.rewardLayer.buttonOk.AddEventListener(touchListenerReward2, null);


            var touchListenerMap = new CCEventListenerTouchOneByOne();
            touchListenerMap.IsSwallowTouches = false;
            touchListenerMap.OnTouchBegan = (touch, touchEvent) =>
            {
                var target = touchEvent.CurrentTarget as CCSprite;

                var locationInNode = target.Layer.ScreenToWorldspace(touch.LocationOnScreen);

                // The next button is ignored until commonScene.gameIsFinished is true.
                if (target.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode) && commonScene.gameIsFinished)
                {
                    TextMenuLayer.PlayMySound(commonScene.mySoundPool, commonScene.buttonSound, 0.3f, 0.3f);


                    CCCallFunc animationButtonStart = new CCCallFunc(() =>
                    {
                        GoToNextStage();
                        Constants.suenaBackgroundMap.Pause();
                    });


                    // The pulse runs 0.2 s zoom to 1.1, 0.1 s wait, 0.2 s zoom to 1.3 and 0.2 s
                    // wait, about 0.7 s in all. After it the stage advances and the map music
                    // pauses.
                    Animations.SequenceAnimationSprite(commonScene.map.nextButton, 1, false,
                    Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(1.1f, "width"), MainActivity.ConvertScreenSize(1.1f, "height"), "5.2"),
                    Animations.WaitAction(0.1f),
                    Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(1.3f, "width"), MainActivity.ConvertScreenSize(1.3f, "height"),"5.2"),
                    Animations.WaitAction(0.2f),
                    animationButtonStart);

                    return true;
                }

                return false;
            };
            commonScene.map.nextButton.AddEventListener(touchListenerMap, null);

        }

        /// <summary>
        /// Shows the map with a 6-second argument and the GiveMePercentage(screenTop, 70) offset,
        /// clearing scenery as the callback. It then restarts RewardService.
        /// </summary>
        private void GoToReward()
        {
            commonScene.ShowMap(() =>
            {
                RemoveElementsInScenery();
            }, 6f, forestLayer.background, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70f)));

            Application.Context.StartService(myReward);
        }

        /// <summary>
        /// After NextStageAnimation on the background, the callback pushes MountainScene onto the
        /// director stack. Lives and the player number go by ref; score, rank, efficiency, touch
        /// count and star count go by value.
        /// </summary>
        private void GoToNextStage()
        {
            CCCallFunc nextStageCall = new CCCallFunc(() =>
            {
                this.Director.PushScene(new MountainScene(this.GameView, commonScene.hudTexts.score,
                                                            commonScene.playerInfo.rank, commonScene.hudTexts.efficiency, ref commonScene.playerInfo.lives,
                                                            ref numeroPlayer, commonScene.playerInfo.listaTouches.Count, commonScene.player.playerCommon.rankStars.Count));

            });

            commonScene.NextStageAnimation(forestLayer.background, nextStageCall);
        }

        /// <summary>
        /// Shows the game-over layer with a callback that pushes RecordScene with the final stats.
        /// </summary>
        private void GoToGameOver()
        {
            CCCallFunc goToGameOver = new CCCallFunc(() =>
            {
                this.Director.PushScene(new PantallaRecords.RecordScene(this.GameView, commonScene.hudTexts.score,
                                                                        commonScene.playerInfo.rank, commonScene.hudTexts.efficiency, commonScene.playerInfo.lives));

            });

            commonScene.gameOver.ShowGameOver(forestLayer.background, commonScene.player, commonScene.levelBar,
                                    commonScene.bossInfo, commonScene.hudTexts, commonScene.playerInfo,
                                    commonScene.startLetters, commonScene.effects, cabin, goToGameOver);

            // Reads the stored name from the private "UserInfo" preferences.
            ISharedPreferences prefs = Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
            String name = prefs.GetString("Name", "");

            // With a stored name, the records scene follows a 2-second wait. Otherwise this method
            // only passes goToGameOver to ShowGameOver.
            if (name != "")
            {
                Animations.SequenceAnimationLayer(commonScene.gameOver, 1, false, Animations.WaitAction(2f), goToGameOver);
            }
        }

        /// <summary>
        /// Clears clouds, enemy bullets, Apaches and standard planes once. Each list is walked from
        /// its last index to 0, so removing by value keeps the remaining indices valid. Each sprite
        /// is detached with cleanup before it leaves its list.
        /// </summary>
        private void RemoveElementsInScenery()
        {

            if (!removeElements)
            {
                removeElements = true;

                for (int item = forestLayer.nubes.Count - 1; item > -1; item--)
                {
                    CCSprite nube = forestLayer.nubes[item];
                    nube.RemoveFromParent(true);
                    forestLayer.nubes.Remove(nube);
                }

                for (int i = commonScene.bulletsEnemy.balas.Count - 1; i > -1; i--)
                {
                    CCSprite bala = commonScene.bulletsEnemy.balas[i];
                    bala.RemoveFromParent(true);
                    commonScene.bulletsEnemy.balas.Remove(bala);
                }

                for (int item = forestLayer.apachesCollision.enemigos.Count - 1; item > -1; item--)
                {
                    Enemies enemy = forestLayer.apachesCollision.enemigos[item];
                    enemy.Apache.RemoveFromParent(true);
                    forestLayer.apachesCollision.enemigos.Remove(enemy);
                }

                for (int item = forestLayer.standardPlaneCollision.enemigos.Count - 1; item > -1; item--)
                {
                    Enemies enemy = forestLayer.standardPlaneCollision.enemigos[item];
                    enemy.PlaneForest.RemoveFromParent(true);
                    forestLayer.standardPlaneCollision.enemigos.Remove(enemy);
                }
            }


        }

    }


}
