/*
 * Builds and plays the overlay shown when a boss is met and beaten. It raises a one-time danger
 * warning and boss music when the boss arrives, then a stage-cleared panel with the player
 * portrait, the boss wreck and the rank, efficiency and score digits. On stage "6" it adds a
 * closing sequence that ends on the records scene. The constructor creates every sprite hidden
 * (opacity 0 or scale 0) and loads every sound into one SoundPool, and AddedToScene attaches the
 * panel sprites. ShowWarning, BossSong, ShowFinish and HideInformationEndStage then only animate
 * or hide what already exists. Timed hand-offs are CCCallFunc delegates placed inside sprite
 * action lists, so ShowFinish reaches ShowEnding, and ShowEnding reaches the records scene,
 * through delays carried by the destroyedEnemy sprite.
 */
using System;
using System.Collections.Generic;
using WingsSavior.Common;
using CocosSharp;
using Android.Media;
using WingsSavior.Common.Layers.Player;
using Android.App;
using WingsSavior.Menu;

namespace WingsSavior.Common.Layers
{
    /// <summary>
    /// Layer built on Animations, whose helpers (SequenceAnimationSprite, OpacityTo, ZoomTo,
    /// MoveTo, WaitAction, AddSpriteNumberOrLetters) build every effect below.
    /// </summary>
    public class StageEnd : Animations
    {
        /// <summary>
        /// Digit sprites for the three result values; UpdateInfoNumbers empties and refills each
        /// list, and HideInformationEndStage hides whatever they currently hold.
        /// </summary>
        public List<CCSprite> listaRank = new List<CCSprite> { };
        public List<CCSprite> listaScore = new List<CCSprite> { };
        public List<CCSprite> listaEfficiency = new List<CCSprite> { };

        /// <summary>
        /// One pool serves every sound effect; the int fields hold the ids returned by Load and are
        /// what TextMenuLayer.PlayMySound receives.
        /// </summary>
        public SoundPool mySoundPool;
        /// <summary>
        /// yeah is only loaded for the "blue_player" type; for any other player it keeps its
        /// default of 0.
        /// </summary>
        public int clearSound, explosion, clash, yeah, danger, stageCleared, clearWord;
        /// <summary>
        /// Compared against "5" (no explosion sound, "chase_it" label) and "6" (closing sequence)
        /// in ShowFinish.
        /// </summary>
        public string numberStage;
        /// <summary>
        /// One-shot guards: ShowWarning and BossSong clear these on their first run, so later calls
        /// on the same object do nothing.
        /// </summary>
        public bool onceWarning = true;
        public bool onceBossSong = true;


