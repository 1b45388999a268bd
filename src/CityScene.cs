/*
 * Runs the city stage as a CocosSharp scene. The constructor builds a shared CommonScene for the
 * chosen player colour, adds the stage layer and a cabin layer, wires three touch listeners and
 * schedules RunGame for every frame. While the background has not scrolled past a threshold,
 * RunGame drives helicopters, police and fan helicopters; past it, RunGame drives the boss. When
 * the player stops, pause handling can lead to the records screen. The reward, map and pause flows
 * all clear the scenery through RemoveElementsInScenery, and the stage ends by pushing SpaceScene
 * with the carried score, rank, efficiency, lives and star count.
 */
using System;
using Android.App;
using Android.Content;
using Android.Media;
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.Menu;

namespace WingsSavior
{
    class CityScene : CCScene
    {

        /// <summary>
        /// Holds the player, HUD texts, bullets, effects, boss info, map, reward layer and
        /// game-over layer that every method here reads, so it must exist before the stage layer
        /// and cabin are built.
        /// </summary>
        public CommonScene commonScene;
        private CityLayer cityLayer;

        /// <summary>
        /// Built from the same CommonScene pieces as the player, and passed into every enemy and
        /// boss update.
        /// </summary>
        Cabin cabin;

        public bool enemyDied = false;

        /// <summary>
        /// Intent for RewardService, built with the application context. It is started from
        /// AdsManagement and GoToReward.
        /// </summary>
        public Intent myReward = new Intent(Application.Context, typeof(RewardService));

        /// <summary>
        /// Once-only guard for RemoveElementsInScenery: after the first clear it stays true for
        /// this scene instance, so later calls do nothing.
        /// </summary>
        public bool removeElements = false;

        /// <summary>
        /// Player slot number, copied from the constructor argument. GoToNextStage passes it on by
        /// ref to the next scene.
        /// </summary>
        public int numeroPlayer;
        /// <summary>
        /// Sprite prefix picked by CheckPlayerType. It stays at its initial value unless
        /// numeroPlayer is 1, 2 or 3.
        /// </summary>
        public string tipoPlayer = "";





        /// <summary>
        /// The order of steps matters here. numeroPlayer is stored before CheckPlayerType because
        /// that method reads the field, and tipoPlayer must be set before CommonScene and Cabin,
        /// which both receive it. datoVidas and numeroPlayer are taken by ref but only read here.
        /// </summary>
        public CityScene(CCGameView gameview, int datoScore, int datoRank, int datoEfficiency, ref int datoVidas, ref int numeroPlayer, int datoTouches, int starsCount) : base(gameview)
        {
            // Starts the reward service before anything else, but only while MainActivity reports
            // no reward loaded.
            AdsManagement();

            this.numeroPlayer = numeroPlayer;
            CheckPlayerType(ref tipoPlayer);

            commonScene = new CommonScene(this,5,4, tipoPlayer, numeroPlayer.ToString(),"boss_city", datoScore, datoRank, datoEfficiency, datoVidas, datoTouches, starsCount);
            cityLayer = new CityLayer(commonScene.playerInfo);
            // The cabin gets the stage layer and the star count so it can work with this stage's
            // sprites.
            cabin = new Cabin(tipoPlayer,commonScene.player, commonScene.playerInfo, commonScene.effects, commonScene.levelBar, commonScene.bullets,starsCount, cityLayer,commonScene.hudTexts);
            this.AddLayer(cityLayer);
            // Z order 2 draws the cabin above the stage layer, which was added with the default
            // order.
            this.AddLayer(cabin, 2);
            // Places the carried rank stars around the player's current position on the stage
            // layer.
            commonScene.player.playerCommon.AddInitialRankStars(cityLayer, commonScene.player.PositionX, commonScene.player.PositionY,starsCount);

            // RunGame only runs gameplay while continueGame is true. This callback sets it once
            // the HUD start animation reaches it.
            CCCallFunc animationHud = new CCCallFunc(() =>
               {
                   commonScene.player.continueGame = true;

               });

            commonScene.AnimationHudStart(animationHud);

            AddListeners();
            // RunGame is called every frame with the elapsed time, for as long as the scene is
            // scheduled.
            this.Schedule(RunGame);
        }

