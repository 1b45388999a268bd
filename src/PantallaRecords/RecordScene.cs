/*
 * Builds the records screen. It reads the stored best result from the "UserInfo" preferences, then
 * draws six leaderboard rows from a fixed list, followed by a "New score" row and an "Old score"
 * row, all on the text layer. Every row is ranked by one integer value: score times efficiency
 * divided by rank. The player's row takes the first slot that either the fresh result or the
 * stored best reaches. Only a fresh result that also beats the stored best is saved back. Tapping
 * the exit button plays an animation and then returns to the menu.
 */
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using CocosSharp;
using System;
using System.Collections.Generic;
using WingsSavior.Common;

namespace WingsSavior.PantallaRecords
{
    class RecordScene : CCScene
    {
        public ImageRecordLayer imageLayer;
        public TextRecordLayer textLayer;
        public SoundPool mySoundPoolMenu;
        public int buttonSound;
        /// <summary>
        /// Cleared on the first accepted tap, so the exit animation and scene change run only once.
        /// </summary>
        public bool canTouch = true;

        public RecordScene(CCGameView gameview, int  datoScore,
            int datoRank, int datoEfficiency, int datoVidas) : base(gameview)
        {
            MainActivity.myMusicString = "records";
            // Holds the click sound; it is released in the exit callback after the menu scene is
            // pushed.
            mySoundPoolMenu = new Android.Media.SoundPool.Builder().SetMaxStreams(30).Build();
            buttonSound = mySoundPoolMenu.Load(Android.App.Application.Context, Resource.Raw.mouse, 2);

            var prefs = Android.App.Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
            var prefEditor = prefs.Edit();
            // Defaults apply when nothing is stored yet: rank 99, score 0, position 7, efficiency
            // 100 and a best value of 0. With those defaults, any fresh result that beats a table
            // entry can take that entry's slot.
            int myRealRank = prefs.GetInt("Rank", 99);
            int myRealScore = prefs.GetInt("Score", 0);
            string myRealPosition = prefs.GetInt("Position",7).ToString();
            int myRealEfficiency = prefs.GetInt("Efficiency", 100);
            int myRealCalculation = prefs.GetInt("myCalculation", 0);

            imageLayer = new ImageRecordLayer();
            textLayer = new TextRecordLayer();
            AddLayer(imageLayer, 0);
            AddLayer(textLayer, 0);

            // These entries are ordered strongest first by score*efficiency/rank: 1386000, 235200,
            // 48500, 17066, 7600, 4177. The loop depends on this order, because it places the
            // player in the first row they match or beat.
            List <TableRecords> myTableRecords = new List<TableRecords>
            {
                new TableRecords
                {
                    Efficiency = 99,
                    Name = "King of the Universe",
                    Rank = 1,
                    Score = 14000,
                },
                new TableRecords
                {
                    Efficiency = 98,
                    Name = "Cluster Emperor",
                    Rank = 5,
                    Score = 12000,
                },
                new TableRecords
                {
                    Efficiency = 97,
                    Name = "Galaxy Governor",
                    Rank = 20,
                    Score = 10000,
                },
                new TableRecords
                {
                    Efficiency = 96,
                    Name = "Sun Master",
                    Rank = 45,
                    Score = 8000,
                },
                new TableRecords
                {
                    Efficiency = 95,
                    Name = "Moon Captain",
                    Rank = 75,
                    Score = 6000,
                },
                new TableRecords
                {
                    Efficiency = 94,
                    Name = "Earth Explorer",
                    Rank = 90,
                    Score = 4000,
                }
            };

            // The first row starts at the 69 mark taken from screenTop. Each later row drops by
            // the 7 mark, which gives six evenly spaced rows.
            int newHeight = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 69));
            int newPos = 1;
            // Stays "7" when the fresh result takes no slot, becomes the row number when it does,
            // and becomes "-" when the stored record takes the slot instead.
            int myLastPosition = 7;
            string myLastPosString = "7";
            // Integer ranking value for the fresh result. For example, score 5000, efficiency 90
            // and rank 30 give 5000*90/30 = 15000. That fails row 4's 17066 but passes row 5's
            // 7600.
            int score1 = datoScore * datoEfficiency / datoRank;
            // Guarantees that at most one row, the first qualifying one, becomes the player's row.
            bool putMe = true;
            foreach (TableRecords element in myTableRecords)
            {
                string name = element.Name;
                int scoreOrigin = element.Score;
                int rank = element.Rank;
                int eff = element.Efficiency;
                int myScore1 = scoreOrigin * eff / rank;

                // The fresh result takes this row only if it is at least this entry's value and at
                // least the stored best. Its values then replace the entry's for display. The
                // replaced entry is not pushed down, so the table stays at six rows. The old
                // record's position becomes "-" because it no longer holds a slot.
                if (score1 >= myScore1 && score1 >= myRealCalculation && (putMe))
                {
                    putMe = false;
                    name = "ME";
                    rank = datoRank;
                    scoreOrigin = datoScore;
                    eff = datoEfficiency;
                    myLastPosString = newPos.ToString();
                    myRealPosition = "-";
                    prefEditor.PutInt("Rank", rank);
                    prefEditor.PutInt("Score", scoreOrigin);
                    prefEditor.PutInt("Efficiency", eff);
                    prefEditor.PutInt("Position", newPos);
                    prefEditor.PutInt("myCalculation", score1);
                    // These saved values, including the ranking value, become the stored best that
                    // the next build of this scene compares against.
                    prefEditor.Apply();
                }
                else if (myRealCalculation >= myScore1 && putMe)
                {
                    putMe = false;
                    name = "ME";
                    scoreOrigin = myRealScore;
                    rank = myRealRank;
                    eff = myRealEfficiency;
                    myLastPosition = newPos;
                    myRealPosition = newPos.ToString();
                    myLastPosString = "-";
                }

                
                // Every row is drawn at the same height in the same order: background line,
                // position number, name, score, rank, efficiency, then a medal chosen from rank
                // and efficiency.
                textLayer.AddBackgroundLine(newHeight);
                textLayer.AddPositionNumber(newPos, newHeight);
                textLayer.AddName(name, newHeight);
                textLayer.UpdateScore(scoreOrigin, newHeight);
                textLayer.UpdateRank(rank, newHeight);
                textLayer.UpdateEfficiency(eff, newHeight);
                string medallaString = textLayer.GetMedal(rank, eff);
                CCSprite medalla = new CCSprite("PantallaRecords/" + medallaString,null)
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 58)),
                    PositionY = newHeight,
                    AnchorPoint = Common.Constants.mLeft,
                    ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(0.9f, "height")
                };
                textLayer.AddChild(medalla);
                // Move down for the next row and advance its position number.
                newHeight = newHeight-Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 7));
                newPos += 1;
            }

            ///////////////////////////////
            ////////NEW SCORE
            int scoreHeight = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 21));
            // Red label showing the fresh result's slot, "-" or "7", as set by the loop above.
            AddPositionLabel(textLayer,myLastPosString, scoreHeight, CCColor3B.Red);
            textLayer.AddBackgroundLine(scoreHeight);
            textLayer.AddName("New score", scoreHeight);
            textLayer.UpdateScore(datoScore, scoreHeight);
            textLayer.UpdateRank(datoRank, scoreHeight);
            textLayer.UpdateEfficiency(datoEfficiency, scoreHeight);
            string medallaString3 = textLayer.GetMedal(datoRank, datoEfficiency);
            
            // Uses the same x position, anchor and scale as the table medals, so it lines up in
            // their column.
            CCSprite medalla3 = new CCSprite("PantallaRecords/" + medallaString3 + ".webp", null);
            medalla3.BlendFunc = CCBlendFunc.NonPremultiplied;
            medalla3.PositionX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 58));
            medalla3.PositionY = scoreHeight;
            medalla3.AnchorPoint = Common.Constants.mLeft;
            medalla3.ScaleX = MainActivity.ConvertScreenSize(0.9f, "width");
            medalla3.ScaleY = MainActivity.ConvertScreenSize(0.9f, "height");
            textLayer.AddChild(medalla3, 1);

            /////////////////
            ///OLD SCORE///
            int myOldScoreHeight = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 14));
            // White label for the stored record. It shows its table slot, "-" once the fresh
            // result replaced it, or the stored Position (default 7) when neither took a slot.
            AddPositionLabel(textLayer, myRealPosition, myOldScoreHeight, CCColor3B.White);
            textLayer.AddBackgroundLine(myOldScoreHeight);
            textLayer.AddName("Old score", myOldScoreHeight);
            // These values were read before the loop, so this row still shows the previous record
            // even if it was just overwritten.
            textLayer.UpdateScore(myRealScore, myOldScoreHeight);
            textLayer.UpdateRank(myRealRank, myOldScoreHeight);
            textLayer.UpdateEfficiency(myRealEfficiency, myOldScoreHeight);
            string medallaString4 = textLayer.GetMedal(myRealRank, myRealEfficiency);

            CCSprite medalla4 = new CCSprite("PantallaRecords/" + medallaString4 + ".webp", null);
            medalla4.BlendFunc = CCBlendFunc.NonPremultiplied;
            medalla4.PositionX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 58));
            medalla4.PositionY = myOldScoreHeight;
            medalla4.AnchorPoint = Common.Constants.mLeft;
            medalla4.ScaleX = MainActivity.ConvertScreenSize(0.9f, "width");
            medalla4.ScaleY = MainActivity.ConvertScreenSize(0.9f, "height");
            textLayer.AddChild(medalla4, 1);


            var touchListener = new CCEventListenerTouchOneByOne();
            // Lets the touch carry on to other listeners. The handler acts only when the touch
            // lands inside the exit button's world-space bounds.
            touchListener.IsSwallowTouches = false;
            touchListener.OnTouchBegan = (touch, touchEvent) =>
            {
                var locationOnScreen = touch.LocationOnScreen;
                var node = touchEvent.CurrentTarget;
                var clickLocation = node.Layer.ScreenToWorldspace(locationOnScreen);
                var clickWithinNodeBounds = node.BoundingBoxTransformedToWorld.ContainsPoint(clickLocation);

                // canTouch is cleared before the animation starts, so further taps return false
                // while it plays.
                if (clickWithinNodeBounds && canTouch)
                {
                    canTouch = false;
                    Menu.TextMenuLayer.PlayMySound(mySoundPoolMenu, buttonSound, 0.3f, 0.3f);

                    // Runs last in the sequence. It pushes a new menu scene, releases the click
                    // pool, and restarts menu music only when the Music preference is 1, which is
                    // also its default.
                    CCCallFunc callFunc7 = new CCCallFunc(() =>
                    {
                        Director.PushScene(new MenuScene(gameview));
                        mySoundPoolMenu.Release();

                        if (prefs.GetInt("Music", 1) == 1)
                            MenuScene.StartMenuSong();
                    });
                    // Zooms the exit button to the 0.5 factor, waits, then zooms to 0.7. The scene
                    // change happens only when the sequence reaches callFunc7.
                    Common.Animations.SequenceAnimationSprite(textLayer.buttonExit, 1, false,
                        Common.Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(0.5f, "width"), MainActivity.ConvertScreenSize(0.5f,"height"), "5.2"),
                        Common.Animations.WaitAction(0.1f),
                        Common.Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(0.7f, "width"), MainActivity.ConvertScreenSize(0.7f, "height"), "5.2"),
                        callFunc7);

                    // The records background sound stops at the tap, before the animation ends and
                    // before any menu music starts.
                    Constants.suenaBackgroundRecords.Stop();
                    Constants.suenaBackgroundRecords.Release();
                    return true;
                }
                else
                    return false;
            };
            textLayer.buttonExit.AddEventListener(touchListener);
        }

        /// <summary>
        /// Places a position string on the given layer at z-order 1, at a fixed x taken from
        /// screenRight and the caller's y and colour. It is stretched more vertically than
        /// horizontally.
        /// </summary>
        private void AddPositionLabel(TextRecordLayer recordLayer, string myPosition, int posY, CCColor3B color)
        {
            CCLabel myLabel = new CCLabel(myPosition, "Fonts/SeymourOne_Regular.ttf",
                    60  , CCLabelFormat.SystemFont);
            myLabel.AnchorPoint = Common.Constants.mRight;
            myLabel.PositionX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 23));
            myLabel.PositionY = posY;
            myLabel.Color = color;
            myLabel.ScaleX = MainActivity.ConvertScreenSize(0.6f, "width");
            myLabel.ScaleY = MainActivity.ConvertScreenSize(1.2f, "height");
            recordLayer.AddChild(myLabel, 1);
        }
    }
}
