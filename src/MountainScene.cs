/*
 * Runs the mountain stage as a scene. The constructor builds the shared CommonScene, the
 * MountainLayer and the Cabin from the chosen player, then schedules RunGame to run every frame.
 * While the player can continue, RunGame drives the regular enemies until the background has
 * dropped far enough and then switches to the boss. Otherwise it hands control to the pause and
 * game-over path. Touch listeners on the reward and map buttons lead either to the reward service
 * or to the next stage. The removeElements flag makes the scenery cleanup run only once per scene.
 */
using Android.Content;
using Android.Media;
using CocosSharp;
using System;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.Common.Layers.Player;
using WingsSavior.Menu;
using WingsSavior.PantallaRecords;

namespace WingsSavior
{
    /// <summary>
    /// Holds the stage's layers and moves on to CityScene after a win or RecordScene after a game
    /// over.
    /// </summary>
    class MountainScene : CCScene
    {
        public CommonScene commonScene;
        private MountainLayer mountainLayer;
        Cabin cabin;
        public bool enemyDied;
        public bool removeElements;
        public int numeroPlayer;
        /// <summary>
        /// The same Intent is used both in AdsManagement and in GoToReward.
        /// </summary>
        public Intent myReward = new Intent(Android.App.Application.Context, typeof(RewardService));
        /// <summary>
        /// Stays empty if numeroPlayer is not 1, 2 or 3.
        /// </summary>
        public string tipoPlayer = "";

        /// <summary>
        /// datoVidas and numeroPlayer come in by ref, but only their current values are used here:
        /// lives go to CommonScene by value and the player number is copied into the field.
        /// </summary>
        public MountainScene(CCGameView gameview, int datoScore, int datoRank, int datoEfficiency,
            ref int datoVidas, ref int numeroPlayer, int datoTouches, int starsCount) : base(gameview)
        {
            AdsManagement();
            // The field must be set before CheckPlayerType, which reads the field rather than the
            // parameter.
            this.numeroPlayer = numeroPlayer;

            CheckPlayerType(ref tipoPlayer);
            // CommonScene has to exist first, because the layer, the cabin and the rank stars all
            // take its player, HUD and bullet objects.
            commonScene = new CommonScene(this, 4, 3, tipoPlayer, numeroPlayer.ToString(), "perforator", datoScore,
                datoRank, datoEfficiency, datoVidas, datoTouches, starsCount);

            // MountainLayer is built from the player info that CommonScene has just created.
            mountainLayer = new MountainLayer(commonScene.playerInfo);
            cabin = new Cabin(tipoPlayer, commonScene.player, commonScene.playerInfo, commonScene.effects, commonScene.levelBar, commonScene.bullets, starsCount, mountainLayer, commonScene.hudTexts);

            // The game layer goes at z 0 and the cabin at z 2.
            AddLayer(mountainLayer, 0);
            AddLayer(cabin, 2);
            // Draws the starting rank stars on the mountain layer at the player's position.
            commonScene.player.playerCommon.AddInitialRankStars(mountainLayer, commonScene.player.PositionX, commonScene.player.PositionY, starsCount);

            // Gameplay in RunGame only starts once this callback sets continueGame to true.
            CCCallFunc loadGame = new CCCallFunc(() =>
            {
                commonScene.player.continueGame = true;
            });

            // The loadGame callback is handed to the HUD start animation.
            commonScene.AnimationHudStart(loadGame);
            AddListeners();
            // Schedule with no interval calls RunGame every frame with the elapsed time.
            Schedule(RunGame);
        }

