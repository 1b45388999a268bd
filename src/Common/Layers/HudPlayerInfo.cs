/*
 * Builds and updates one player's heads-up panel: a portrait background chosen by player colour, a
 * column of touch icons, a row of reload-bullet icons, and digit sprites for lives and rank. The
 * constructor sets the colour-dependent face path first, because RechargeBullets later switches on
 * that same string to choose where the row starts and how many icons it holds. Bullet and touch
 * sprites are kept in lists so the removal methods can take them off in order. The lives and rank
 * digits are redrawn through UpdateInfoNumbers when the layer enters a scene and whenever a caller
 * passes new values. Two reload sound IDs are loaded into the panel's own SoundPool and kept in
 * public fields.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using WingsSavior.Common.Layers;
using Android.Media;

namespace WingsSavior.Common.Layers
{
    public class HudPlayerInfo : Animations
    {
        /// <summary>
        /// Asset subpath for the portrait and also the key RechargeBullets switches on, so it must
        /// match one of the three case strings exactly or the bullet row stays empty.
        /// </summary>
        public string face;
        public int lives;
        /// <summary>
        /// Starts at 99, the same value RemoveRank resets to; 99 is the top of the red colour band
        /// in UpdateInfoNumbers.
        /// </summary>
        public int rank = 99;
        public int numberTouches;
        /// <summary>
        /// Number of bullets the row currently stands for; RechargeBullets resets it, UpdateBullets
        /// lowers it, and EmptyBullets removes exactly this many sprites.
        /// </summary>
        public int numberBullets;
        public CCSprite fondoFace;
        /// <summary>
        /// Touch icons in creation order; RemoveTouch takes from the end, so the highest icon goes
        /// first.
        /// </summary>
        public List<CCSprite> listaTouches = new List<CCSprite>();
        /// <summary>
        /// Digit sprites currently drawn for lives; every UpdateVidas call clears and refills this
        /// list.
        /// </summary>
        public List<CCSprite> listaNumbersLives = new List<CCSprite>();
        public List<CCSprite> listaNumbersRank = new List<CCSprite>();
        /// <summary>
        /// Bullet icons in creation order, leftmost first; RemoveBulletRecarga and EmptyBullets
        /// both take from index 0.
        /// </summary>
        public List<CCSprite> numberRecargas = new List<CCSprite>();
        public SoundPool mySoundPool;
        public int reloadSound;
        public int reloadVoice;
        public CCSprite playerIndicator;

        /// <summary>
        /// Touch icons are built before the switch because they do not depend on colour. An unknown
        /// tipoPlayer leaves face null and numberBullets at 0, so RechargeBullets matches no case
        /// and draws no bullets.
        /// </summary>
        public HudPlayerInfo(string tipoPlayer, int numTouches)
        {
            numberTouches = numTouches;
            InitialiseTouches(numberTouches);
            switch (tipoPlayer)
            {
                case "red_player":
                    face = "PlayerRed/fondo_face";
                    numberBullets = 10;
                    break;
                case "yellow_player":
                    face = "PlayerYellow/fondo_face";
                    numberBullets = 8;
                    break;
                case "blue_player":
                    face = "PlayerBlue/fondo_face";
                    numberBullets = 6;
                    break;
            }
            // The path joins the colour folder and the language suffix; for example red with "_es"
            // loads Hud/InfoPlayer/PlayerRed/fondo_face_es.webp.
            fondoFace = new CCSprite("Hud/InfoPlayer/" + face + MainActivity.language + ".webp")
            {
                ScaleX = MainActivity.ConvertScreenSize(1.6f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.6f, "height"),
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, -1),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 101),
                AnchorPoint = Constants.uleft,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
            // Must follow the switch, since it reads face to pick the row position and resets
            // numberBullets to the same count.
            RechargeBullets();
            // The pool allows up to 30 streams at once. Load returns sound IDs rather than
            // streams, each with priority 2.
            mySoundPool = new SoundPool
                   .Builder()
                   .SetMaxStreams(30)
                   .Build();
            reloadVoice = mySoundPool.Load(Android.App.Application.Context, Resource.Raw.reload_sound, 2);
            reloadSound = mySoundPool.Load(Android.App.Application.Context, Resource.Raw.reload, 2);
        }

        /// <summary>
        /// Any earlier indicator is removed first, so repeated calls leave only one. The new sprite
        /// starts fully transparent, sits 300 right of and 140 below this layer's own position, and
        /// is drawn at z-order 5.
        /// </summary>
        public void PlayerIndicator()
        {
            if (playerIndicator != null)
            {
                playerIndicator.RemoveFromParent();
            }
            playerIndicator = new CCSprite("Player/P1")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = PositionX + 300,
                PositionY = PositionY - 140,
                ScaleX = MainActivity.ConvertScreenSize(1.6f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.6f, "height"),

                Opacity = 0
            };
            AddChild(playerIndicator, 5);
        }

        /// <summary>
        /// Adds numberBullets icons along a row whose start depends on colour: 3% of width for red,
        /// 7% for yellow, 11% for blue. It appends to numberRecargas without clearing it, so a call
        /// made while icons remain adds a second set over the first.
        /// </summary>
        public void RechargeBullets()
        {
            int posX = 0;
            int posY = 0;
            switch (face)
            {
                case "PlayerRed/fondo_face":
                    posX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 3));
                    posY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 84) - 3);
                    numberBullets = 10;
                    break;
                case "PlayerYellow/fondo_face":
                    posX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 7));
                    posY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 84) - 5);
                    numberBullets = 8;
                    break;
                case "PlayerBlue/fondo_face":
                    posX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 11));
                    posY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 84));
                    numberBullets = 6;
                    break;
            }

            // Bullet b sits b steps of 2% of width right of posX, scaled by screenXFactorPosition.
            // Its height is (posY + b) scaled vertically, so each icon is one unit higher than the
            // one before; red with b = 1..10 gives ten slightly rising icons.
            for (var b = 1; b <= numberBullets; b++)
            {
                var recarga = new CCSprite("Hud/LevelBar/bala_recarga")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = posX + (MainActivity.GiveMePercentage(MainActivity.screenRight, 2) * (b * MainActivity.screenXFactorPosition)),
                    PositionY = (posY + b) * MainActivity.screenYFactorPosition,
                    AnchorPoint = Constants.lLeft,
                    ScaleX = MainActivity.ConvertScreenSize(2f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(2f, "height")
                };
                AddChild(recarga, 15);
                numberRecargas.Add(recarga);
            }
        }

        /// <summary>
        /// Removes numberBullets icons from the front and reads index 0 on every pass, so the list
        /// must hold at least that many, as it does right after RechargeBullets.
        /// </summary>
        public void EmptyBullets()
        {
            for (var r = 0; r < numberBullets; r++)
            {
                numberRecargas[0].RemoveFromParent();
                numberRecargas.RemoveAt(0);
            }
        }

        /// <summary>
        /// Spends one bullet. The counter drops by one before the list check; then the leftmost
        /// icon is removed and a spent-bullet sprite starts at 24% of width and 84% of height and
        /// moves toward 36% and 63%.
        /// </summary>
        public void RemoveBulletRecarga()
        {
            int num = 1;
            UpdateBullets(ref num);
            if (numberRecargas.Count > 0)
            {
                numberRecargas[0].RemoveFromParent();
                numberRecargas.RemoveAt(0);
                var balaGastada = new CCSprite("Hud/LevelBar/bala_recarga")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 24),
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 84),
                    AnchorPoint = Constants.mMiddle,
                    ScaleX = MainActivity.ConvertScreenSize(2.2f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(2.2f, "height")
                };
                AddChild(balaGastada, 15);
                // Removes the spent-bullet sprite once its move ends, so these sprites do not pile
                // up on the layer.
                var callback1 = new CCCallFunc(() => { balaGastada.RemoveFromParent(); });
                // Three sequences are started on the same sprite: a full turn over one second, a
                // fade that begins after half a second, and the move that ends with callback1.
                SequenceAnimationSprite(balaGastada, 1, false, RotateBy(1, 360, "1.1"));
                SequenceAnimationSprite(balaGastada, 1, false, WaitAction(.5f), OpacityTo(.5f, 0, "1.1"));
                SequenceAnimationSprite(balaGastada, 1, false, MoveTo(1, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 36)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 63)), "1.1"), callback1);
            }
        }

        /// <summary>
        /// Stacks touch icons vida_1..vida_n upward from 91% of height in steps of 2%; for example,
        /// three touches sit at 93%, 95% and 97%.
        /// </summary>
        public void InitialiseTouches(int numberTouches)
        {
            for (var t = 1; t <= numberTouches; t++)
            {
                var touchSprite = new CCSprite(string.Format("Hud/InfoPlayer/vida_{0}", t))
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 3) * MainActivity.screenXFactorPosition,
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 91) + (MainActivity.GiveMePercentage(MainActivity.screenTop, 2) * t),
                    AnchorPoint = CCPoint.AnchorUpperLeft,
                    ScaleX = MainActivity.ConvertScreenSize(2.2f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(1.8f, "height")
                };
                AddChild(touchSprite, 15);
                listaTouches.Add(touchSprite);
            }
        }

        /// <summary>
        /// Only subtracts from the counter; no icon changes, and the ref argument keeps the value
        /// passed in.
        /// </summary>
        public void UpdateBullets(ref int numBullets)
        {
            numberBullets = numberBullets - numBullets;
        }

        /// <summary>
        /// Redraws the lives number at 30% of width and 94% of height, anchored middle-right. The
        /// ref argument is only read.
        /// </summary>
        public void UpdateVidas(ref int vidas)
        {
            UpdateInfoNumbers(this, listaNumbersLives, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 30) * MainActivity.screenXFactorPosition),
             Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 94) * MainActivity.screenYFactorPosition),
             vidas, false, 255,
             Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 2)),
             CCPoint.AnchorMiddleRight, false, "life");
        }

        /// <summary>
        /// Redraws the rank at 24% of width and 90% of height, anchored middle-left with toRight
        /// set; UpdateInfoNumbers picks the colour from the value.
        /// </summary>
        public void UpdateRank(ref int rank)
        {
            UpdateInfoNumbers(this, listaNumbersRank, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 24) * MainActivity.screenXFactorPosition),
              Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 90) * MainActivity.screenYFactorPosition),
              rank, false, 255,
              Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 2)),
              CCPoint.AnchorMiddleLeft, true, "rank");
        }

        /// <summary>
        /// Clears the sprites in list and, unless isRemoved is set, draws value into it digit by
        /// digit at a scale that depends on type, then fades each digit to opacity over half a
        /// second.
        /// </summary>
        public void UpdateInfoNumbers(CCLayer layer, List<CCSprite> list,
            int posX, int posY, int value, bool isRemoved, byte opacity, int separation, CCPoint posicion, bool toRight, string type)
        {
            if (!isRemoved)
            {
                string spriteSheetPath = "Hud/Numbers/Simple";
                float scaleX = MainActivity.ConvertScreenSize(1f, "width");
                float scaleY = MainActivity.ConvertScreenSize(1f, "height");
                // Rank chooses a colour sheet by band: 20 or lower is blue, 21 to 45 green, 46 to
                // 70 yellow, 71 to 99 red; for example, 35 gives green. A value above 99 matches
                // no band and keeps the simple sheet.
                if (type == "rank")
                {
                    scaleX = MainActivity.ConvertScreenSize(1.2f, "width");
                    scaleY = MainActivity.ConvertScreenSize(1.15f, "height");
                    if (value <= 20)
                    {
                        spriteSheetPath = "Hud/Numbers/HighScore/Blue";
                    }
                    else if (value > 20 && value <= 45)
                    {
                        spriteSheetPath = "Hud/Numbers/HighScore/Green";
                    }
                    else if (value > 45 && value <= 70)
                    {
                        spriteSheetPath = "Hud/Numbers/HighScore/Yellow";
                    }
                    else if (value > 70 && value <= 99)
                    {
                        spriteSheetPath = "Hud/Numbers/HighScore/Red";
                    }
                }
                else if (type == "life")
                {
                    scaleX = MainActivity.ConvertScreenSize(1.25f, "width");
                    scaleY = MainActivity.ConvertScreenSize(1.25f, "height");
                }
                // Clearing first means the reused list holds only the digits of the current value.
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
        /// Removes the most recently added touch icon, which is the highest one; does nothing once
        /// none remain.
        /// </summary>
        public void RemoveTouch()
        {
            if (listaTouches.Count > 0)
            {
                listaTouches[listaTouches.Count - 1].RemoveFromParent();
                listaTouches.RemoveAt(listaTouches.Count - 1);
            }
        }

        /// <summary>
        /// Changes only the caller's variable; the digits on screen change on the next UpdateVidas
        /// call.
        /// </summary>
        public void RemoveVida(ref int vida)
        {
            vida = vida - 1;
        }

        /// <summary>
        /// Sets the caller's rank back to 99, whatever its previous value.
        /// </summary>
        public void RemoveRank(ref int rank)
        {
            rank = 99;
        }

        /// <summary>
        /// Adds the portrait at z-order 9, below the icons at 15, then draws lives and rank from
        /// the current field values, so those fields should be set before the layer enters the
        /// scene.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();
            AddChild(fondoFace, 9);
            UpdateVidas(ref lives);
            UpdateRank(ref rank);
        }
    }
}
