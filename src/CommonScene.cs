/*
 * Builds and drives the gameplay layers shared by a stage. The constructor creates the player,
 * bullet, HUD, stage-text, boss, map and reward layers, seeds them from the passed score, rank,
 * efficiency, lives and touches, and adds them to the given scene. Each ActivityControl call
 * scrolls the background one step, and thresholds on its position start the boss song, the warning
 * and boss phase, and the bonus coin pass. IniciaBoss, ShowStatistics, NextStage and ShowMap then
 * carry the stage to its end. Boolean fields act as one-shot latches so that repeatedly called
 * methods do their work only once.
 */
using Android.App;
using Android.Media;
using CocosSharp;
using System;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.Common.Layers.Player;
using WingsSavior.Menu;

namespace WingsSavior
{
    public class CommonScene
    {
        public Bullets bullets;
        public Player player;
        public HudLevelBar levelBar;

        public AdRewardLayer rewardLayer;

        public StageStart startLetters;
        public StageEnd endLetters;

        public BulletsEnemy bulletsEnemy;
        public HudTexts hudTexts;
        public HudEffects effects;
        public HudPlayerInfo playerInfo;
        public GameOver gameOver;
        public HudBossInfo bossInfo;
        public Map map;

        public CCSprite coin;
        public CCSprite message;

        public SoundPool mySoundPool;
        public int buttonSound;
        public delegate void GoToGameOver(); 
        public delegate void RemoveElementsInScenery();

        /// <summary>
        /// Latch set in ShowStatistics so that the boss and background music are paused only once
        /// after the boss dies.
        /// </summary>
        public bool stopSongs = false;
        /// <summary>
        /// Latch so that the lives-out path in GameFinished (scenery and bullet removal, music
        /// pause, pool release, goToGameOver) runs once.
        /// </summary>
        public bool isGameOver = false;
        public bool gameIsFinished = false;
        /// <summary>
        /// Set by the callback that ShowStatistics queues, and cleared by NextStage when it shows
        /// the reward message, so the message appears once.
        /// </summary>
        public bool nextStage = false;
        /// <summary>
        /// Set by ShowStatistics so that IniciaBoss schedules the end-of-stage sequence only once
        /// after the boss dies.
        /// </summary>
        public bool onceNextStage = false;
        /// <summary>
        /// Latch for MoveCoin, so the coin's flight is queued once even though ActivityControl
        /// calls it on every step past the coin threshold.
        /// </summary>
        public bool isCoinAdded = false;
        /// <summary>
        /// Starts true so that only the first IniciaBoss call adds the boss bar.
        /// </summary>
        public bool showBossInfo = true;
        /// <summary>
        /// Maps numbered below 6 get the bonus coin and also pause the normal background song on
        /// game over. Map 6 takes its own branch in ShowMap.
        /// </summary>
        public int mapNumber;
        public int coinGet;

