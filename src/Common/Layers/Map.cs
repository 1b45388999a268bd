/*
 * Shows an animated stage map on a CocosSharp layer, and later a results panel that decides
 * whether the player passed. The constructor loads two looping MediaPlayer tracks into shared
 * Constants fields and four SoundPool effects. It also builds hidden sprites for five map regions
 * and two buttons, which AddedToScene then attaches. ShowStage picks the region for the current
 * stage, and StageAnimation zooms the regions in and dims the given background. After a short
 * wait, AnimatePoints draws the route dots already reached, flies in the new ones through
 * AnimatePoint and reveals the stage label. ShowCheckScreen separately pops up a panel that counts
 * out rank and coins with UpdateInfoNumbers, then shows a passed or failed verdict.
 */
using Android.Media;
using CocosSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WingsSavior.Menu;
using static WingsSavior.Common.Animations;

namespace WingsSavior.Common.Layers
{
    /// <summary>
    /// Every transition here is driven by helpers reached through Animations
    /// (SequenceAnimationSprite, ZoomTo, MoveTo, OpacityTo, TintTo, WaitAction). Map itself is
    /// passed where a CCLayer is expected, in the UpdateInfoNumbers calls.
    /// </summary>
    public class Map : Animations
    {
        //Variables
        public int stage;
        /// <summary>
        /// Only the passed branch of ShowCheckScreen's verdict step sets this, to true, and nothing
        /// in this class sets it back to false. Once a check passes on this Map, it stays true.
        /// </summary>
        public bool goToFinalStage;
        /// <summary>
        /// Sound IDs returned by SoundPool.Load in the constructor. They only have meaning together
        /// with mySoundPool, which is why every PlayMySound call is given both.
        /// </summary>
        public int okCheck, failCheck, okResult, failResult;

        //Instance objets
        public SoundPool mySoundPool;
        /// <summary>
        /// Each ShowCheckScreen call builds new sprites and stores them here. The verdict callback
        /// reads these fields when it runs, so it acts on the sprites of the latest call.
        /// </summary>
        public CCSprite checkScreen, passedWord, failedWord;

        //Sprites
        CCSprite city, mountains, forest, beach, space;
        /// <summary>
        /// Both buttons are placed at the same spot, (78, 10), and start transparent. The verdict
        /// in ShowCheckScreen makes nextButton opaque on a pass and backButton on a fail, so the
        /// result decides which one is seen.
        /// </summary>
        public CCSprite nextButton, backButton;

        //Lists
        List<CCSprite> listaNumbersCoins = new List<CCSprite>();
        /// <summary>
        /// These two lists hold the digit sprites currently shown for coins and rank.
        /// UpdateInfoNumbers clears a list's old sprites before drawing new ones, so each list only
        /// ever carries the latest number.
        /// </summary>
        List<CCSprite> listaNumbersRank = new List<CCSprite>();

        //Constructor
        public Map(int stage)
        {
            //Variables
            this.stage = stage;
            // Every region sprite starts at scale 0 and opacity 0, so it stays invisible until
            // StageAnimation zooms it in and ShowStage makes one region opaque.
            float initialScale = 0;
            // One shared Y for all five regions, which therefore overlap on the same spot; only
            // the one ShowStage makes opaque is visible.
            float positionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 42);

            // Files
            Constants.suenaBackgroundMap = MediaPlayer.Create(Android.App.Application.Context, Resource.Raw.road_to_the_moon_20secs);
            // These players live in static Constants fields, so building a new Map replaces
            // whatever tracks were stored there. suenaBackgroundMap is only prepared here; nothing
            // in this class starts it.
            Constants.suenaBackgroundMap.SetVolume(0.3f, 0.3f);
            Constants.suenaBackgroundMap.Looping = true;

            // ShowCheckScreen starts this track when the panel opens, and the verdict step pauses
            // it. Looping keeps it going for however long the count takes.
            Constants.checkMusic = MediaPlayer.Create(Android.App.Application.Context, Resource.Raw.resonance_10secs);
            Constants.checkMusic.SetVolume(0.3f, 0.3f);
            Constants.checkMusic.Looping = true;

