/*
 * Builds the high-score screen layer. The constructor makes fixed decoration, and each row is
 * drawn by calling AddBackgroundLine, AddPositionNumber, AddName and the UpdateScore, UpdateRank
 * and UpdateEfficiency methods with that row's vertical position. Numbers are drawn by
 * UpdateInfoNumbers as one image sprite per character. It keeps every sprite in one of the
 * per-column lists, so they can later be passed to removeSpriteCharacters. GetMedal maps a rank
 * and efficiency pair to a medal image name.
 */
using Android.Media;
using CocosSharp;
using System;
using System.Collections.Generic;
using WingsSavior.Common;

namespace WingsSavior.PantallaRecords
{
    class TextRecordLayer : Animations
    {       
        public CCSprite buttonExit;
        public CCSprite lineName;
        public CCSprite posNumber;

        public List<CCSprite> listaLetters = new List<CCSprite>();
        /// <summary>
        /// Each list collects the digit sprites UpdateInfoNumbers creates for its column; nothing
        /// here clears them, so they keep growing across calls.
        /// </summary>
        public List<CCSprite> listaScore = new List<CCSprite>();
        public List<CCSprite> listaRank = new List<CCSprite>();
        public List<CCSprite> listaEfficiency = new List<CCSprite>();

       

        public TextRecordLayer()
        {
            buttonExit = new CCSprite("PantallaRecords/exit"+MainActivity.language+".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 12f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 92f),
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(0.7f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.7f, "height"),
            };          

            lineName = new CCSprite("PantallaRecords/line_name_new.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = 0,
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 21f),
                AnchorPoint = CCPoint.AnchorMiddleLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1f, "height"),
                Opacity = 255
            };
            AddChild(lineName);
            // Reassigning lineName does not remove the first sprite, which stays a child; the
            // field ends up pointing only at this lower line at 14% of screen height, while the
            // other stays at 21%.
            lineName = new CCSprite("PantallaRecords/line_name.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = 0,
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 14),
                AnchorPoint = CCPoint.AnchorMiddleLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1f, "height"),
                Opacity = 255
            };
            AddChild(lineName);
        }

        public List<TableRecords> ShowTopTenUsers(List<TableRecords> listRecords)
        {
            return listRecords;
        }

        /// <summary>
        /// Both sprites share the x at 69% of the screen width and a lower-left anchor; the rank
        /// strip sits 2% of the screen height below posY and the efficiency strip at posY.
        /// </summary>
        public void AddBackgroundLine(float posY)
        {
            float xBack = MainActivity.GiveMePercentage(MainActivity.screenRight, 69f);

            CCSprite background = new CCSprite("PantallaRecords/rank_name"+MainActivity.language+".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = xBack,
                PositionY = posY - MainActivity.GiveMePercentage(MainActivity.screenTop, 2f),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.2f, "height"),
                Opacity = 255
            };

            CCSprite backname = new CCSprite("PantallaRecords/eff_name.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = xBack,
                PositionY = posY,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.2f, "height"),
                Opacity = 255
            };

            // Adding backname first means background, added after it at the same default z-order,
            // is drawn over it where they overlap.
            AddChild(backname);
            AddChild(background);
        }

        public void AddPositionNumber(int number, float posY)
        {

            // The image path has no extension and is built from the number, e.g. 3 gives
            // PantallaRecords/Positions/3; the posNumber field only keeps the sprite from the
            // latest call.
            posNumber = new CCSprite("PantallaRecords/Positions/"+ number)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight,19f),
                PositionY = posY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = MainActivity.ConvertScreenSize(1.6f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.6f, "height"),
            };
            AddChild(posNumber,1);
        }

        public void AddName(string nameString, float posY)
        {
            // Font size is the GiveMePercentage result rounded by Convert.ToInt32, which rounds
            // halves to even, e.g. 32.4 becomes 32.
            CCLabel labelName = new CCLabel(nameString, "Fonts/PTSans-Regular.ttf", Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 3)), CCLabelFormat.SystemFont);
            labelName.AnchorPoint = Constants.mLeft;
            labelName.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 28f);
            labelName.PositionY = posY - MainActivity.GiveMePercentage(MainActivity.screenTop, 2f);
            labelName.Color = CCColor3B.Black;
            AddChild(labelName,1);
            // A second white copy of the name, 2 units higher than the black one and added after
            // it, leaves the black label showing as a shadow beneath it.
            CCLabel labelName2 = new CCLabel(nameString, "Fonts/PTSans-Regular.ttf", Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 3)), CCLabelFormat.SystemFont);
            labelName2.AnchorPoint = Constants.mLeft;
            labelName2.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 28f);
            labelName2.PositionY = posY - MainActivity.GiveMePercentage(MainActivity.screenTop, 2f)+2;
            labelName2.Color = CCColor3B.White;
            AddChild(labelName2,1);
        }

        /// <summary>
        /// Lower rank numbers earn better medals across the bands 68–79, 54–67, 38–53, 10–37 and
        /// 1–9, with efficiency choosing between two medals in each band; anything outside 1–79
        /// gets medal_earth. Rank 5 with efficiency 97 gives medal_universe, and rank 60 with 95
        /// misses the 71–80 check and gives medal_moon.
        /// </summary>
        public string GetMedal (int rank, int efficiency)
        {
            string medalString = "";
            // Each unbraced inner if owns its own else, so every following else if attaches to the
            // outer rank test, and every path assigns medalString before the return.
            if (rank < 80 && rank >= 68)
                if (efficiency <= 70)
                {
                    medalString = "medal_earth";
                }
                else
                {
                    medalString = "medal_moon";
                }
            else if (rank < 68 && rank >= 54)
                if (efficiency > 70 && efficiency <= 80)
                {
                    medalString = "medal_sun";
                }
                else
                {
                    medalString = "medal_moon";
                }
            else if (rank < 54 && rank >= 38)
                if (efficiency > 80 && efficiency <= 90)
                {
                    medalString = "medal_galaxy";
                }
                else
                {
                    medalString = "medal_sun";
                }
            else if (rank < 38 && rank >= 10)
                if (efficiency > 90 && efficiency <= 95)
                {
                    medalString = "medal_cluster";
                }
                else
                {
                    medalString = "medal_galaxy";
                }
            else if (rank < 10 && rank >= 1)
                if (efficiency > 95 )
                {
                    medalString = "medal_universe";
                }
                else
                {
                    medalString = "medal_cluster";
                }
            else
            {
                medalString = "medal_earth";
            }

            return medalString;
        }

        protected override void AddedToScene()
        {
            base.AddedToScene();
            // The exit button is attached here rather than in the constructor, so it is added
            // after the two constructor lines and drawn above them at equal z-order.
            AddChild(buttonExit);
        }

        /// <summary>
        /// Score digits start at 25% of the width, 1% of the screen height above posY, spaced 3% of
        /// the width apart; rank below is the one column shifted down instead of up.
        /// </summary>
        public void UpdateScore(int value, int posY)
        {
            float valRight =  MainActivity.GiveMePercentage(MainActivity.screenRight, 25f);
            UpdateInfoNumbers(this, listaScore, Convert.ToInt32(valRight), posY+Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 1f)), value.ToString(), false, 255 ,Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 3f)), Constants.mLeft, false, "score");
        }
        public void UpdateRank(int value, int posY)
        {
            float valRight = MainActivity.GiveMePercentage(MainActivity.screenRight, 76f);
            UpdateInfoNumbers(this, listaRank, Convert.ToInt32(valRight), posY-Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 1f)), value.ToString(), false, 255 ,Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 2f)), Constants.mLeft, false, "rank");
        }
        public void UpdateEfficiency(int value, int posY)
        {
            float valRight = MainActivity.GiveMePercentage(MainActivity.screenRight, 74f);
            UpdateInfoNumbers(this, listaEfficiency, Convert.ToInt32(valRight), posY+Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 1f)), value.ToString(), false, 255 ,Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 2f)), Constants.mLeft, false, "efficiency");
        }


        /// <summary>
        /// With isRemoved false it turns value into sprites, one per character, from a folder
        /// chosen by type; with isRemoved true it only passes list to removeSpriteCharacters.
        /// </summary>
        public void UpdateInfoNumbers( CCLayer layer ,List<CCSprite> list, int posX, int posY, string value, bool isRemoved, byte opacity, int separation, CCPoint posicion, bool toRight, string type)
        {
            if (!isRemoved)
            {
                float scaleX;
                float scaleY;


                string folder = "";
                // Only the exact string score selects the Simple folder at scale 1.2; every other
                // type, including rank and efficiency, uses Simple2 at scale 1.
                if (type == "score")
                {
                    folder = "PantallaRecords/Simple";
                    scaleX = MainActivity.ConvertScreenSize(1.2f, "width");
                    scaleY = MainActivity.ConvertScreenSize(1.2f, "height");
                }
                else
                {
                    folder = "PantallaRecords/Simple2";
                    scaleX = MainActivity.ConvertScreenSize(1f, "width");
                        scaleY = MainActivity.ConvertScreenSize(1f, "height");
                }





                int screenSeparation = 0;
                foreach (char e in value.ToString())
                {
                    // The offset grows before each sprite is placed, so even the first character
                    // sits one separation right of posX: value 305 with posX 100 and separation 30
                    // puts 3, 0 and 5 at 130, 160 and 190.
                    screenSeparation = screenSeparation + separation;
                    CCSprite numberScore = new CCSprite(folder + "/" + e.ToString())
                    {
                        BlendFunc = CCBlendFunc.NonPremultiplied,
                        PositionX = posX + screenSeparation,
                        PositionY = posY ,
                        AnchorPoint = posicion,
                        ScaleX = scaleX,
                        ScaleY = scaleY
                    };
                    
                    numberScore.Opacity = opacity;
                    layer.AddChild(numberScore,1);
                    list.Add(numberScore);
                }


                // This walks the whole list, not just the sprites made in this call, so digits
                // left from earlier calls are handed to the opacity sequence again.
                foreach (CCSprite item in list)
                {
                    SequenceAnimationSprite(item, 1, false, OpacityTo(0.5f, opacity, "1.1"));
                }



            }
            else
            {
                removeSpriteCharacters(list);
            }
        }
    }
}