        public CCSprite messageCleared;
        CCSprite playerPortrait, warningText, warningBlur, destroyedEnemy, destroyed;
        CCSprite rankText, efficiencyText, scoreText, playerPicture, people;
        CCSprite backgroundEnding, firstTextEnding, secondTextEnding;
        /// <summary>
        /// tipoPlayer picks the portrait, the ending picture and whether the yeah sound is loaded.
        /// bossDestroyedNumber must be 1 to 6, or the constructor throws after the music players
        /// and sounds are created but before the boss and ending sprites exist.
        /// </summary>
        public StageEnd(string stageNumber, string tipoEnemy, string tipoPlayer, int bossDestroyedNumber)
        {
            numberStage = stageNumber;

            // Both players are only created here; BossSong starts the first and ShowEnding the
            // second. Being static fields, they replace whatever players an earlier StageEnd left
            // in Constants.
            Constants.suenaBackgroundBoss = MediaPlayer.Create(Application.Context, Resource.Raw.Musica_CinematicAction);
            Constants.suenaBackgroundEnd = MediaPlayer.Create(Application.Context, Resource.Raw.Musica_Ending);


            // Up to 30 effects can overlap, which matters when the danger sound repeats or
            // explosions fire together.
            mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();
            clearSound = mySoundPool.Load(Application.Context, Resource.Raw.Sonido_ClearSound, 2);
            explosion = mySoundPool.Load(Application.Context, Resource.Raw.Sonido_Explosion, 2);
            clash = mySoundPool.Load(Application.Context, Resource.Raw.Sonido_Clash, 2);
            danger = mySoundPool.Load(Application.Context, Resource.Raw.Sonido_Danger, 2);
            stageCleared = mySoundPool.Load(Application.Context, Resource.Raw.Sonido_StageCleared, 2);
            clearWord = mySoundPool.Load(Application.Context, Resource.Raw.Sonido_Button, 2);


            if (tipoPlayer == "blue_player")
                yeah = mySoundPool.Load(Application.Context, Resource.Raw.Sonido_Yeah, 2);


            // Labels start at scale 3 and opacity 0, and ShowFinish shrinks them to 1.7 while
            // fading in. Rows sit at 32, 39 and 46 percent of screenTop, the same Y values
            // UpdateInfoNumbers uses for the matching digits.
            float sizeScore = MainActivity.ConvertScreenSize(3f, "width");
            rankText = new CCSprite("Hud/EndLevel/rank" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 78f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 32f),
                AnchorPoint = Constants.mRight,
                Scale = sizeScore,
                Opacity = 0,
            };
            efficiencyText = new CCSprite("Hud/EndLevel/efficiency" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 78f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 39f),
                AnchorPoint = Constants.mRight,
                Scale = sizeScore,
                Opacity = 0,
            };
            scoreText = new CCSprite("Hud/EndLevel/score" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 78f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 46f),
                AnchorPoint = Constants.mRight,
                Scale = sizeScore,
                Opacity = 0,
            };
            // Starts at scale 0 and opacity 0; ShowWarning grows and fades it in.
            warningText = new CCSprite("Hud/EndLevel/danger" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 46f),
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 0
            };
            // Fully opaque but at scale 0, so it stays invisible until ShowWarning's action2 gives
            // it a size.
            warningBlur = new CCSprite("Hud/EndLevel/danger_blur" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 46f),
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            // The file is chosen by stage number plus language suffix; for stage "3" the path is
            // "Hud/EndLevel/Number/3" followed by the language and ".webp".
            messageCleared = new CCSprite("Hud/EndLevel/Number/" + stageNumber + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 87f),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = 0f,
                ScaleY = 0f,
                Opacity = 255
            };
            // Opacity 0 keeps the portrait hidden until ShowFinish fades it in 0.5 s after the
            // call.
            playerPortrait = new CCSprite("Hud/EndLevel/ImagePlayer/" + tipoPlayer + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 37f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 18f),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.22f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.3f, "height"),
                Opacity = 0
            };

            // Stage "5" shows an upright "chase_it" label instead of the "destroyed" label tilted
            // by -15.
            string text = stageNumber == "5" ? "chase_it" : "destroyed";
            int rotation = stageNumber == "5" ? 0 : -15;
            // Starts at scale 15 and zooms down to 2 in ShowFinish, a slam-in effect.
            destroyed = new CCSprite("Hud/EndLevel/" + text + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 54f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 63f),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(15f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(15f, "height"),
                Opacity = 0,
                Rotation = rotation
            };
            string destroyedBoss;
            // Maps the boss number to its area folder, e.g. 3 gives
            // "Mountains/Boss/boss_destroyed.webp".
            switch (bossDestroyedNumber)
            {
                case 1:
                    destroyedBoss = "Beach/Boss/boss_destroyed.webp";
                    break;
                case 2:
                    destroyedBoss = "Forest/Boss/boss_destroyed.webp";
                    break;
                case 3:
                    destroyedBoss = "Mountains/Boss/boss_destroyed.webp";
                    break;
                case 4:
                    destroyedBoss = "City/Boss/boss_destroyed.webp";
                    break;
                case 5:
                    destroyedBoss = "Space/Boss/boss_destroyed.webp";
                    break;
                case 6:
                    destroyedBoss = "Planet/Boss/boss_destroyed.webp";
                    break;
                default:
                    // Any number outside 1 to 6 aborts construction here.
                    throw new System.Exception("You code in something else I don't recognize.");
            }
            // Starts at scale 5; ShowFinish zooms it to the caller's sizeBossX and sizeBossY. Its
            // action queue also carries the delays that lead to ShowEnding and the records scene.
            destroyedEnemy = new CCSprite(destroyedBoss)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 74f),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(5f, "height"),
                Opacity = 0,
                Rotation = 0
            };

            //Ending
            people = new CCSprite("Ending/people.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = -20f,
                PositionY = -20f,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = MainActivity.ConvertScreenSize(2.3f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(2.3f, "height"),
                Opacity = 0
            };
            // The ending sprites are not added in AddedToScene; ShowEnding adds them at z 2 so
            // they cover the z 1 stage panel.
            firstTextEnding = new CCSprite("Ending/congrat_text" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 70f),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"),
                Opacity = 0
            };
            secondTextEnding = new CCSprite("Ending/over_text" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 49f),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(2.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(2.8f, "height"),
                Opacity = 0
            };
            backgroundEnding = new CCSprite("Ending/background.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = 0,
                PositionY = 0,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = MainActivity.ConvertScreenSize(2.4f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(3.1f, "height"),
                Opacity = 0
            };
            // Starts at 203 percent of screenRight, past the right edge, and opaque; ShowEnding
            // slides it to 76 percent.
            playerPicture = new CCSprite("Ending/" + tipoPlayer + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 203f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 18f),
                AnchorPoint = CCPoint.AnchorMiddle,
                ScaleX = MainActivity.ConvertScreenSize(1.7f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.7f, "width"),
                Opacity = 255
            };
        }
        /// <summary>
        /// Plays the final credits screen, then after 8 seconds swaps to the records music and
        /// pushes the records scene. Its sprites are added here, so it must run only once per
        /// StageEnd.
        /// </summary>
        public void ShowEnding(CommonScene commonScene)
        {
            // Marks the ending track as the one currently in use.
            MainActivity.myMusicString = "end";

            AddChild(backgroundEnding, 2);
            AddChild(firstTextEnding, 2);
            AddChild(secondTextEnding, 2);
            AddChild(playerPicture, 2);
            AddChild(people, 2);

            // Staggered entrance: background at once, people at 0.2 s, player picture sliding in
            // at 0.6 s, first text at 1.5 s, second text at 2.5 s, each taking 1 s.
            SequenceAnimationSprite(backgroundEnding, 1, false, new CCFiniteTimeAction[]
            {
                OpacityTo(1f, 255, "1.1"),
            });
            SequenceAnimationSprite(firstTextEnding, 1, false, new CCFiniteTimeAction[]
            {
                WaitAction(1.5f),
                OpacityTo(1f, 255, "1.1"),

            });
            SequenceAnimationSprite(secondTextEnding, 1, false, new CCFiniteTimeAction[]
            {
                WaitAction(2.5f),
                OpacityTo(1f, 255, "1.1"),
            });
            SequenceAnimationSprite(people, 1, false, new CCFiniteTimeAction[]
            {
                WaitAction(0.2f),
                OpacityTo(1f, 255, "1.1"),
            });
            SequenceAnimationSprite(playerPicture, 1, false, new CCFiniteTimeAction[]
            {
                WaitAction(0.6f),
                MoveTo(1f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 76f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 18f)), "1.1")
            });

            Constants.suenaBackgroundEnd.SetVolume(3.0f, 3.0f);
            // The ending track only starts when music is enabled in the menu.
            if (TextMenuLayer.music == true)
                Constants.suenaBackgroundEnd.Start();

            // Runs 8 s after ShowEnding starts, from destroyedEnemy's sequence below.
            CCCallFunc action1 = new CCCallFunc(delegate
            {

                // The ending player is released here, so a second ShowEnding on the same object
                // would use a released player.
                Constants.suenaBackgroundEnd.Stop();
                Constants.suenaBackgroundEnd.Release();

                // The records track is created fresh for each hand-off and set to loop.
                Constants.suenaBackgroundRecords = MediaPlayer.Create(Application.Context, Resource.Raw.Start_Records);
                Constants.suenaBackgroundRecords.SetVolume(0.65f, 0.65f);
                Constants.suenaBackgroundRecords.Looping = true;
                Constants.suenaBackgroundRecords.Start();

                // Score, rank, efficiency and lives are read from commonScene when the delegate
                // fires, 8 s after the call, not when ShowEnding starts.
                Director.PushScene(new PantallaRecords.RecordScene(GameView, commonScene.hudTexts.score, commonScene.playerInfo.rank,
                    commonScene.hudTexts.efficiency, commonScene.playerInfo.lives));
            });
            // destroyedEnemy only hosts the timer here; it must still be in the scene for action1
            // to fire.
            SequenceAnimationSprite(destroyedEnemy, 1, false, new CCFiniteTimeAction[]
            {
                WaitAction(8),
                action1
            });
        }
        /// <summary>
        /// Hides the stage panel by opacity only; scales stay as the animations left them, and the
        /// ending sprites are not touched.
        /// </summary>
        public void HideInformationEndStage()
        {
            playerPortrait.Opacity = 0;
            warningText.Opacity = 0;
            warningBlur.Opacity = 0;
            messageCleared.Opacity = 0;
            destroyed.Opacity = 0;
            rankText.Opacity = 0;
            efficiencyText.Opacity = 0;
            scoreText.Opacity = 0;
            destroyedEnemy.Opacity = 0;

            foreach (var item in listaRank)
                item.Opacity = 0;
            foreach (var item in listaScore)
                item.Opacity = 0;
            foreach (var item in listaEfficiency)
                item.Opacity = 0;
        }
        /// <summary>
        /// Plays the stage-cleared panel. The portrait and labels come in at 0.5 to 0.9 s, the
        /// digits appear once the rank label has faded in, and the wreck and label zoom in at once.
        /// On stage "6" it also schedules ShowEnding.
        /// </summary>
        public void ShowFinish(int rank, int efficiency, int score, float sizeBossX, float sizeBossY, CommonScene commonScene)
        {
            // A zero-length wait placed at the head of each panel sequence below.
            CCFiniteTimeAction wait = WaitAction(0);

            CCCallFunc action1 = new CCCallFunc(delegate
            {
                TextMenuLayer.PlayMySound(mySoundPool, stageCleared, 0.9f, 0.9f);
            });

            // Two sequences run on the portrait with the same 0.5 s delay, one moving it and one
            // playing the cleared sound and fading it in, so both effects start together.
            SequenceAnimationSprite(playerPortrait, 1, false, new CCFiniteTimeAction[]
            {
                wait,
                WaitAction(0.5f),
                MoveTo(0.15f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 37f)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 18f)), "1.1")
            });
            SequenceAnimationSprite(playerPortrait, 1, false, new CCFiniteTimeAction[]
            {
                wait,
                WaitAction(0.5f),
                action1,
                OpacityTo(0.1f, 255, "1.1")
            });

            // Draws all three values at 74 percent of screenRight, 4 percent apart per character,
            // on the label rows (32, 39, 46 percent).
            CCCallFunc action2 = new CCCallFunc(delegate
            {
                // Passing false for isRemoved rebuilds the list, so calling ShowFinish again
                // replaces the digits instead of stacking them.
                UpdateInfoNumbers(this, listaRank, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 74f)),
                    Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 32f)), rank, false, 255, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 4f)), CCPoint.AnchorMiddleLeft, true);

                UpdateInfoNumbers(this, listaEfficiency, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 74f)),
                    Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 39f)), efficiency, false, 255, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 4f)), CCPoint.AnchorMiddleLeft, true);

                UpdateInfoNumbers(this, listaScore, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 74f)),
                    Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 46f)), score, false, 255, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 4f)), CCPoint.AnchorMiddleLeft, true);
            });

            float sizeScore = MainActivity.ConvertScreenSize(1.7f, "width");
            // Rank, efficiency and score start at 0.7, 0.8 and 0.9 s, making the labels cascade.
            // Each gets one zoom track and one fade track.
            SequenceAnimationSprite(rankText, 1, false, new CCFiniteTimeAction[]
            {
                wait,
                WaitAction(0.7f),
                ZoomTo(0.15f, sizeScore, sizeScore, "1.1")
            });
            // action2 runs only after rank's 0.7 s wait and 0.1 s fade, so the digits appear about
            // 0.8 s in, all at once.
            SequenceAnimationSprite(rankText, 1, false, new CCFiniteTimeAction[]
            {
                wait,
                WaitAction(0.7f),
                OpacityTo(0.1f, 255, "1.1"),
                action2
            });
            SequenceAnimationSprite(efficiencyText, 1, false, new CCFiniteTimeAction[]
            {
                wait,
                WaitAction(0.8f),
                ZoomTo(0.15f, sizeScore, sizeScore, "1.1")
            });
            SequenceAnimationSprite(efficiencyText, 1, false, new CCFiniteTimeAction[]
            {
                wait,
                WaitAction(0.8f),
                OpacityTo(0.1f, 255, "1.1")
            });
            SequenceAnimationSprite(scoreText, 1, false, new CCFiniteTimeAction[]
            {
                wait,
                WaitAction(0.9f),
                ZoomTo(0.15f, sizeScore, sizeScore, "1.1")
            });
            SequenceAnimationSprite(scoreText, 1, false, new CCFiniteTimeAction[]
            {
                wait,
                WaitAction(0.9f),
                OpacityTo(0.1f, 255, "1.1")
            });

            // No explosion sound on stage "5", matching the "chase_it" label chosen in the
            // constructor.
            CCCallFunc action3 = new CCCallFunc(delegate
            {
                if (numberStage != "5")
                {
                    TextMenuLayer.PlayMySound(mySoundPool, explosion, 0.8f, 0.8f);
                }
                return;
            });

            // action3 closes both the label's and the wreck's 0.3 s zoom, so the explosion sound
            // plays twice at almost the same moment.
            SequenceAnimationSprite(destroyed, 1, false, new CCFiniteTimeAction[]
            {
                ZoomTo(0.3f, MainActivity.ConvertScreenSize(2f, "width"), MainActivity.ConvertScreenSize(2f, "height"), "1.1"),
                action3
            });
            SequenceAnimationSprite(destroyed, 1, false, new CCFiniteTimeAction[]
            {
                OpacityTo(0.1f, 255, "1.1")
            });
            SequenceAnimationSprite(destroyedEnemy, 1, false, new CCFiniteTimeAction[]
            {
                ZoomTo(0.3f, sizeBossX, sizeBossY, "1.1"),
                action3
            });
            SequenceAnimationSprite(destroyedEnemy, 1, false, new CCFiniteTimeAction[]
            {
               OpacityTo(0.1f, 255, "1.1")
            });

            // Only the last stage goes to the ending. Its 5 s wait plus ShowEnding's own 8 s means
            // the records scene arrives about 13 s after ShowFinish.
            if (numberStage == "6")
            {
                CCCallFunc action4 = new CCCallFunc(delegate
                {
                    ShowEnding(commonScene);
                });
                SequenceAnimationSprite(destroyedEnemy, 1, false, new CCFiniteTimeAction[]
                {
                    WaitAction(5.0f),
                    action4
                });
            }
        }
        /// <summary>
        /// Swaps the level music for the boss track once; later calls do nothing.
        /// </summary>
        public void BossSong()
        {
            if (onceBossSong == true)
            {
                // The flag is cleared even when music is off, so enabling music afterwards will
                // not start the boss track from here.
                onceBossSong = false;
                Constants.suenaBackgroundBoss.SetVolume(6.55f, 6.55f);
                if (TextMenuLayer.music == true)
                {
                    MainActivity.myMusicString = "boss";
                    // The level track is paused, not stopped, so its position is kept.
                    Constants.suenaBackground.Pause();
                    Constants.suenaBackgroundBoss.Start();
                }
            }
        }
        /// <summary>
        /// Runs the boss warning once: a repeating danger sound, a flashing text with a blur burst,
        /// and the HUD layers pushed aside for about 3 s.
        /// </summary>
        public void ShowWarning(HudTexts hudTexts, HudPlayerInfo playerInfo, HudLevelBar levelBar, HudEffects effects)
        {
            if (onceWarning == true)
            {
                CCCallFunc action1 = new CCCallFunc(delegate
                {
                    TextMenuLayer.PlayMySound(mySoundPool, danger, 0.8f, 0.8f);
                });

                // Sound track of 0.9 s, close to the 1.0 s length of the visual tracks below.
                SequenceAnimationSprite(warningText, 3, false, new CCFiniteTimeAction[]
                {
                    action1,
                    WaitAction(0.9f),

                });
                onceWarning = false;
                // Text fade track: in 0.4 s, hold 0.2 s, out 0.1 s, pause 0.3 s, 1.0 s in total.
                SequenceAnimationSprite(warningText, 3, false, new CCFiniteTimeAction[]
                {
                    OpacityTo(0.4f, 255, "1.1"),
                    WaitAction(0.2f),
                    OpacityTo(0.1f, 0, "1.1"),
                    WaitAction(0.3f),
                });
                // Zoom track with the same 0.4/0.2/0.1/0.3 timings as the fade track, so size and
                // opacity rise and fall together.
                SequenceAnimationSprite(warningText, 3, false, new CCFiniteTimeAction[]
                {
                    ZoomTo(0.4f, MainActivity.ConvertScreenSize(3f, "width"), MainActivity.ConvertScreenSize(3.5f, "height"), "1.1"),
                    WaitAction(0.2f),
                    ZoomTo(0.1f, 0f, 0f, "1.1"),
                    WaitAction(0.3f),
                });
                // Restores the blur's size and full opacity at the start of each burst, because
                // the fade track below leaves it at 0.
                CCCallFunc action2 = new CCCallFunc(delegate
                {
                    warningBlur.ScaleX = MainActivity.ConvertScreenSize(0.7f, "width");
                    warningBlur.ScaleY = MainActivity.ConvertScreenSize(0.7f, "height");
                    warningBlur.Opacity = 255;
                });
                // Collapses the blur after its burst so it is invisible until action2 runs again.
                CCCallFunc action3 = new CCCallFunc(delegate
                {
                    warningBlur.Scale = 0;
                });
                // Blur size track: 0.2 s wait, reset, 0.3 s grow, 0.5 s hold, collapse, 1.0 s in
                // total.
                SequenceAnimationSprite(warningBlur, 3, false, new CCFiniteTimeAction[]
                {
                    WaitAction(0.2f),
                    action2,
                    ZoomTo(0.3f, MainActivity.ConvertScreenSize(4f, "width"), MainActivity.ConvertScreenSize(4.5f, "height"), "1.1"),
                    WaitAction(0.5f),
                    action3,
                });
                // Blur fade track: fades out between 0.4 s and 0.6 s of each 1.0 s cycle, while
                // the blur is still growing or held.
                SequenceAnimationSprite(warningBlur, 3, false, new CCFiniteTimeAction[]
                {
                    WaitAction(0.4f),
                    OpacityTo(0.2f, 0, "1.1"),
                    WaitAction(0.4f),
                });
                // The text HUD moves to 35 percent of screenRight and has no return move, so it
                // stays there.
                SequenceAnimationLayer(hudTexts, 1, false, new CCFiniteTimeAction[]
                {
                    MoveTo(0.2f, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 35f)), 0, "5.2"),
                });
                // Player info, level bar and effects slide left by fixed amounts and return to 0
                // after 3 s.
                SequenceAnimationLayer(playerInfo, 1, false, new CCFiniteTimeAction[]
                {
                    MoveTo(0.2f, -280, 0, "5.2"),
                    WaitAction(3f),
                    MoveTo(0.2f, 0, 0, "5.2"),
                });
                SequenceAnimationLayer(levelBar, 1, false, new CCFiniteTimeAction[]
                {
                    MoveTo(0.2f, -250, 0, "5.2"),
                    WaitAction(3f),
                    MoveTo(0.2f, 0, 0, "5.2"),
                });
                SequenceAnimationLayer(effects, 1, false, new CCFiniteTimeAction[]
                {
                    MoveTo(0.2f, -250, 0, "5.2"),
                    WaitAction(3f),
                    MoveTo(0.2f, 0, 0, "5.2"),
                });
            }
        }
        /// <summary>
        /// Rebuilds the digit sprites for value in list on layer, or only removes them when
        /// isRemoved is true. opacity is the level the new digits fade to over 0.5 s.
        /// </summary>
        public void UpdateInfoNumbers(CCLayer layer, List<CCSprite> list, int posX, int posY, int value, bool isRemoved, byte opacity, int separation, CCPoint posicion, bool toRight)
        {
            if (isRemoved == false)
            {
                string path = "Hud/Numbers/Simple";
                float sizeX = MainActivity.ConvertScreenSize(2, "width");
                float sizeY = MainActivity.ConvertScreenSize(2, "height");
                // Old digits are removed first so repeated calls never leave two numbers
                // overlapping.
                removeSpriteCharacters(list);
                // The number is drawn from its decimal text; for example 1250 becomes four sprites
                // for "1", "2", "5" and "0", spaced by separation from posX.
                AddSpriteNumberOrLetters(layer, list, path, posX, posY, sizeX, sizeY, separation, 0.1f, 1f, value.ToString(), 0, "zoomKeep", 8,
                    posicion, toRight);
                // New digits get their own fade so they reach the requested opacity together.
                foreach (var item in list)
                {
                    SequenceAnimationSprite(item, 1, false, new CCFiniteTimeAction[]
                    {
                        OpacityTo(0.5f, opacity, "1.1")
                    });
                }
            }
            else
                removeSpriteCharacters(list);
        }
        /// <summary>
        /// Adds only the stage-end panel sprites, all at z 1; they stay hidden until ShowWarning or
        /// ShowFinish animates them.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();
            // The blur is added before the text at the same z, so the text draws over it.
            AddChild(warningBlur, 1);
            AddChild(warningText, 1);
            AddChild(messageCleared, 1);
            AddChild(playerPortrait, 1);
            AddChild(destroyedEnemy, 1);
            AddChild(destroyed, 1);
            AddChild(rankText, 1);
            AddChild(efficiencyText, 1);
            AddChild(scoreText, 1);
        }
    }
}