            // One pool serves all four effects and allows up to 30 streams at once. Each Load call
            // returns the integer ID that PlayMySound later needs.
            mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();
            okCheck = mySoundPool.Load(Android.App.Application.Context, Resource.Raw.check_point, 2);
            failCheck = mySoundPool.Load(Android.App.Application.Context, Resource.Raw.fail_coin, 2);
            okResult = mySoundPool.Load(Android.App.Application.Context, Resource.Raw.punch_07, 2);
            failResult = mySoundPool.Load(Android.App.Application.Context, Resource.Raw.fail_final, 2);

            // The five region sprites below differ only in their image file. All are centred at
            // (50, positionY) with the shared initialScale and opacity 0.
            city = new CCSprite("Hud/Map/city.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = positionY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = initialScale,
                ScaleY = initialScale,
                Opacity = 0,
            };

            mountains = new CCSprite("Hud/Map/mountains.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = positionY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = initialScale,
                ScaleY = initialScale,
                Opacity = 0,
            };

            forest = new CCSprite("Hud/Map/forest.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = positionY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = initialScale,
                ScaleY = initialScale,
                Opacity = 0,
            };

            beach = new CCSprite("Hud/Map/beach.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = positionY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = initialScale,
                ScaleY = initialScale,
                Opacity = 0,
            };

            space = new CCSprite("Hud/Map/space.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = positionY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = initialScale,
                ScaleY = initialScale,
                Opacity = 0,
            };

