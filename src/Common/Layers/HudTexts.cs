/*
 * Builds the stage label, the score and efficiency labels and a coin icon, but adds them to the
 * layer only when it enters a scene, then draws the coin, score and efficiency numbers beside
 * them. Each number has its own sprite list, which UpdateInfoNumbers clears and refills, so the
 * Update methods can be called again and again with new values.
 */
using CocosSharp;
using System;
using System.Collections.Generic;

namespace WingsSavior.Common.Layers
{
    public class HudTexts : Animations
    {
        /// <summary>
        /// Values drawn when the layer enters the scene; later Update calls draw whatever value is
        /// passed in, not these fields.
        /// </summary>
        public int score;
        public int coins;
        /// <summary>
        /// Starts at 100, so a fresh HUD shows an efficiency of 100.
        /// </summary>
        public int efficiency = 100;
        public int textStage;
        public CCSprite coinText;
        public CCSprite stageText;
        public CCSprite scoreText;
        public CCSprite efficiencyText;
        public List<CCSprite> listaNumbersCoins = new List<CCSprite>();
        public List<CCSprite> listaNumbersScore = new List<CCSprite>();
        public List<CCSprite> listaNumbersEfficiency = new List<CCSprite>();

        /// <summary>
        /// Only builds the sprites; nothing appears until AddedToScene adds them.
        /// </summary>
        public HudTexts(int stage)
        {
            textStage = stage;
            // With the "_es" suffix the score label moves 7 points left, from 88% to 81% of width;
            // every other language keeps 88%.
            int decrementalLanguage = 0;
            if (MainActivity.language == "_es")
            {
                decrementalLanguage = 7;
            }
            // The stage image is chosen by number and language; for example, stage 3 with "_es"
            // loads Hud/StageNumber/3_es.webp.
            stageText = new CCSprite(string.Format("Hud/StageNumber/{0}", stage) + MainActivity.language + ".webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 95),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 5),
                AnchorPoint = Constants.mRight,
                ScaleX = MainActivity.ConvertScreenSize(.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(.9f, "height")
            };
            scoreText = new CCSprite("Hud/InfoPlayer/score_text" + MainActivity.language + ".webp")
            {
                ScaleX = MainActivity.ConvertScreenSize(.7f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(.7f, "height"),
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 88 - decrementalLanguage),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 98),
                AnchorPoint = Constants.uleft,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            efficiencyText = new CCSprite("Hud/InfoPlayer/efficiency_text" + MainActivity.language + ".webp")
            {
                ScaleX = MainActivity.ConvertScreenSize(.7f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(.7f, "height"),
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 83),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 92),
                AnchorPoint = Constants.uleft,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            coinText = new CCSprite("Hud/moneda")
            {
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 91),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 85),
                AnchorPoint = Constants.mLeft,
                ScaleX = MainActivity.ConvertScreenSize(1.4f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.4f, "height")
            };
        }

        /// <summary>
        /// Coins pass the "score" type, so they use the same 0.9 scale as the score. Their row
        /// starts at 96% of width and 84% of height.
        /// </summary>
        public void UpdateCoins(ref int coins)
        {
            UpdateInfoNumbers(this, listaNumbersCoins, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 96)),
             Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 84)),
             coins, false, 255, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 3)),
             CCPoint.AnchorMiddleLeft, false, "score");
        }

        public void UpdateScore(ref int score)
        {
            UpdateInfoNumbers(this, listaNumbersScore, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 96)),
             Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 95)),
             score, false, 255, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 2)),
             CCPoint.AnchorMiddleLeft, false, "score");
        }

        public void UpdateEfficiency(ref int efficiency)
        {
            UpdateInfoNumbers(this, listaNumbersEfficiency, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 96)),
              Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 89)),
              efficiency, false, 255, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 2)),
              CCPoint.AnchorMiddleLeft, false, "efficiency");
        }

        /// <summary>
        /// Same clear-and-redraw steps as the player panel's version, but only the scale depends on
        /// type: 1.75 for life, 0.9 for score and efficiency, 1 for anything else. Every number
        /// here uses the simple sheet.
        /// </summary>
        public void UpdateInfoNumbers(CCLayer layer, List<CCSprite> list,
            int posX, int posY, int value, bool isRemoved, byte opacity, int separation, CCPoint posicion, bool toRight, string type)
        {
            if (!isRemoved)
            {
                string spriteSheetPath = "Hud/Numbers/Simple";
                float scaleX = MainActivity.ConvertScreenSize(1f, "width");
                float scaleY = MainActivity.ConvertScreenSize(1f, "height");
                if (type == "life")
                {
                    scaleX = MainActivity.ConvertScreenSize(1.75f, "width");
                    scaleY = MainActivity.ConvertScreenSize(1.75f, "height");
                }
                else if (type == "score" || type == "efficiency")
                {
                    scaleX = MainActivity.ConvertScreenSize(.9f, "width");
                    scaleY = MainActivity.ConvertScreenSize(.9f, "height");
                }
                // Clearing first keeps the list holding only the digits of the value being drawn.
                removeSpriteCharacters(list);
                AddSpriteNumberOrLetters(layer, list, spriteSheetPath, posX, posY, scaleX, scaleY,
                separation, 0.1f, 1.0f, value.ToString(), 0, "zoomKeep", 10, posicion, toRight, 0f, 0f);
                foreach (var number in list)
                {
                    SequenceAnimationSprite(number, 1, false, OpacityTo(.5f, opacity, "1.1"));
                }
            }
            else
            {
                removeSpriteCharacters(list);
            }
        }

        /// <summary>
        /// The stage label goes at z-order 1, above the other labels at 0. The three numbers are
        /// then drawn from the fields; unchanged fields show 0 coins, 0 score and 100 efficiency.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();
            AddChild(stageText, 1);
            AddChild(scoreText, 0);
            AddChild(efficiencyText, 0);
            AddChild(coinText, 0);
            UpdateCoins(ref coins);
            UpdateScore(ref score);
            UpdateEfficiency(ref efficiency);
        }
    }
}