        /// <summary>
        /// Per-frame driver. The accelerometer is read on every frame, paused or not. Then one of
        /// two paths runs: the normal stage or boss update, or the pause handling.
        /// </summary>
        private void RunGame(float frameTimeInSeconds)
        {
            commonScene.CheckAccelerometer(cabin);
            if (commonScene.player.continueGame)
            {

                // The background position selects the phase. Above the negative threshold the
                // regular enemies run through ActivityControl; once it has scrolled below, only
                // the boss runs.
                if (cityLayer.background.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 239f))
                {
                    // ActivityControl receives the enemy update and the scenery clear as
                    // callbacks, together with the background, and decides when each one runs.
                    commonScene.ActivityControl(() =>
                    {
                        ElementsActivity(frameTimeInSeconds);
                    }, () =>
                     {
                         RemoveElementsInScenery();
                     }, cityLayer.background);
                }
                else
                {
                    BossActivity(cityLayer, frameTimeInSeconds);
                }



                //Bullet Player Activity
                commonScene.player.Activity(frameTimeInSeconds, commonScene.bullets, commonScene.playerInfo);
            }
            else if (!commonScene.player.continueGame)
            {
                // While the game is not continuing, PauseFunctions gets the game-over path and the
                // scenery clear as callbacks.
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
        /// Maps slot 1, 2 or 3 to a colour prefix. The numeroPlayer assignments keep the value
        /// unchanged. The ref parameter is called with the tipoPlayer field itself, so the result
        /// lands in that field.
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
        /// Starts RewardService only while MainActivity.isLoadedReward is false. The close-button
        /// handler sets that flag, so once it has run, later scenes skip this start.
        /// </summary>
        private void AdsManagement()
        {
            if (!MainActivity.isLoadedReward)
            {
                Application.Context.StartService(myReward);
            }
        }
        /// <summary>
        /// Runs one boss frame with the shared CommonScene state and the "boss_city" key.
        /// commonScene.nextStage is passed by ref, so the boss update can change it. IniciaBoss
        /// then gets the frame time by ref.
        /// </summary>
        private void BossActivity(CCLayer layer, float frameTimeInSeconds)
        {
            cityLayer.boss.BossActivity(layer, frameTimeInSeconds,
                                                 commonScene.effects, commonScene.playerInfo, commonScene.hudTexts,
                                                 commonScene.player, commonScene.bossInfo,
                                                 commonScene.bullets, commonScene.bulletsEnemy,
                                                 commonScene.levelBar, commonScene.endLetters,
                                                 commonScene.startLetters, ref commonScene.nextStage,
                                                 "boss_city",
                                                 cabin);

            commonScene.IniciaBoss(commonScene, cabin, cityLayer.background, ref frameTimeInSeconds);
        }

        /// <summary>
        /// Regular-phase frame: the three enemy kinds update in a fixed order, followed by
        /// destroyed-enemy handling and the layer's own elements.
        /// </summary>
        private void ElementsActivity(float frameTimeInSeconds)
        {

            cityLayer.HelicopterActivity(frameTimeInSeconds, commonScene.player,
                                         commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo,
                                         commonScene.bulletsEnemy, cabin, commonScene.hudTexts);

            cityLayer.PoliceActivity(frameTimeInSeconds, commonScene.player,
                                     commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo,
                                     commonScene.bulletsEnemy, cabin, commonScene.hudTexts);

            cityLayer.FanHelicopterActivity(frameTimeInSeconds, commonScene.player,
                                            commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo,
                                            commonScene.bulletsEnemy, cabin, commonScene.hudTexts);

            cityLayer.EnemiesDestroyedActivity();
            cityLayer.ElementsActivity();
        }


        /// <summary>
        /// Registers three one-by-one touch listeners: reward close, reward OK and the map's next
        /// button. None of them swallows touches, so other listeners still receive the same touch.
        /// Each handler casts its target to CCSprite and hit-tests in world space. It returns true
        /// only on a hit, which claims that touch for this listener.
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
                    // Marks the reward as handled so AdsManagement stops starting the service. It
                    // also switches the music key to the map before showing it.
                    MainActivity.isLoadedReward = true;
                    MainActivity.myMusicString = "map";
                    // Shows the map after a 1-second argument. The scenery clear runs as its
                    // callback, and the last argument is the GiveMePercentage(screenTop, 70) value
                    // as an int.
                    commonScene.ShowMap(() =>
                    {
                        RemoveElementsInScenery();
                    }, 1f, cityLayer.background, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70f)));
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