            // MainActivity.language is appended to the file name, so each language needs its own
            // next_stage and backButton images. nextButton is scaled to 1.3, against backButton's
            // 1.
            nextButton = new CCSprite("Hud/Map/next_stage" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 78),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 10),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(1.3f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.3f, "height"),
                Opacity = 0,
            };

            backButton = new CCSprite("Hud/Map/backButton" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 78),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 10),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(1, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1, "height"),
                Opacity = 0,
            };
        }

        /// <summary>
        /// Opens the results panel and plays it in timed steps. The panel zooms in over 0.5 s;
        /// then, after each 1 s wait, the rank appears, then the coins, then the verdict. A rank of
        /// 32 or lower and 4 or more coins each count as a pass, and both are needed. For example,
        /// rank 30 with 5 coins passes, while rank 33 with 10 coins, or rank 30 with 3 coins,
        /// fails. Every call builds new panel and word sprites and adds them to the layer.
        /// </summary>
        public void ShowCheckScreen(int rank, int coins)
        {
            // Horizontal shift used only for the coin digits when the language is "_es". Their
            // GiveMePercentage argument becomes 49 instead of 44; the rank digits are not shifted.
            int correctionX = 0; 
            if(MainActivity.language=="_es")
            {
                correctionX = 5;
            }

            // Stores a name built from the language in MainActivity.myMusicString, for example
            // "check_es.webp" for "_es". Nothing in this method reads it back.
            MainActivity.myMusicString = "check" + MainActivity.language + ".webp";
            // The music starts at once, before the panel's zoom, and runs until the verdict step
            // pauses it about 3.5 s later.
            Constants.checkMusic.Start();

            //Check screen
            checkScreen = new CCSprite("Hud/Map/check_coins_screen" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 42),
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0,
                ScaleY = 0,
                Opacity = 0,
            };
            // The panel and both words go in at z-order 5, above the regions and buttons (1), the
            // route dots (2) and the outer-space overlay (3). The panel starts at scale 0, the
            // words at scales 5 and 10, and all at opacity 0.
            AddChild(checkScreen, 5);

            //Failed word
            failedWord = new CCSprite("Hud/Map/failed" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 24),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(5, "width"),
                ScaleY = MainActivity.ConvertScreenSize(5, "height"),
                Opacity = 0,
            };
            AddChild(failedWord, 5);

            //Passed word
            passedWord = new CCSprite("Hud/Map/passed" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 24),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(10, "width"),
                ScaleY = MainActivity.ConvertScreenSize(10, "height"),
                Opacity = 0,
            };
            // The failed and passed words share the position (50, 24), so only the one the verdict
            // makes opaque is seen.
            AddChild(passedWord, 5);

            // myAction runs once the panel's 0.5 s zoom has finished. It then starts a second
            // sequence on the same panel sprite holding wait, rank, wait, coins, wait, verdict, so
            // all three steps are timed from the end of the zoom.
            CCCallFunc myAction = new CCCallFunc(() =>
            {
                // Rank step, about 1.5 s after the call: plays the okay or fail click against the
                // 32 threshold, then draws the rank digits at (44, 40).
                CCCallFunc myAction2 = new CCCallFunc(() =>
                {
                    // Rank
                    if (rank <= 32)
                    {
                        TextMenuLayer.PlayMySound(mySoundPool, okCheck, 0.4f, 0.4f);
                    }
                    else
                    {
                        TextMenuLayer.PlayMySound(mySoundPool, failCheck, 0.4f, 0.4f);
                    }
                    // Opacity 255 makes the digits fade fully in, and the spacing between digits
                    // is the GiveMePercentage value for 4 of the screen width. toRight is true
                    // here and false for the coins; it is passed on unchanged.
                    UpdateInfoNumbers(this, listaNumbersRank, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 44)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 40)), rank, false, 255, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 4)), CCPoint.AnchorMiddleRight, true);
                });

                // Coins step, about 2.5 s after the call: plays the click against the 4-coin
                // threshold, then draws the digits on row 34, shifted by correctionX for "_es".
                CCCallFunc myAction3 = new CCCallFunc(() =>
                {
                    // Coins
                    if (coins >= 4)
                    {
                        TextMenuLayer.PlayMySound(mySoundPool, okCheck, 0.4f, 0.4f);
                    }
                    else
                    {
                        TextMenuLayer.PlayMySound(mySoundPool, failCheck, 0.4f, 0.4f);
                    }
                    UpdateInfoNumbers(this, listaNumbersCoins, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 44+ correctionX)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 34)), coins, false, 255, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 4)), CCPoint.AnchorMiddleRight, false);
                });

                // Verdict step, about 3.5 s after the call: the 0.5 s zoom plus three 1 s waits.
                CCCallFunc myAction4 = new CCCallFunc(() =>
                {
                    // This test joins the same two thresholds as the rank and coin clicks with
                    // AND. The verdict passes only when both earlier clicks were the okay sound.
                    if (rank <= 32 && coins >= 4)
                    {
                        // Pass branch: plays okResult, shows the passed word and nextButton, hides
                        // the failed word and sets goToFinalStage. The passed word then zooms from
                        // its starting scale of 10 down to 2.0 over 0.5 s.
                        TextMenuLayer.PlayMySound(mySoundPool, okResult, 0.4f, 0.4f);
                        passedWord.Opacity = 255;
                        nextButton.Opacity = 255;
                        failedWord.Opacity = 0;
                        goToFinalStage = true;
                        SequenceAnimationSprite(passedWord, 1, false,
                            new CCFiniteTimeAction[]
                            {
                                    ZoomTo(0.5f,
                                           MainActivity.ConvertScreenSize(2.0f, "width"),
                                           MainActivity.ConvertScreenSize(2.0f, "height"), "1.1")

                            });
                    }
                    else
                    {
                        // Fail branch: plays at volume 1, louder than the 0.4 used for every other
                        // effect here. It then shows the failed word and backButton and hides
                        // nextButton.
                        TextMenuLayer.PlayMySound(mySoundPool, failResult, 1, 1);
                        failedWord.Opacity = 255;
                        passedWord.Opacity = 0;
                        nextButton.Opacity = 0;
                        backButton.Opacity = 255;
                        // The failed word zooms from its starting scale of 5 down to 2.0 over 0.5
                        // s, mirroring the pass animation.
                        SequenceAnimationSprite(failedWord, 1, false,
                            new CCFiniteTimeAction[]
                            {
                                    ZoomTo(0.5f,
                                           MainActivity.ConvertScreenSize(2.0f, "width"),
                                           MainActivity.ConvertScreenSize(2.0f, "height"), "1.1")

                            });

                    }
                    // Both branches reach this pause, so the check music only plays while the
                    // count is running.
                    Constants.checkMusic.Pause();
                });

                // This second sequence runs on checkScreen only after the first one has called
                // myAction, so the panel is already at full size when the waits begin.
                SequenceAnimationSprite(checkScreen, 1, false,
                    new CCFiniteTimeAction[]
                    {
                            WaitAction(1),
                            myAction2,
                            WaitAction(1),
                            myAction3,
                            WaitAction(1),
                            myAction4,
                    });
            });
            // The panel is made opaque immediately; only its scale is animated, from 0 up to 1.8
            // over 0.5 s, before myAction fires.
            checkScreen.Opacity = 255;
            SequenceAnimationSprite(checkScreen, 1, false,
                   new CCFiniteTimeAction[] 
                   {
                        ZoomTo(0.5f,
                                MainActivity.ConvertScreenSize(1.8f, "width"),
                                MainActivity.ConvertScreenSize(1.8f, "height"), "1.1"),
                        myAction,
                   });
        }

        /// <summary>
        /// Maps stage to a region and a label key: 1 beach, 2 forest, 3 mountains, 4 city, 5 space,
        /// and 6 the space region with the "planet_text" key. Any other value leaves every region
        /// hidden and passes an empty name on.
        /// </summary>
        public void ShowStage(CCSprite background)
        {
            // This name selects both the route layout in AnimatePoints and the label image
            // "Hud/Map/" + stageName + language + ".webp".
            string stageName = "";
            switch (stage)
            {
                case 1:
                    {
                        beach.Opacity = 255;
                        stageName = "beach_text";
                    }
                    break;
                case 2:
                    {
                        forest.Opacity = 255;
                        stageName = "forest_text";
                    }
                    break;
                case 3:
                    {
                        mountains.Opacity = 255;
                        stageName = "mountains_text";
                    }
                    break;
                case 4:
                    {
                        city.Opacity = 255;
                        stageName = "city_text";
                    }
                    break;
                case 5:
                    {
                        space.Opacity = 255;
                        stageName = "space_text";
                    }
                    break;
                // Stage 6 reuses the space region image. It differs from stage 5 only through the
                // "planet_text" key, which in AnimatePoints adds the planet route, the cleared
                // outer-space overlay and the planet image.
                case 6:
                    {
                        space.Opacity = 255;
                        stageName = "planet_text";
                    }
                    break;
                default:
                    break;
            }
            // StageAnimation is called for every stage value, including one that matched no case.
            StageAnimation(background, stageName);
        }

        //Animations
        public void StageAnimation(CCSprite background, string stageName)
        {
            //Sprites animations
            SequenceAnimationSprite(space, 1, false,
                   new CCFiniteTimeAction[]{

                               ZoomTo(0.5f,
                               MainActivity.ConvertScreenSize(1.2f, "width"),
                               MainActivity.ConvertScreenSize(1.2f, "height"), "1.1"),
                   });

            // All five regions, including space just above, get the same zoom to 1.2 over 0.5 s.
            // Only the region ShowStage made opaque is seen; the others grow while transparent.
            SequenceAnimationSprite(forest, 1, false,
                new CCFiniteTimeAction[]{

                            ZoomTo(0.5f,
                            MainActivity.ConvertScreenSize(1.2f, "width"),
                            MainActivity.ConvertScreenSize(1.2f, "height"), "1.1"),
                });

            SequenceAnimationSprite(mountains, 1, false,
                new CCFiniteTimeAction[]{

                            ZoomTo(0.5f,
                            MainActivity.ConvertScreenSize(1.2f, "width"),
                            MainActivity.ConvertScreenSize(1.2f, "height"), "1.1"),
                });

            SequenceAnimationSprite(city, 1, false,
                  new CCFiniteTimeAction[]{

                                ZoomTo(0.5f,
                                MainActivity.ConvertScreenSize(1.2f, "width"),
                                MainActivity.ConvertScreenSize(1.2f, "height"), "1.1"),
                  });

            SequenceAnimationSprite(beach, 1, false,
              new CCFiniteTimeAction[]{

                            ZoomTo(0.5f,
                            MainActivity.ConvertScreenSize(1.2f, "width"),
                            MainActivity.ConvertScreenSize(1.2f, "height"), "1.1"),
              });

            // Darkens the passed background to RGB 75, 75, 75 over 0.5 s so the map stands out. A
            // separate sequence on the same background, below, supplies the delay before the route
            // is drawn.
            SequenceAnimationSprite(background, 1, false,
                new CCFiniteTimeAction[]{

                      TintTo(0.5f, 75, 75, 75, "1.1"),
                });

            // Wrapping AnimatePoints in a CCCallFunc lets it run from the action sequence after a
            // 0.6 s wait, just after the 0.5 s zoom and tint have finished.
            CCCallFunc myAction = new CCCallFunc(() =>
            {
                AnimatePoints(stageName);
            });
            SequenceAnimationSprite(background, 1, false,
                new CCFiniteTimeAction[]{

                            WaitAction(0.6f),
                            myAction,
                });
        }

        /// <summary>
        /// Draws the route for stageName. It shows a start label, draws the dots already earned at
        /// once, animates the new dots in through AnimatePoint, and moves the stage label onto the
        /// map after waitFor seconds. Each case of the switch sets the label target (firstPosX,
        /// firstPosY), the delay waitFor, and the two dot lists. Every X in every case, including
        /// the label target, has correction added.
        /// </summary>
        public void AnimatePoints(string stageName)
        {
            //Sprite
            CCSprite startText = new CCSprite("Hud/Map/start_text" + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 19),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 17),
                AnchorPoint = Constants.mLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.3f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.3f, "height"),
                Opacity = 255,
            };
            // A new start label is added each time this runs. Constants.mLeft anchors it at (19,
            // 17), so that point is its left side rather than its centre.
            AddChild(startText, 2);

            //Variables
            int firstPosX = 0;
            int firstPosY = 0;
            // Horizontal offset added to every route X below, so the whole route and label shift
            // right together. Convert.ToInt32 rounds the GiveMePercentage result to the nearest
            // whole number.
            int correction = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 8));
            // Pairs of [x, y]: index 0 is X and index 1 is Y, so each inner list needs at least
            // two items. activePoints holds floats drawn at once; nextPoints holds rounded ints
            // that AnimatePoint animates one by one.
            List<List<float>> activePoints = null;
            List<List<int>> nextPoints = null;
            // Seconds before the label moves in. Each case sets it near the end of the new dots'
            // animation. Forest, for example, has 4 new dots started 0.5 s apart: the last starts
            // at 1.5 s and ends its 0.5 s move at 2.0 s, before the label leaves at 2.2 s.
            float waitFor = 0;

            switch (stageName)
            {
                // Forest: 3 dots shown at once and 4 new ones; the label goes to (32, 47) plus
                // correction.
                case "forest_text":
                    {
                        firstPosX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 32)) + correction;
                        firstPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 47));
                        waitFor = 2.2f;
                        activePoints = new List<List<float>>
                        {
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 29) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 21)},//21
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 32) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 24)},//22
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 37) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 27)},//23
                        };
                        nextPoints = new List<List<int>>
                        {
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 37)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 31))}, //24
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 30)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 33))}, //25
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 29)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 37))}, //26
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 35)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 41))}, //27
                        };
                    }
                    break;
                // City: 8 shown dots and 5 new. The last new dot starts at 2.0 s and finishes its
                // move at 2.5 s, the same moment waitFor releases the label.
                case "city_text":
                    {
                        firstPosX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 61)) + correction;
                        firstPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 56));
                        waitFor = 2.5f;
                        activePoints = new List<List<float>>
                        {
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 29) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 21)},//21
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 32) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 24)},//22
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 37) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 27)},//23
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 35) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 31)},//28
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 28) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 33)},//29
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 26) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 37)},//30
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 26) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 43)},//31
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 19) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 45)},//32
                        };
                        nextPoints = new List<List<int>>
                        {
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 23)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 51))}, //33
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 30)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 53))}, //34
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 37)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 52))}, //35
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 44)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 51))}, //36
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 53)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 48))}, //37
                        };
                    }
                    break;
                // Beach: activePoints is an empty list, so the foreach below adds nothing and the
                // route consists only of the 3 new dots. Their last move ends at 1.5 s, before the
                // label follows at 2.0 s.
                case "beach_text":
                    {
                        firstPosX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 38)) + correction;
                        firstPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 32));
                        waitFor = 2.0f;
                        activePoints = new List<List<float>>
                        {
                        };
                        nextPoints = new List<List<int>>
                        {
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 29)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 23))}, //23
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 32)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 24))}, //24
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 37)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 27))}, //25

                        };
                    }
                    break;
                // Mountains: its first three shown dots use the same coordinates as forest's. It
                // has 6 shown and 3 new dots; the last new dot's move ends at 1.5 s, and waitFor
                // is 1.7 s.
                case "mountains_text":
                    {
                        firstPosX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 28)) + correction;
                        firstPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 58));
            waitFor = 1.7f;
                        activePoints = new List<List<float>>
                        {
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 29) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 21)},//21
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 32) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 24)},//22
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 37) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 27)},//23
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 35) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 31)},//28
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 28) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 33)},//29
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 26) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 37)},//30
                        };
                        nextPoints = new List<List<int>>
                        {
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 26)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 43))}, //31
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 19)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 45))}, //32
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 21)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 49))}, //33
                        };
                    }
                    break;
                // Space: 15 shown and 4 new dots. The last new dot starts at 1.5 s and ends its
                // move at 2.0 s, after waitFor's 1.7 s, so the label starts moving while that dot
                // is still travelling.
                case "space_text":
                    {
                        firstPosX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 76)) + correction;
                        firstPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 58));
            waitFor = 1.7f;
                        activePoints = new List<List<float>>
                        {
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 29) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 21)},//21
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 32) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 24)},//22
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 37) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 27)},//23
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 35) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 31)},//28
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 28) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 33)},//29
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 26) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 37)},//30
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 26) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 43)},//31
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 19) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 45)},//32
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 23) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 51)},//33
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 35) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 53)},//34
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 37) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 52)},//35
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 44) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 51)},//36
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 53) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 48)},//37
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 61) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 46)},//38
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 65) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 41)},//39
                        };
                        nextPoints = new List<List<int>>
                        {
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 75)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 44))}, //40
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 78)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 48))}, //41
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 75)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 51))}, //42
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 75)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 55))}, //43
                        };
                    }
                    break;
                // Planet: 20 shown and 3 new dots, with the label target at (28, 66). This is the
                // only case that adds a sprite of its own.
                case "planet_text":
                    {
                        firstPosX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 28)) + correction;
                        firstPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 66));
            waitFor = 1.7f;
                        activePoints = new List<List<float>>
                        {
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 29) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 21)},//21
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 32) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 24)},//22
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 37) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 27)},//23
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 35) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 31)},//28
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 28) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 33)},//29
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 26) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 37)},//30
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 26) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 43)},//31
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 19) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 45)},//32
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 23) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 51)},//33
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 35) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 53)},//34
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 37) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 52)},//35
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 44) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 51)},//36
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 53) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 48)},//37
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 61) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 46)},//38
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 65) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 41)},//39
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 75) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 44)},//40
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 78) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 48)},//41
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 75) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 51)},//42
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 75) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 55)},//43
                        new List<float> {MainActivity.GiveMePercentage(MainActivity.screenRight, 75) + correction, MainActivity.GiveMePercentage(MainActivity.screenTop, 58)},//44
                        };
                        nextPoints = new List<List<int>>
                        {
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 68)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 65))}, //45
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 61)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 66))}, //46
                        new List<int> {Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 53)) + correction, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 67))}, //47
                        };

                        //Sprite
                        CCSprite outerSpace = new CCSprite("Hud/Map/outer_space_cleared.webp")
                        {
                            BlendFunc = CCBlendFunc.NonPremultiplied,
                            PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 80),
                            PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 63),
                            AnchorPoint = Constants.mMiddle,
                            ScaleX = MainActivity.ConvertScreenSize(0.5f, "width"),
                            ScaleY = MainActivity.ConvertScreenSize(0.5f, "height"),
                            Opacity = 255,
                        };
                        // The cleared outer-space image sits at z 3, at the same position and
                        // scale as outerSpaceActivated (z 2) added after the switch. For this
                        // stage it is therefore drawn above that image once it fades in.
                        AddChild(outerSpace, 3);
                    }
                    break;
                default:
                    break;
            }

            // Dots already earned appear immediately at scale 2.5 and full opacity, at z 2, with
            // no animation.
            foreach (var point in activePoints)
            {
                // These dots use the float coordinates as they are; only nextPoints are rounded to
                // ints.
                CCSprite activePoint = new CCSprite("Hud/Map/point.webp")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = point[0],
                    PositionY = point[1],
                    AnchorPoint = Constants.mMiddle,
                    ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"),
                    Opacity = 255,
                };
                AddChild(activePoint, 2);
            }

            // AnimatePoint is async and is not awaited, so this method carries straight on to
            // build the label and area images while the dots appear 500 ms apart. The only link
            // between the dot timing and the label timing is waitFor.
            AnimatePoint(nextPoints);


            // Area activated
            CCSprite outerSpaceActivated = new CCSprite("Hud/Map/outer_space_image.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 80),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 63),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.5f, "height"),
                Opacity = 0,
            };
            // Added for every stage at opacity 0. Only the space and planet branches at the end
            // fade it in; for every other stage it stays invisible.
            AddChild(outerSpaceActivated, 2);

            // Area activated planet
            CCSprite planetActivated = new CCSprite("Hud/Map/planet_image.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 28),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 70),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.5f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.5f, "height"),
                Opacity = 0,
            };
            // Planet image at (28, 70), also added for every stage at opacity 0; only
            // "planet_text" fades it in.
            AddChild(planetActivated, 2);

            // Text
            CCSprite localizationText = new CCSprite("Hud/Map/" + stageName + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 47),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 44),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(25, "width"),
                ScaleY = MainActivity.ConvertScreenSize(25, "height"),
                Opacity = 0,
            };
            // The label starts at (47, 44), at scale 25 and transparent. For an unmatched stage
            // the name is empty, so the path becomes "Hud/Map/" plus the language plus ".webp".
            AddChild(localizationText, 2);

            // Three sequences with the same WaitAction(waitFor) run side by side. After the wait,
            // the label moves to (firstPosX, firstPosY), shrinks to 1.3 and fades in together: the
            // move and zoom take 0.5 s, the fade 0.3 s.
            SequenceAnimationSprite(localizationText, 1, false,
                    new CCFiniteTimeAction[]
                    {
                        WaitAction(waitFor),
                        MoveTo(0.5f,
                        firstPosX,
                        firstPosY, "1.1")
                    });

            SequenceAnimationSprite(localizationText, 1, false,
                    new CCFiniteTimeAction[]
                    {
                        WaitAction(waitFor),
                        ZoomTo(0.5f,
                                MainActivity.ConvertScreenSize(1.3f, "width"),
                                MainActivity.ConvertScreenSize(1.3f, "height"), "1.1")
                    });

            // The trailing 0.5 s wait only extends this sequence; nothing is chained after it.
            SequenceAnimationSprite(localizationText, 1, false,
                new CCFiniteTimeAction[]
                {
                        WaitAction(waitFor),
                        OpacityTo(0.3f, 255, "1.1"),
                        WaitAction(0.5f),
                });

            // Space reveals the outer-space image; planet reveals both that and the planet image.
            // Both use the label's waitFor, so they appear with the label.
            if (stageName == "space_text")
            {
                SequenceAnimationSprite(outerSpaceActivated, 1, false,
                    new CCFiniteTimeAction[]
                    {
                        WaitAction(waitFor),
                        OpacityTo(0.3f, 255, "1.1"),
                        WaitAction(0.5f),
                    });
            }
            else if (stageName == "planet_text")
            {
                SequenceAnimationSprite(outerSpaceActivated, 1, false,
                    new CCFiniteTimeAction[]
                    {
                        WaitAction(waitFor),
                        OpacityTo(0.3f, 255, "1.1"),
                        WaitAction(0.5f),
                    });
                SequenceAnimationSprite(planetActivated, 1, false,
                    new CCFiniteTimeAction[]
                    {
                        WaitAction(waitFor),
                        OpacityTo(0.3f, 255, "1.1"),
                        WaitAction(0.5f),
                    });
            }
        }

        /// <summary>
        /// Animates each target in turn. A dot is added at (50, 56) at scale 25 and transparent,
        /// then in parallel it moves to the target and shrinks to 2.5 over 0.5 s, and fades in over
        /// 0.3 s. The 500 ms await between dots staggers their start times: four dots, for example,
        /// start at 0, 0.5, 1.0 and 1.5 s.
        /// </summary>
        private async Task AnimatePoint(List<List<int>> nextPoints)
        {
            foreach (var nextPoint in nextPoints)
            {
                CCSprite activePoint = new CCSprite("Hud/Map/point")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 56),
                    AnchorPoint = Constants.mMiddle,
                    ScaleX = MainActivity.ConvertScreenSize(25, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(25, "height"),
                    Opacity = 0,
                };
                // Each dot is added at z 2, the same level as the dots drawn at once, and stays on
                // the layer after its animation.
                AddChild(activePoint, 2);

                // The move, zoom and fade are three separate sequences started in the same pass,
                // so they run together rather than one after another.
                SequenceAnimationSprite(activePoint, 1, false,
                new CCFiniteTimeAction[]
                {
                        MoveTo(0.5f,
                        nextPoint[0],
                        nextPoint[1], "1.1")
                });

                SequenceAnimationSprite(activePoint, 1, false,
                    new CCFiniteTimeAction[]
                    {
                        ZoomTo(0.5f,
                                MainActivity.ConvertScreenSize(2.5f, "width"),
                                MainActivity.ConvertScreenSize(2.5f, "height"), "1.1")

                    });

                SequenceAnimationSprite(activePoint, 1, false,
                new CCFiniteTimeAction[]
                {
                        OpacityTo(0.3f, 255, "1.1"),
                });
                // The await only staggers when each dot starts. Each dot's own motion runs in the
                // action system, not in this loop.
                await Task.Delay(500);
            }
        }

        /// <summary>
        /// With isRemoved false, clears the list and draws value as digit sprites from
        /// "Hud/Numbers/Simple" at scale 2, then fades each sprite to the given opacity over 0.5 s.
        /// With isRemoved true, it only clears the list. For example, value 27 becomes the text
        /// "27", two characters. The sprites are added to the layer that is passed in, which both
        /// calls here set to this.
        /// </summary>
        public void UpdateInfoNumbers(CCLayer layer, List<CCSprite> list, int posX, int posY, int value, bool isRemoved, byte opacity, int separation, CCPoint posicion, bool toRight)
        {
            //Add numbers
            if (!isRemoved)
            {
                string path = "Hud/Numbers/Simple";
                float scaleX = MainActivity.ConvertScreenSize(2, "width");
                float scaleY = MainActivity.ConvertScreenSize(2, "height");
                // Clearing first keeps the digits of an earlier value, say "105", from staying on
                // screen beneath a new "27".
                removeSpriteCharacters(list);
                // The last four arguments (the spacing, the "zoomKeep" mode with 10, the anchor
                // and toRight) are handed to AddSpriteNumberOrLetters just as the caller supplied
                // them.
                AddSpriteNumberOrLetters(layer, list, path, posX, posY, scaleX, scaleY, separation, 0.1f, 1, Convert.ToString(value), 0, "zoomKeep", 10, posicion, toRight);

                // Fades whatever sprites the list holds once AddSpriteNumberOrLetters returns, so
                // every newly drawn digit reaches the requested opacity together.
                foreach (var number in list)
                {
                    SequenceAnimationSprite(number, 1, false,
                        new CCFiniteTimeAction[]
                        {
                        OpacityTo(0.5f, opacity, "1.1"),
                        });
                }
            }
            else
            {
                // Removal uses the same helper as the first step of the add path, so the list ends
                // up without the old digits in both branches.
                removeSpriteCharacters(list);
            }
        }

        /// <summary>
        /// Attaches the region and button sprites built in the constructor, all at z 1, below the
        /// route dots (2), the cleared outer-space overlay (3) and the check panel (5).
        /// base.AddedToScene runs first, then the children are added.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();

            AddChild(city, 1);
            AddChild(mountains, 1);
            AddChild(forest, 1);
            AddChild(beach, 1);
            AddChild(space, 1);
            AddChild(nextButton, 1);
            AddChild(backButton, 1);
        }
    }
}
