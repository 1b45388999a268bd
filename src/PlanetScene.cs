/*
 * Runs one planet stage as a scene. The constructor builds the shared CommonScene, then
 * PlanetLayer and Cabin from its parts, stacks the layers, plays the HUD intro and schedules
 * RunGame for every frame. While the player may continue, RunGame first scrolls the background
 * with plane, asteroid and star activity, then runs an eye, cone and saucer wave, then the boss.
 * When the player may not continue, PauseFunctions chooses between the game-over path and clearing
 * the scenery. Touching the map's next button after the game has finished pushes a SpaceScene that
 * carries over score, rank, efficiency, lives, player number, touch count and star count.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.PantallaRecords;

namespace WingsSavior
{
    internal class PlanetScene : CCScene
    {
        /// <summary>
        /// Holds the player, bullets, HUD, level bar and effects that almost every call below
        /// receives, so all layers act on the same state.
        /// </summary>
        public CommonScene commonScene;
        PlanetLayer planetLayer;
        Cabin cabin;
        public bool enemyDied;
        /// <summary>
        /// Once-only guard for RemoveElementsInScenery; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool removeElements = false;
        public string tipoPlayer = "";
        public int numeroPlayer;
        /// <summary>
        /// Built during field initialisation, before the constructor body runs, so AdsManagement
        /// can already start it.
        /// </summary>
        public Android.Content.Intent myReward = new Android.Content.Intent(Android.App.Application.Context, typeof(RewardService));

        /// <summary>
        /// datoVidas and numeroPlayer arrive by ref, but this constructor only reads them; the
        /// lives value is copied into CommonScene.
        /// </summary>
        public PlanetScene(CCGameView gameview, int datoScore, int datoRank, int datoEfficiency, ref int datoVidas, ref int numeroPlayer, int datoTouches, int starsCount) : base(gameview)
        {
            AdsManagement();
            this.numeroPlayer = numeroPlayer;
            // Reads the numeroPlayer field, so it must come after the assignment above; it writes
            // the tipoPlayer field through ref.
            CheckPlayerType(ref tipoPlayer);
            commonScene = new CommonScene(this, 7, 6, tipoPlayer,
                numeroPlayer.ToString(), "boss_planet", datoScore,
                datoRank, datoEfficiency, datoVidas, datoTouches, starsCount);

            // PlanetLayer needs playerInfo from commonScene, and Cabin needs planetLayer, so the
            // construction order is fixed.
            planetLayer = new PlanetLayer(commonScene.playerInfo);
            cabin = new Cabin(tipoPlayer, commonScene.player, commonScene.playerInfo, commonScene.effects,
                commonScene.levelBar, commonScene.bullets, starsCount, planetLayer, commonScene.hudTexts);

            // We add the layers to our scene
            AddLayer(planetLayer, 0, 0);
            // Z-order 2 draws the cabin above the planet layer at 0.
            AddLayer(cabin, 2, 0);

            commonScene.player.playerCommon.AddInitialRankStars(planetLayer, commonScene.player.PositionX, commonScene.player.PositionY, starsCount);

            // Lets the player act and adds spawn protection; it is handed to AnimationHudStart as
            // the action for the end of the intro.
            CCCallFunc callBackComienzo = new CCCallFunc(delegate {
                commonScene.player.continueGame = true;
                commonScene.bullets.AddSpaceProtection();
            });
            commonScene.AnimationHudStart(callBackComienzo);

            AddListeners();
            // No interval is given, so RunGame is called on every frame.
            Schedule(RunGame);
        }

        void RunGame(float frameTimeInSeconds)
        {
            commonScene.CheckAccelerometer(cabin);

            // The same step is subtracted from the background's Y on each scrolling frame, so
            // scroll speed depends on frame rate, not on frameTimeInSeconds.
            var altura = MainActivity.GiveMePercentage(MainActivity.screenTop, 0.38f);

            if (commonScene.player.continueGame)
            {
                // The scroll phase lasts while startAnimation is true and the background is still
                // above the negative threshold; once it passes the threshold, these activities
                // stop.
                if(planetLayer.background.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 883) && planetLayer.startAnimation)
                {
                    planetLayer.SpacePlaneActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets,
                            commonScene.levelBar, commonScene.effects, commonScene.playerInfo, commonScene.bulletsEnemy, cabin, commonScene.hudTexts);
                    planetLayer.AsteroidesActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets,
                        commonScene.levelBar, commonScene.effects, commonScene.playerInfo, commonScene.bulletsEnemy,
                        cabin, commonScene.hudTexts);
                    planetLayer.EstrellasActivity(frameTimeInSeconds);

                    planetLayer.background.PositionY -= altura;
                    planetLayer.AnimatePlanetApproach(planetLayer.background.PositionY, commonScene.player,
                        commonScene.bullets, commonScene.startLetters, cabin, commonScene.levelBar);

                    // Stops the stage music as soon as lives reach zero during scrolling.
                    if (commonScene.playerInfo.lives <= 0)
                    {
                        Constants.suenaBackground.Pause();
                    }
                }
                if (!planetLayer.startAnimation)
                {
                    //Eliminar las estrellas para crear el efecto de que salgas del planeta alien
                    planetLayer.RemoveStars();
                    // Both the wave and the boss wait until alienPlanet is fully transparent; the
                    // wave runs while background4 is still above its threshold, and
                    // ActivityControl receives the wave and cleanup routines as delegates.
                    if (planetLayer.alienPlanet.Opacity == 0 && planetLayer.background4.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 246))
                    {
                        commonScene.ActivityControl(delegate { ElementsActivity(frameTimeInSeconds); }, delegate { RemoveElementsInScenery(); },
                            planetLayer.background4);
                    }
                    else if (planetLayer.alienPlanet.Opacity == 0)
                    {
                        BossActivity(planetLayer, frameTimeInSeconds);
                    }
                }
                // The player update runs on every continuing frame, whatever phase the stage is
                // in.
                commonScene.player.Activity(frameTimeInSeconds, commonScene.bullets, commonScene.playerInfo);
            }
            else if (!commonScene.player.continueGame)
            {
                if (commonScene.playerInfo.lives <= 0)
                {
                    // Pauses the planet track, which is a different sound from the one paused
                    // during scrolling.
                    Constants.suenaBackgroundPlanet.Pause();
                }
                commonScene.PauseFunctions(delegate { GoToGameOver(); }, delegate { RemoveElementsInScenery(); });
            }
        }
        /// <summary>
        /// Maps player number 1, 2 or 3 to its sprite name; any other number leaves tipoPlayer as
        /// it was.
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
        /// Starts RewardService only when MainActivity reports that no reward is loaded.
        /// </summary>
        private void AdsManagement()
        {
            if (!MainActivity.isLoadedReward) 
                Android.App.Application.Context.StartService(myReward);
        }
        void BossActivity(CCLayer layer, float frameTimeInSeconds)
        {
            // nextStage is passed by ref so the boss code can change the shared flag;
            // "boss_planet" matches the name given to CommonScene.
            planetLayer.boss.BossActivity(layer, frameTimeInSeconds, commonScene.effects, commonScene.playerInfo, commonScene.hudTexts, commonScene.player,
                commonScene.bossInfo, commonScene.bullets, commonScene.bulletsEnemy, commonScene.levelBar, commonScene.endLetters, commonScene.startLetters,
                ref commonScene.nextStage, "boss_planet", cabin);
            // Runs after the boss update in the same frame and also takes frameTimeInSeconds by
            // ref.
            commonScene.IniciaBoss(commonScene, cabin, planetLayer.background, ref frameTimeInSeconds);
        }
        /// <summary>
        /// Updates eyes, cones and saucers in that order, then handles the enemies already
        /// destroyed.
        /// </summary>
        void ElementsActivity(float frameTimeInSeconds)
        {
            planetLayer.EyeActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets, commonScene.levelBar,
                commonScene.effects, commonScene.playerInfo, commonScene.bulletsEnemy, cabin, commonScene.hudTexts);
            planetLayer.ConosActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets, commonScene.levelBar,
                commonScene.effects, commonScene.playerInfo, commonScene.bulletsEnemy, cabin, commonScene.hudTexts);
            planetLayer.SaucerActivity(frameTimeInSeconds, commonScene.player, commonScene.bullets, commonScene.levelBar,
                commonScene.effects, commonScene.playerInfo, commonScene.bulletsEnemy, cabin, commonScene.hudTexts);
            planetLayer.EnemiesDestroyedActivity();
        }
        private void AddListeners()
        {
            var touchListener = new CCEventListenerTouchOneByOne();
            // Not swallowing the touch lets other listeners still receive it.
            touchListener.IsSwallowTouches = false;
            touchListener.OnTouchBegan = delegate (CCTouch touch, CCEvent touchEvent)
            {
                // CurrentTarget is the nextButton the listener is attached to, hence the cast to
                // CCSprite.
                var node = (CCSprite)touchEvent.CurrentTarget;
                var locationInNode = node.Layer.ScreenToWorldspace(touch.LocationOnScreen);
                // Converts the screen touch to world space and tests it against the button's
                // world-space bounds, so both sides of the test use the same coordinates.
                if (node.BoundingBoxTransformedToWorld.ContainsPoint(locationInNode))
                {
                    // Before the game is finished, touches on the button return false and change
                    // nothing.
                    if (commonScene.gameIsFinished)
                    {
                        GoToNextStage();
                        Constants.suenaBackgroundMap.Pause();
                        return true;
                    }
                    return false;
                }
                return false;
            };
            commonScene.map.nextButton.AddEventListener(touchListener);
        }
        /// <summary>
        /// Carries the current stats forward; for example, three rank stars collected here reach
        /// SpaceScene as starsCount 3.
        /// </summary>
        private void GoToNextStage()
        {
            CCCallFunc callBackComienzo = new CCCallFunc(delegate {
                // PushScene places SpaceScene on top of this scene on the director's stack instead
                // of replacing it.
                Director.PushScene(new SpaceScene(this.GameView, 
                    commonScene.hudTexts.score, commonScene.playerInfo.rank, commonScene.hudTexts.efficiency, ref commonScene.playerInfo.lives, ref numeroPlayer,
                    commonScene.playerInfo.listaTouches.Count, commonScene.player.playerCommon.rankStars.Count));
            });
            commonScene.NextStageAnimation(planetLayer.background, callBackComienzo);
        }
        void GoToGameOver()
        {
            CCCallFunc callBackGameOver = new CCCallFunc(delegate {
                Director.PushScene(new RecordScene(this.GameView, commonScene.hudTexts.score, commonScene.playerInfo.rank, commonScene.hudTexts.efficiency,
                    commonScene.playerInfo.lives));
            });
            // callBackGameOver goes to ShowGameOver, which can push the RecordScene.
            commonScene.gameOver.ShowGameOver(planetLayer.background, commonScene.player, commonScene.levelBar, commonScene.bossInfo, commonScene.hudTexts,
                    commonScene.playerInfo, commonScene.startLetters, commonScene.effects, cabin, callBackGameOver);
            // When the UserInfo preferences hold a stored Name, the same callback is also
            // scheduled on the game-over layer after WaitAction(2).
            if(Android.App.Application.Context.GetSharedPreferences("UserInfo", Android.Content.FileCreationMode.Private).GetString("Name", "") != "")
            {
                Animations.SequenceAnimationLayer(commonScene.gameOver, 1, false, new CCFiniteTimeAction[] { Animations.WaitAction(2), callBackGameOver });
            }
        }
        /// <summary>
        /// Every loop walks its list from the end so that removing the current item does not shift
        /// the items still to be visited.
        /// </summary>
        void RemoveElementsInScenery()
        {
            if (!removeElements)
            {
                removeElements = true;

                for (int i = commonScene.bulletsEnemy.balas.Count - 1; i > -1; i--)
                {
                    // Each sprite is detached with cleanup and then dropped from its list, so
                    // neither the scene nor the list keeps it.
                    CCSprite balaEnemigoEliminar = commonScene.bulletsEnemy.balas[i];
                    balaEnemigoEliminar.RemoveFromParent(true);
                    commonScene.bulletsEnemy.balas.Remove(balaEnemigoEliminar);
                }
                for (int i = planetLayer.saucerCollision.enemigos.Count - 1; i > -1; i--)
                {
                    Enemies enemigo = planetLayer.saucerCollision.enemigos[i];
                    enemigo.Saucer.RemoveFromParent(true);
                    planetLayer.saucerCollision.enemigos.Remove(enemigo);
                }
                for (int i = planetLayer.eyeCollision.enemigos.Count - 1; i > -1; i--)
                {
                    Enemies enemigo = planetLayer.eyeCollision.enemigos[i];
                    enemigo.Eye.RemoveFromParent(true);
                    planetLayer.eyeCollision.enemigos.Remove(enemigo);
                }
                for (int i = planetLayer.conosCollision.enemigos.Count - 1; i > -1; i--)
                {
                    Enemies enemigo = planetLayer.conosCollision.enemigos[i];
                    enemigo.Cono.RemoveFromParent(true);
                    planetLayer.conosCollision.enemigos.Remove(enemigo);
                }
                // Of the destroyed-enemy lists, only the eye collision's is cleared here.
                for (int i = planetLayer.eyeCollision.destroyedEnemies.Count - 1; i > -1; i--)
                {
                    CCSprite enemigo = planetLayer.eyeCollision.destroyedEnemies[i];
                    enemigo.RemoveFromParent(true);
                    planetLayer.eyeCollision.destroyedEnemies.Remove(enemigo);
                }
            }
        }
    }
}