        /// <summary>
        /// Reads the accelerometer every frame, whether or not the game is running.
        /// </summary>
        void RunGame(float frameTimeInSeconds)
        {
            commonScene.CheckAccelerometer(cabin);
            // Juego principal
            if (commonScene.player.continueGame == true)
            {
                // Regular enemies run while the background is above -246 percent of screenTop;
                // once it reaches that point or goes lower, boss logic takes over from the regular
                // enemies.
                if (mountainLayer.background.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 246))
                {
                    // ActivityControl receives the element update, the cleanup callback and the
                    // background.
                    commonScene.ActivityControl(() => ElementsActivity(frameTimeInSeconds), () => RemoveElementsInScenery(), mountainLayer.background);
                }
                else
                {
                    // The regular enemy updates in ElementsActivity do not run during boss frames.
                    BossActivity(mountainLayer, frameTimeInSeconds);
                }

                commonScene.player.Activity(frameTimeInSeconds, commonScene.bullets, commonScene.playerInfo);
                // Returning here keeps the paused branch from also running in the same frame.
                return;
            }
            // Juego parado
            if (commonScene.player.continueGame == false)
            {
                // Passes game-over and cleanup as callbacks; cleanup is guarded by removeElements,
                // so repeated calls do nothing.
                commonScene.PauseFunctions(() => GoToGameOver(), () => RemoveElementsInScenery());
            }
        }

        /// <summary>
        /// Maps player numbers 1, 2 and 3 to "blue_player", "yellow_player" and "red_player"; any
        /// other number leaves tipoPlayer unchanged.
        /// </summary>
        void CheckPlayerType(ref string tipoPlayer)
        {
            if (numeroPlayer == 1)
            {
                tipoPlayer = "blue_player";
                this.numeroPlayer = 1;
            }
            else if (numeroPlayer == 2)
            {
                tipoPlayer = "yellow_player";
                this.numeroPlayer = 2;
            }
            else if (numeroPlayer == 3)
            {
                tipoPlayer = "red_player";
                this.numeroPlayer = 3;
            }
        }

        /// <summary>
        /// Starts the reward service only if MainActivity.isLoadedReward is false.
        /// </summary>
        void AdsManagement()
        {
            if (MainActivity.isLoadedReward == false)
            {
                Android.App.Application.Context.StartService(myReward);
            }
        }

        /// <summary>
        /// The same MountainLayer is passed both as layer and through mountainLayer.boss.
        /// </summary>
        void BossActivity(CCLayer layer, float frameTimeInSeconds)
        {
            mountainLayer.boss.BossActivity(layer, frameTimeInSeconds, commonScene.effects, commonScene.playerInfo, commonScene.hudTexts, commonScene.player,
                commonScene.bossInfo, commonScene.bullets, commonScene.bulletsEnemy, commonScene.levelBar,
                commonScene.endLetters, commonScene.startLetters, ref commonScene.nextStage, "perforator", cabin);
            // nextStage and the frame time are passed by ref to the boss calls.
            commonScene.IniciaBoss(commonScene, cabin, mountainLayer.background, ref frameTimeInSeconds);
        }