        /// <summary>
        /// Order matters here: hudTexts must exist before bossInfo, which receives it, and player
        /// must exist before levelBar. The layers are added in a fixed sequence, so with equal z
        /// order map and rewardLayer, added last, are drawn above the rest.
        /// </summary>
        public CommonScene(CCScene scene, int mapNumber, int stageNumber, string tipoPlayer, string numberPlayer, string bossName, int datoScore, int datoRank, int datoEfficiency, int datoVidas, int datoTouches, int numberStars)
        {
            // The pool allows up to 30 simultaneous streams. Load returns the tap sound's ID,
            // which is kept in buttonSound for later playback.
            mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();
            buttonSound = mySoundPool.Load(Application.Context, Resource.Raw.tapA, 2);
            this.mapNumber = mapNumber;

            player = new Player(tipoPlayer, numberStars);
            levelBar = new HudLevelBar(player);
            effects = new HudEffects(tipoPlayer);
            playerInfo = new HudPlayerInfo(tipoPlayer, datoTouches);
            startLetters = new StageStart(stageNumber.ToString(), tipoPlayer);
            endLetters = new StageEnd(stageNumber.ToString(), bossName, tipoPlayer, stageNumber);
            bullets = new Bullets(tipoPlayer);
            map = new Map(mapNumber);

            hudTexts = new HudTexts(stageNumber);
            bossInfo = new HudBossInfo(bossName, hudTexts, 0.2f);
            gameOver = new GameOver();
            bulletsEnemy = new BulletsEnemy();

            rewardLayer = new AdRewardLayer();

            // Coins come from the global MainActivity.coins rather than from a parameter, so the
            // HUD starts from the running total.
            hudTexts.coins = MainActivity.coins;
            hudTexts.score = datoScore;
            playerInfo.rank = datoRank;
            hudTexts.efficiency = datoEfficiency;
            // Lives are overwritten only for a positive count. A value of 0 or below keeps
            // whatever HudPlayerInfo set itself.
            if (datoVidas > 0)
            {
                playerInfo.lives = datoVidas;
            }

            scene.AddLayer(player);
            scene.AddLayer(bullets);
            scene.AddLayer(bulletsEnemy);
            scene.AddLayer(playerInfo);
            scene.AddLayer(levelBar);
            scene.AddLayer(hudTexts);
            scene.AddLayer(effects);
            scene.AddLayer(startLetters);
            scene.AddLayer(endLetters);
            scene.AddLayer(bossInfo);
            scene.AddLayer(gameOver);
            scene.AddLayer(map);
            scene.AddLayer(rewardLayer);

            // The HUD layers start off-screen, the bars to the left and the texts to the right.
            // AnimationHudStart later slides them into place.
            levelBar.PositionX = -200f;
            playerInfo.PositionX = -500f;
            hudTexts.PositionX = 800f;

            player.PositionX = 0;
            player.PositionY = -150;

            // The coin is created only for maps below 6, and coin stays null otherwise. This is
            // why ActivityControl checks the same bound before moving the coin or testing a hit.
            if (mapNumber < 6)
            {
                AddCoin(playerInfo);
            }

            // Must run before any ActivityControl call, because that method sets message.Opacity
            // on every call.
            AddMessageConnection();
        }