                // The button only reacts after commonScene.gameIsFinished is set, so taps during
                // play fall through and return false.
                if (target.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode) && commonScene.gameIsFinished)
                {
                    TextMenuLayer.PlayMySound(commonScene.mySoundPool, commonScene.buttonSound, 0.3f, 0.3f);


                    CCCallFunc animationButtonStart = new CCCallFunc(() =>
                    {
                        GoToNextStage();
                        Constants.suenaBackgroundMap.Pause();
                    });

                    // Runs a button pulse of 0.2 s zoom to 1.1, 0.1 s wait, 0.2 s zoom to 1.3 and
                    // 0.2 s wait. The scales are converted for the screen, and the whole pulse
                    // takes about 0.7 s. Only then does the stage advance and the map music pause.
                    Animations.SequenceAnimationSprite(commonScene.map.nextButton, 1, false,
                    Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(1.1f, "width"), MainActivity.ConvertScreenSize(1.1f, "height"), "5.2" ),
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
        /// OK on the reward layer shows the map with a 6-second argument and an offset of 1000,
        /// clearing the scenery as the callback. It then starts RewardService again.
        /// </summary>
        private void GoToReward()
        {
            commonScene.ShowMap(() =>
            {
                RemoveElementsInScenery();
            }, 6f, cityLayer.background, 1000);

            Application.Context.StartService(myReward);
        }


        /// <summary>
        /// NextStageAnimation plays on the background and then runs the callback. The callback
        /// pushes SpaceScene, which keeps this scene on the director stack, and carries score,
        /// rank, efficiency, lives and player number by ref, plus the touch count and star count.
        /// </summary>
        private void GoToNextStage()
        {
            CCCallFunc nextStageCall = new CCCallFunc(() =>
            {
                this.Director.PushScene(new SpaceScene(this.GameView, commonScene.hudTexts.score,
                                                            commonScene.playerInfo.rank, commonScene.hudTexts.efficiency, ref commonScene.playerInfo.lives,
                                                            ref numeroPlayer, commonScene.playerInfo.listaTouches.Count, commonScene.player.playerCommon.rankStars.Count));

            });

            commonScene.NextStageAnimation(cityLayer.background, nextStageCall);
        }


        /// <summary>
        /// Shows the game-over layer with goToGameOver as its callback. Pushing RecordScene with
        /// the final score, rank, efficiency and lives happens inside that callback.
        /// </summary>
        private void GoToGameOver()
        {
            CCCallFunc goToGameOver = new CCCallFunc(() =>
            {
                this.Director.PushScene(new PantallaRecords.RecordScene(this.GameView, commonScene.hudTexts.score,
                                                                        commonScene.playerInfo.rank, commonScene.hudTexts.efficiency, commonScene.playerInfo.lives));

            });

            commonScene.gameOver.ShowGameOver(cityLayer.background, commonScene.player, commonScene.levelBar,
                                    commonScene.bossInfo, commonScene.hudTexts, commonScene.playerInfo,
                                    commonScene.startLetters, commonScene.effects, cabin, goToGameOver);

            // A stored user name in the private "UserInfo" preferences changes the flow.
            ISharedPreferences prefs = Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
            String name = prefs.GetString("Name", "");

            // With a name stored, the records scene is pushed after a 2-second wait on the
            // game-over layer. Without one, this method schedules nothing more, and goToGameOver
            // is only handed to ShowGameOver.
            if (name != "")
            {
                Animations.SequenceAnimationLayer(commonScene.gameOver, 1, false, Animations.WaitAction(2f), goToGameOver);
            }
        }

        /// <summary>
        /// Each list is walked from its last index down to 0. Removing the current item by value
        /// therefore never shifts an index the loop has yet to visit. Each sprite is detached from
        /// its parent with cleanup before it leaves its list.
        /// </summary>
        private void RemoveElementsInScenery()
        {

            if (!removeElements)
            {
                removeElements = true;

                for (int item = cityLayer.helicopterCollision.enemigos.Count - 1; item > -1; item--)
                {
                    Enemies enemy = cityLayer.helicopterCollision.enemigos[item];
                    enemy.Helicopter.RemoveFromParent(true);
                    cityLayer.helicopterCollision.enemigos.Remove(enemy);
                }

                for (int item = cityLayer.policeManCollision.enemigos.Count - 1; item > -1; item--)
                {
                    Enemies enemy = cityLayer.policeManCollision.enemigos[item];
                    enemy.PoliceMan.RemoveFromParent(true);
                    cityLayer.policeManCollision.enemigos.Remove(enemy);
                }

                for (int i = commonScene.bulletsEnemy.balas.Count - 1; i > -1; i--)
                {
                    CCSprite bala = commonScene.bulletsEnemy.balas[i];
                    bala.RemoveFromParent(true);
                    commonScene.bulletsEnemy.balas.Remove(bala);
                }

                for (int item = cityLayer.fanHelicopterCollision.enemigos.Count - 1; item > -1; item--)
                {
                    Enemies enemy = cityLayer.fanHelicopterCollision.enemigos[item];
                    enemy.FanHelicopter.RemoveFromParent(true);
                    cityLayer.fanHelicopterCollision.enemigos.Remove(enemy);
                }
            }


        }
    }
}