        /// <summary>
        /// The order is fixed: planes, turrets, trains, snow, then the scrolling of destroyed
        /// debris.
        /// </summary>
        void ElementsActivity(float frameTimeInSeconds)
        {
            mountainLayer.PlaneActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo, commonScene.bulletsEnemy, cabin, commonScene.hudTexts);
            mountainLayer.TorretasActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo, commonScene.bulletsEnemy, cabin, commonScene.hudTexts);
            mountainLayer.TrainActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets, commonScene.levelBar, commonScene.effects, commonScene.playerInfo, commonScene.bulletsEnemy, cabin, commonScene.hudTexts);
            mountainLayer.NieveActivity(frameTimeInSeconds);
            mountainLayer.EnemiesDestroyedActivity();
        }

        /// <summary>
        /// Adds three touch listeners: closing the reward, accepting it, and moving to the next
        /// stage.
        /// </summary>
        void AddListeners()
        {
            // Boton para cerrar la recompensa
            CCEventListenerTouchOneByOne listener = new CCEventListenerTouchOneByOne();
            // Touches are not swallowed, so other listeners still receive them.
            listener.IsSwallowTouches = false;
            listener.OnTouchBegan = (touch, touchEvent) =>
            {
                CCNode home = touchEvent.CurrentTarget;
                // Converts the touch point into world space, so it can be compared with the
                // button's world-space bounding box.
                CCPoint locationInNode = home.Layer.ScreenToWorldspace(touch.LocationOnScreen);

                if (home.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode))
                {
                    // Setting the flag stops AdsManagement from starting the reward service again.
                    MainActivity.isLoadedReward = true;
                    MainActivity.myMusicString = "map";
                    // Shows the map with 1f and a Y of 70 percent of screenTop, and passes the
                    // cleanup callback.
                    commonScene.ShowMap(() => RemoveElementsInScenery(), 1f, mountainLayer.background,
                        Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70)));

                    Common.Constants.suenaBackgroundMap.Start();

                    return true;
                }
                return false;
            };
            commonScene.rewardLayer.buttonClose.AddEventListener(listener);

            // Boton para obtener recompensa
            CCEventListenerTouchOneByOne listener2 = new CCEventListenerTouchOneByOne();
            listener2.IsSwallowTouches = false;
            listener2.OnTouchBegan = (touch, touchEvent) =>
            {
                CCNode play = touchEvent.CurrentTarget;
                CCPoint locationInNode = play.Layer.ScreenToWorldspace(touch.LocationOnScreen);

                // Responds only to touches inside the OK button.
                if (play.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode))
                {
                    GoToReward();
                    return true;
                }
                return false;
            };
            commonScene.rewardLayer.buttonOk.AddEventListener(listener2);

            // Pasar a siguiente fase
            CCEventListenerTouchOneByOne listener3 = new CCEventListenerTouchOneByOne();
            listener3.IsSwallowTouches = false;
            listener3.OnTouchBegan = (touch, touchEvent) =>
            {
                CCNode nextStage = touchEvent.CurrentTarget;
                CCPoint locationInNode = nextStage.Layer.ScreenToWorldspace(touch.LocationOnScreen);

                // The button responds only after commonScene.gameIsFinished is true; before that
                // the touch is ignored and false is returned.
                if (nextStage.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode) && commonScene.gameIsFinished)
                {
                    TextMenuLayer.PlayMySound(commonScene.mySoundPool, commonScene.buttonSound, 0.3f, 0.3f);
                    // flick to click menu, go to next scene
                    CCCallFunc goToGame = new CCCallFunc(() =>
                    {
                        GoToNextStage();

                        Common.Constants.suenaBackgroundMap.Pause();
                    });
                    // The button zooms to 1.1, then 1.3, with short waits in between, and goToGame
                    // runs last so the transition follows the animation.
                    Animations.SequenceAnimationSprite(commonScene.map.nextButton, 1, false,
                        Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(1.1f, "width"), MainActivity.ConvertScreenSize(1.1f, "height"), "5.2"),
                        Animations.WaitAction(0.1f),
                        Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(1.3f, "width"), MainActivity.ConvertScreenSize(1.3f, "height"), "5.2"),
                        Animations.WaitAction(0.2f), goToGame);

                    return true;
                }
                return false;
            };
            commonScene.map.nextButton.AddEventListener(listener3);
        }

        /// <summary>
        /// Shows the map with 6f and 1000, then starts the reward service whatever the value of
        /// isLoadedReward.
        /// </summary>
        void GoToReward()
        {
            commonScene.ShowMap(() => RemoveElementsInScenery(), 6f, mountainLayer.background, 1000);

            Android.App.Application.Context.StartService(myReward);
        }

        /// <summary>
        /// Carries score, rank, efficiency, lives, the player number, the touch count and the rank
        /// star count into a new CityScene.
        /// </summary>
        void GoToNextStage()
        {
            CCCallFunc cityScene = new CCCallFunc(() =>
            {
                // Director.PushScene stacks the new scene on top of this one; lives and the player
                // number are passed by ref.
                Director.PushScene(new CityScene(GameView, commonScene.hudTexts.score, commonScene.playerInfo.rank, commonScene.hudTexts.efficiency,
                    ref commonScene.playerInfo.lives, ref numeroPlayer, commonScene.playerInfo.listaTouches.Count, commonScene.player.playerCommon.rankStars.Count));
            });
            commonScene.NextStageAnimation(mountainLayer.background, cityScene);
        }

        void GoToGameOver()
        {
            // RecordScene receives the final score, rank, efficiency and lives.
            CCCallFunc recordScene = new CCCallFunc(() =>
            {
                Director.PushScene(new RecordScene(GameView, commonScene.hudTexts.score, commonScene.playerInfo.rank, commonScene.hudTexts.efficiency, commonScene.playerInfo.lives));
            });

            // ShowGameOver is also given recordScene.
            commonScene.gameOver.ShowGameOver(mountainLayer.background, commonScene.player, commonScene.levelBar,
                commonScene.bossInfo, commonScene.hudTexts, commonScene.playerInfo, commonScene.startLetters,
                commonScene.effects, cabin, recordScene);

            // Comprueba si tenemos nombre de perfil
            if (Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private).GetString("Name", "") != "")
            {
                Animations.SequenceAnimationLayer(commonScene.gameOver, 1, false, Animations.WaitAction(2), recordScene);
            }
        }

        /// <summary>
        /// Detaches and unlists every leftover element: snow, planes, enemy bullets, turrets,
        /// trains, and the debris of turrets, trains and the rambo enemies. Each loop runs backward
        /// so that removal does not skip entries.
        /// </summary>
        void RemoveElementsInScenery()
        {
            // Several callers share this cleanup, but the flag makes it run once; it is never
            // reset here.
            if (!removeElements)
            {
                removeElements = true;
                // Borrado de la nieve
                for (var i = mountainLayer.nieve.Count - 1; i > -1; i--)
                {
                    var copo = mountainLayer.nieve[i];
                    copo.RemoveFromParent(true);
                    mountainLayer.nieve.Remove(copo);
                }

                // Borrado de los aviones
                for (var i = mountainLayer.planeCollision.enemigos.Count - 1; i > -1; i--)
                {
                    var aviones = mountainLayer.planeCollision.enemigos[i];
                    aviones.PlaneMountain.RemoveFromParent(true);
                    mountainLayer.planeCollision.enemigos.Remove(aviones);
                }

                // Borrado de las balas acabado el nivel
                for (var i = commonScene.bulletsEnemy.balas.Count - 1; i > -1; i--)
                {
                    var bala = commonScene.bulletsEnemy.balas[i];
                    bala.RemoveFromParent(true);
                    commonScene.bulletsEnemy.balas.Remove(bala);
                }

                // Borrado de las torretas destruidas
                for (var i = mountainLayer.torretasCollision.destroyedEnemies.Count - 1; i > -1; i--)
                {
                    var trozos = mountainLayer.torretasCollision.destroyedEnemies[i];
                    trozos.RemoveFromParent(true);
                    mountainLayer.torretasCollision.destroyedEnemies.Remove(trozos);
                }

                // Borrado de las torretas
                for (var i = mountainLayer.torretasCollision.enemigos.Count - 1; i > -1; i--)
                {
                    var torretas = mountainLayer.torretasCollision.enemigos[i];
                    torretas.TorretaMountain.RemoveFromParent(true);
                    mountainLayer.torretasCollision.enemigos.Remove(torretas);
                }

                // Borrado de los trenes
                for (var i = mountainLayer.trainCollision.enemigos.Count - 1; i > -1; i--)
                {
                    var torretas = mountainLayer.trainCollision.enemigos[i];
                    torretas.TorretaTrain.RemoveFromParent(true);
                    mountainLayer.trainCollision.enemigos.Remove(torretas);
                }

                // Borrado de las torretas destruidas de los trenes
                for (var i = mountainLayer.trainCollision.destroyedEnemies.Count - 1; i > -1; i--)
                {
                    var trozos = mountainLayer.trainCollision.destroyedEnemies[i];
                    trozos.RemoveFromParent(true);
                    mountainLayer.trainCollision.destroyedEnemies.Remove(trozos);
                }

                // Borrado de los trozos de los stand
                for (var i = mountainLayer.ramboCollision.destroyedEnemies.Count - 1; i > -1; i--)
                {
                    var trozos = mountainLayer.ramboCollision.destroyedEnemies[i];
                    trozos.RemoveFromParent(true);
                    mountainLayer.ramboCollision.destroyedEnemies.Remove(trozos);
                }
            }
        }
    }
}