        /// <summary>
        /// Creates the connection warning hidden (opacity 0) at screen center. The image name ends
        /// with MainActivity.language, so each language needs its own .webp. As a child of
        /// playerInfo, the warning moves with that layer.
        /// </summary>
        public void AddMessageConnection () 
        {
            float scaleNum = MainActivity.ConvertScreenSize(2f, "width");

            message = new CCSprite("Hud/check_connection" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 50f),
                AnchorPoint = Constants.mMiddle,
                ScaleX = scaleNum,
                ScaleY = scaleNum,
                Opacity = 0
            };
            playerInfo.AddChild(message);
        }
        /// <summary>
        /// Places the coin horizontally centered at 110% of screenTop, above the top edge, so that
        /// MoveCoin can fly it in. It also starts the zoom sequence on the coin. The sprite is
        /// parented to the playerInfo argument.
        /// </summary>
        public void AddCoin(HudPlayerInfo playerInfo)
        {
            float scaleNum = MainActivity.ConvertScreenSize(1.5f, "width");

            coin = new CCSprite("Hud/coin_to_get")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 110f),
                AnchorPoint = Constants.mMiddle,
                ScaleX = scaleNum,
                ScaleY = scaleNum,
                Opacity = 255
            };

            Animations.SequenceAnimationSprite(coin, 0, true,
                 Animations.ZoomTo(1, 0, scaleNum, "1.1"),
                 Animations.ZoomTo(1, scaleNum, scaleNum, "1.1")
                 );

            playerInfo.AddChild(coin);
        }
        /// <summary>
        /// Spawns a star and a flash sprite at (posX, posY), both at scale 0. Separate sequences
        /// run on the star: with timerAction 1 and actionDelay 0.75, it moves to the destination in
        /// 1 s, zooms in over 0.5 s, and fades over 0.75 s after a 0.5 s wait. The flash zooms
        /// large in 0.35 s and fades over 0.15 s after a 0.2 s wait.
        /// </summary>
        void AddStar(float posX, float posY, int posXDest, int posYDest)
        {
            var actionDelay = 0.75f;
            var timerAction = 1f;

            // One full turn every 0.75 s, repeated until the sprite is removed.
            var rotationStar = new CCRotateBy(actionDelay, 360);

            float scaleStar = MainActivity.ConvertScreenSize(1.5f, "width");
            CCSprite star = new CCSprite("Hud/small_star")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = posX,
                PositionY = posY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 255
            };
            playerInfo.AddChild(star);
            star.RepeatForever(rotationStar);

            CCSprite efectoCoin = new CCSprite("Hud/efecto_coin")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = posX,
                PositionY = posY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 255
            };
            playerInfo.AddChild(efectoCoin);

            // Both sprites are removed at the end of the star's 1 s move, so the flash never
            // outlives the star.
            CCCallFunc removeChild = new CCCallFunc(() =>
            {
                star.RemoveFromParent();
                efectoCoin.RemoveFromParent();
            });

            /*****************************************/
            Animations.SequenceAnimationSprite(star, 1, false,
                 Animations.MoveTo(timerAction, posXDest, posYDest, "1.2"),
                     removeChild);

            Animations.SequenceAnimationSprite(star, 1, false,
                 Animations.WaitAction(timerAction / 2),
                Animations.OpacityTo(actionDelay, 0, "1.2"));

            Animations.SequenceAnimationSprite(star, 1, false,
                 Animations.ZoomTo(timerAction / 2, scaleStar, scaleStar, "1.2"));

            /*****************************************/
            Animations.SequenceAnimationSprite(efectoCoin, 1, false,
                 Animations.ZoomTo(0.35f, MainActivity.ConvertScreenSize(50.5f, "width"), MainActivity.ConvertScreenSize(50.5f, "height"), "1.2"));

            Animations.SequenceAnimationSprite(efectoCoin, 1, false,
                 Animations.WaitAction(timerAction / 5),
                 Animations.OpacityTo(0.15f, 0, "1.2"));
        }
        /// <summary>
        /// Zigzags the coin through four 2 s legs, 8 s in total. It alternates between just past
        /// the left edge (-3% of width) and just past the right (104%), while stepping down from
        /// 70% to 56%, 42% and 28% of height, then removes the coin.
        /// </summary>
        public void MoveCoin()
        {
            if (!isCoinAdded)
            {
                isCoinAdded = true;
                var overPositionTimer = 2;

                CCCallFunc removeChild = new CCCallFunc(() =>
                {
                    coin.RemoveFromParent();
                });

                Animations.SequenceAnimationSprite(coin, 1, false,
                    Animations.MoveTo(overPositionTimer, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 3)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70)), "1.1"),
                    Animations.MoveTo(overPositionTimer, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 104)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 56)), "1.1"),
                    Animations.MoveTo(overPositionTimer, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 3)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 42)), "1.1"),
                    Animations.MoveTo(overPositionTimer, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 104)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 28)), "1.1"),
                    removeChild
               );
            }
        }
        /// <summary>
        /// Tests the player sprite against the coin in parent coordinates. On a hit, three stars
        /// fly from the player: one up-right (+150, +240), one up-left (-150, +240) and one
        /// straight up (0, +280). The coin is credited, and the coin sound plays from the effects
        /// pool.
        /// </summary>
        public void CoinCollision()
        {
            if (bullets.playerSprite.BoundingBoxTransformedToParent.IntersectsRect(coin.BoundingBoxTransformedToParent)) 
            {
                //Star collition Animation
                AddStar(bullets.playerSprite.PositionX, bullets.playerSprite.PositionY, (Convert.ToInt32(bullets.playerSprite.PositionX) + 150), (Convert.ToInt32(bullets.playerSprite.PositionY + 240)));
                AddStar(bullets.playerSprite.PositionX, bullets.playerSprite.PositionY, (Convert.ToInt32(bullets.playerSprite.PositionX) - 150), (Convert.ToInt32(bullets.playerSprite.PositionY + 240)));
                AddStar(bullets.playerSprite.PositionX, bullets.playerSprite.PositionY, Convert.ToInt32(bullets.playerSprite.PositionX), (Convert.ToInt32(bullets.playerSprite.PositionY + 280)));

                // ActivityControl keeps calling this method after removal, and the detached coin's
                // box would still be tested. Moving the coin to x 1000 keeps it from overlapping
                // the player again, so it is counted once.
                coin.PositionX = 1000;

                // The global total is incremented and copied into the HUD field, which UpdateCoins
                // then receives by reference to refresh the display.
                MainActivity.coins++;
                hudTexts.coins = MainActivity.coins;

                coin.RemoveFromParent();
                hudTexts.UpdateCoins(ref hudTexts.coins);

                //Sound Effect 
                TextMenuLayer.PlayMySound(effects.mySoundPool, effects.coinGet, 0.3f, 0.3f);
            }
        }
        /// <summary>
        /// The reload and special checks run only while the boss is alive and the cabin is not in
        /// planet mode. Nothing in this method reads the accelerometer.
        /// </summary>
        public void CheckAccelerometer(Cabin cabin)
        {
            if (!bossInfo.bossBar.bossDied && !cabin.isInPlanet)
            {
                //Reload active
                cabin.CheckReload(bullets);

                //Special active
                cabin.CheckSpecial(bullets);
            }
        }
        /// <summary>
        /// Without internet access, each call only shows the warning, and nothing scrolls or
        /// updates. With access, each call lowers the background by 0.1% of screenTop. Below -211%
        /// the boss song is triggered, and below -225% the warning and boss phase run in place of
        /// elementsActivity. Both happen on every call past their threshold, not once.
        /// </summary>
        public void ActivityControl(Action elementsActivity, Action removeElementsInScenery, CCSprite background)
        {
            if (MainActivity.CheckNetworkState() != Xamarin.Essentials.NetworkAccess.Internet )
            {
                message.Opacity = 255;
            }
            else
            {
                message.Opacity = 0;
                

                background.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.1f);

                if (background.PositionY < -MainActivity.GiveMePercentage(MainActivity.screenTop, 211))
                {
                    endLetters.BossSong();
                }

                if (background.PositionY < -MainActivity.GiveMePercentage(MainActivity.screenTop, 225))
                {
                    IniciaWarning(removeElementsInScenery);
                    // Once isInBoss is set, UseSpecial leaves hudTexts off-screen instead of
                    // bringing it back.
                    player.isInBoss = true;
                }
                else
                {
                    // Before we initiate the Boss
                    
                    elementsActivity.Invoke();
                }

                // The mapNumber bound matches the constructor's, because coin exists only on those
                // maps.
                if (background.PositionY < -MainActivity.GiveMePercentage(MainActivity.screenTop, 105) && mapNumber < 6)
                {
                    MoveCoin();
                    CoinCollision();
                }
            }

        }
        /// <summary>
        /// Disables firing for the intro. After 4 s, levelBar and playerInfo slide to x 0, and the
        /// player flies up to 30% of screenTop over 1 s before canFire is restored. logicStart runs
        /// in a separate 4 s sequence, so it fires as the fly-in begins, not after it.
        /// </summary>
        public void AnimationHudStart(CCCallFunc logicStart)
        {
            var animTimer = 4;

            player.canFire = false;

            CCCallFunc canFireCCCallFunc = new CCCallFunc(() =>
            {
                player.canFire = true;
            });

            Animations.SequenceAnimationLayer(levelBar, 1, false,
                 Animations.WaitAction(animTimer),
                 Animations.MoveTo(1, 0, 0, "4.2")
                );
            Animations.SequenceAnimationLayer(playerInfo, 1, false,
                 Animations.WaitAction(animTimer),
                 Animations.MoveTo(1, 0, 0, "4.2")
                );
            Animations.SequenceAnimationLayer(player, 1, false,
                 Animations.WaitAction(animTimer),
                 Animations.MoveTo(1, 0, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 30)), "5.2"), canFireCCCallFunc
                );
            Animations.SequenceAnimationLayer(player, 1, false,
                 Animations.WaitAction(animTimer),
                 logicStart
                );

            // On boss_space, hudTexts stays at its starting x of 800.
            if (bossInfo.bossType != "boss_space")
            {
                Animations.SequenceAnimationLayer(hudTexts, 1, false,
                     Animations.WaitAction(animTimer),
                     Animations.MoveTo(1, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 1)), 0, "4.2")
                    );
            }
        }
        /// <summary>
        /// Resets the player to center at 9% of screenTop, blocks touch, and moves the hand and
        /// indicator sprites to x -150. It then starts timed sequences: the map moves, the
        /// background tints to black over 1 s after 0.7 s, and the player moves to y 20 after 0.2
        /// s, then to 99% after 0.8 s. nextStageLogic fires at 1.7 s, before that second move ends
        /// at 2.3 s.
        /// </summary>
        public void NextStageAnimation(CCSprite background, CCCallFunc nextStageLogic)
        {
            MainActivity.myMusicString = "playing";
            Constants.suenaBackgroundMap.Pause();

            player.PositionX = 0;
            player.PositionY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 9));
            player.detieneToque = true;
            player.playerCommon.mano.PositionX = -150;
            player.playerCommon.indicatorExteriorSprite.PositionX = -150;
            player.playerCommon.indicatorInteriorSprite.PositionX = -150;

            /******************** ENDING GAME ******************************/
            Animations.SequenceAnimationSprite(endLetters.messageCleared, 1, false,
                Animations.MovePixels(0.5f, 0, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 105)), "1.2"));
            Animations.SequenceAnimationLayer(map, 1, false,
                Animations.MoveTo(0.5f, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 139)), 0, "1.2"));
            Animations.SequenceAnimationSprite(background, 1, false,
                Animations.WaitAction(0.7f),
                Animations.TintTo(1f, 0, 0, 0, "1.1"));
            Animations.SequenceAnimationLayer(player, 1, false,
                Animations.WaitAction(0.2f),
                Animations.MoveTo(0.7f, 0, 20, "5.2"));
            Animations.SequenceAnimationLayer(player, 1, false,
                Animations.WaitAction(0.8f),
                Animations.MoveTo(1.5f, 0, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 99)), "5.2"),
                Animations.WaitAction(1.5f)
               );
            Animations.SequenceAnimationLayer(player, 1, false,
                Animations.WaitAction(1.7f),
                nextStageLogic
               );
        }
        /// <summary>
        /// Has two independent triggers: lives at or below zero, latched by isGameOver, and the
        /// boss timer running out, whose flag is cleared so it fires once per timeout. Both pause
        /// the boss music, release the startLetters sound pool so it can no longer play, and call
        /// goToGameOver. Only the lives path clears scenery and bullets.
        /// </summary>
        public void GameFinished(Action goToGameOver, Action removeElementsInScenery)
        {
            if (playerInfo.lives <= 0 && !isGameOver)
            {
                isGameOver = true;

                removeElementsInScenery.Invoke();
                RemoveBullets();

                Constants.suenaBackgroundBoss.Pause();
                if (mapNumber < 6)
                    Constants.suenaBackground.Pause();

                startLetters.mySoundPool.Release();

                goToGameOver.Invoke();
            }

            if (bossInfo.hasBossTimeEnded)
            {
                // All about Time GameOver
                bossInfo.hasBossTimeEnded = false;
                Constants.suenaBackgroundBoss.Pause();
                Constants.suenaBackground.Pause();
                startLetters.mySoundPool.Release();

                goToGameOver.Invoke();
            }
        }
        /// <summary>
        /// Walks each list backwards, so removing the current bullet does not shift indices still
        /// to be visited. Each bullet is detached from its parent and dropped from its list. An
        /// empty list skips its loop.
        /// </summary>
        public void RemoveBullets()
        {
            for (int i = bullets.balas.Count - 1; i > -1; i--)
            {
                var child = bullets.balas[i];
                child.RemoveFromParent();
                bullets.balas.Remove(child);
            }

            for (int step = bulletsEnemy.balas.Count - 1; step > -1; step--)
            {
                var child = bulletsEnemy.balas[step];
                child.RemoveFromParent();
                bulletsEnemy.balas.Remove(child);
            }
        }
        /// <summary>
        /// Marks the game finished, clears scenery, hides the reward message, and resets the
        /// cleared text to 78% of screenTop at scale 0 and full opacity. map.nextButton serves only
        /// to host timed sequences. On map 6, the stage is shown after 2 s, the text zooms in at 2
        /// s, and the check screen with rank and coins appears at 6 s. On other maps, the clear
        /// sound plays at 0.2 s and the text zooms at once.
        /// </summary>
        public void ShowMap(Action removeElementsInScenery, float delay, CCSprite background, int clearPos)
        {
            gameIsFinished = true;
            removeElementsInScenery.Invoke();
            rewardLayer.HideMessage(mapNumber);

            endLetters.messageCleared.Opacity = 255;
            endLetters.messageCleared.PositionY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 78));
            endLetters.messageCleared.Scale = 0;


            if (mapNumber != 6)
            {
                CCCallFunc cCCallFuncSoundWordClear = new CCCallFunc(() =>
                {
                    TextMenuLayer.PlayMySound(endLetters.mySoundPool, endLetters.clearWord, 0.9f, 0.9f);//effect Sound
                });

                Animations.SequenceAnimationSprite(endLetters.messageCleared,1,false,
                Animations.WaitAction(0.2f),
                cCCallFuncSoundWordClear); 
            }

            if (mapNumber == 6)
            {
                CCCallFunc cCCallFuncMap = new CCCallFunc(() =>
                {
                    map.ShowStage(background);
                });

                Animations.SequenceAnimationSprite(map.nextButton, 1, false,
                Animations.WaitAction(2),
                cCCallFuncMap);

                CCCallFunc cCCallFuncSkipMap = new CCCallFunc(() =>
                {
                    map.ShowCheckScreen(playerInfo.rank, hudTexts.coins);
                });

                Animations.SequenceAnimationSprite(map.nextButton, 1, false,
                Animations.WaitAction(6),
                cCCallFuncSkipMap);


                Animations.SequenceAnimationSprite(endLetters.messageCleared,1,false,
                    Animations.WaitAction(2),
                    Animations.ZoomTo(0.5f, MainActivity.ConvertScreenSize(2f, "width"), MainActivity.ConvertScreenSize(2f, "height"), "1.1")
                    );
            }
            else
            {
                CCCallFunc cCCallFuncMap = new CCCallFunc(() =>
                {
                    map.ShowStage(background);
                });

                CCCallFunc cCCallFuncShowOpacityNextButton = new CCCallFunc(() =>
                {
                    map.nextButton.Opacity = 255;
                });

                // The stage appears after the caller's delay, and the next button becomes visible
                // 4 s after that.
                Animations.SequenceAnimationSprite(map.nextButton,1,false,
                Animations.WaitAction(delay),
                cCCallFuncMap,
                Animations.WaitAction(4),
                cCCallFuncShowOpacityNextButton
                );

                Animations.SequenceAnimationSprite(endLetters.messageCleared, 1, false,
                Animations.ZoomTo(0.5f, MainActivity.ConvertScreenSize(2f, "width"), MainActivity.ConvertScreenSize(2f, "height"), "1.1"));
            }

            return;
        }
        // Player gets the special
        public void UseSpecial()
        {
            // While isUsingSpecial is true, each call plays the special effect and queues HUD
            // slides. levelBar goes to -73% of width, playerInfo to -55% and hudTexts to 139% in
            // 0.1 s, then they return after 1 s over 0.5 s. During the boss phase, hudTexts is not
            // brought back.
            if (player.isUsingSpecial)
            {
                effects.EfectoSpecial(player);

                if (!player.isInBoss)
                {
                    Animations.SequenceAnimationLayer(levelBar, 1, false,
                         Animations.MoveTo(0.1f, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 73)), 0, "1.2"),
                         Animations.WaitAction(1),
                         Animations.MoveTo(0.5f, 0, 0, "4.2")
                        );
                    Animations.SequenceAnimationLayer(playerInfo, 1, false,
                         Animations.MoveTo(0.1f, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 55)), 0, "1.2"),
                         Animations.WaitAction(1),
                         Animations.MoveTo(0.5f, 0, 0, "4.2")

                        );
                    Animations.SequenceAnimationLayer(hudTexts, 1, false,
                         Animations.MoveTo(0.1f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 139)), 0, "1.2"),
                         Animations.WaitAction(1),
                         Animations.MoveTo(0.5f, 0, 0, "4.2")
                        );
                }
                else
                {
                    Animations.SequenceAnimationLayer(levelBar, 1, false,
                         Animations.MoveTo(0.1f, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 73)), 0, "1.2"),
                         Animations.WaitAction(1),
                         Animations.MoveTo(0.5f, 0, 0, "4.2")
                        );
                    Animations.SequenceAnimationLayer(playerInfo, 1, false,
                         Animations.MoveTo(0.1f, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 55)), 0, "1.2"),
                         Animations.WaitAction(1),
                         Animations.MoveTo(0.5f, 0, 0, "4.2")

                        );
                    Animations.SequenceAnimationLayer(hudTexts, 1, false,
                         Animations.MoveTo(0.1f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 139)), 0, "1.2")
                        );
                }
            }
        }
        /// <summary>
        /// Starts the black borders and the boss warning, removes the hit and good texts, and
        /// clears scenery. ActivityControl calls this on every step past the boss threshold.
        /// </summary>
        public void IniciaWarning(Action removeElementsInScenery)
        {
            startLetters.AnimateBlackBorders();
            endLetters.ShowWarning(hudTexts, playerInfo, levelBar, effects);

            effects.textoHit.RemoveFromParent();
            effects.textoGood.RemoveFromParent();

            removeElementsInScenery.Invoke();
        }
        /// <summary>
        /// Shows the reward message only once per nextStage set by the ShowStatistics callback.
        /// </summary>
        public void NextStage()
        {
            if (nextStage)
            {
                nextStage = false;
                rewardLayer.ShowMessage(endLetters, mapNumber);
            }
        }
        
        /// <summary>
        /// Each call clears all bullets whatever the state, then runs the special HUD animation,
        /// the game-over checks and any pending reward message, in that order.
        /// </summary>
        public void PauseFunctions(Action goToGameOver, Action removeElementsInScenery)
        {
            RemoveBullets();
            UseSpecial();
            GameFinished(goToGameOver, removeElementsInScenery);
            NextStage();
        }
        /// <summary>
        /// Latches onceNextStage, stops firing and clears bullets. On the background sprite it
        /// waits 3 s (6 s for boss_space), then hides the HUD, shows the score and, on stages 2 and
        /// 4, an ad. After 2 s more it sets nextStage for NextStage, so a boss_space stage reaches
        /// that point after 8 s.
        /// </summary>
        public void ShowStatistics(Cabin cabin, CCSprite background, CommonScene commonScene)
        {
            float stageTimer = 3;

            if (bossInfo.bossType == "boss_space")
            {
                stageTimer = 6;
            }

            onceNextStage = true;
            player.canFire = false;
            RemoveBullets();

            CCCallFunc CCCallFuncTapLayerShow = new CCCallFunc(() =>
            {
                player.continueGame = false;
                nextStage = true;
            });

            CCCallFunc cCCallFuncCleared = new CCCallFunc(() =>
            {
                bossInfo.HideHUD(player, levelBar, bossInfo, hudTexts, playerInfo ,startLetters, effects, cabin);
                endLetters.ShowFinish(playerInfo.rank, hudTexts.efficiency, hudTexts.score, bossInfo.sizeDestroyedBossX, bossInfo.sizeDestroyedBossY, commonScene); //Show Score
                
                if (hudTexts.textStage == 2 || hudTexts.textStage == 4)
                {
                    // Android UI work must run on the UI thread, so the ad is posted there instead
                    // of being shown from the animation callback.
                    MainActivity.mActivity.RunOnUiThread(() => {
                        MainActivity.ShowAd();
                    });
                }
            });

            Animations.SequenceAnimationSprite(background, 1, false,
                Animations.WaitAction(stageTimer),
                cCCallFuncCleared,
                Animations.WaitAction(2),
                CCCallFuncTapLayerShow
            );

            // stopSongs makes the music pause happen once even if this method is called again.
            if (bossInfo.bossBar.bossDied && !stopSongs)
            {
                stopSongs = true;
                Constants.suenaBackgroundBoss.Pause();
                Constants.suenaBackground.Pause();
            }
        }
        /// <summary>
        /// The first call adds the boss bar. The first call after the boss dies schedules the
        /// end-of-stage sequence. Every call runs the bullet and player interaction, and
        /// frameTimeInSeconds is passed on by reference, so that method can change the caller's
        /// timer.
        /// </summary>
        public void IniciaBoss(CommonScene commonScene, Cabin cabin, CCSprite background, ref float frameTimeInSeconds)
        {
            if (showBossInfo)
            {
                showBossInfo = false;
                bossInfo.AddBar(hudTexts);
            }

            if (bossInfo.bossBar.bossDied && !onceNextStage)
            {
                ShowStatistics(cabin, background, commonScene);
            }

            player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
        }
    }
}
