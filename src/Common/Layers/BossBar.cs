/*
 * Builds and drives a boss health HUD made of a health bar, a red trailing bar, a background, a
 * localized name image and two spinning decorators, plus a countdown number drawn from digit
 * sprites. The BossBar constructor only creates and configures the sprites; EnterBarAnimation adds
 * them to the layer passed in and slides them into place, so it must run before anything is
 * visible. ReduceBossBar shrinks the bar's horizontal scale on each call and sets bossDied once
 * the bar is nearly empty. HudBossInfo picks the bar settings from a boss type string and hosts
 * the sprites itself through AddBar, while HideHUD moves the player HUD layers away from their
 * positions.
 */
using CocosSharp;
using System;
using System.Collections.Generic;

namespace WingsSavior.Common.Layers
{
    /// <summary>
    /// Extends Animations, so the animation helpers can be called with or without the class prefix.
    /// </summary>
    public class BossBar : Animations
    {
        /// <summary>
        /// bossBar's ScaleX is the remaining health. bossBarRed sits under it and catches up after
        /// a delay, so recent damage shows as a red strip.
        /// </summary>
        public CCSprite bossBarBackground, bossBar, bossBarRed;
        public CCSprite bossName;
        public string nameBoss;
        public float bossDamage;
        public bool bossDied;
        public CCSprite bossTimeDecorator1, bossTimeDecorator2, bossTimer;
        /// <summary>
        /// Holds the digit sprites currently drawn for the countdown; each redraw clears and
        /// refills it.
        /// </summary>
        public List<CCSprite> listaCounter = new List<CCSprite>();
        /// <summary>
        /// Countdown value; it starts at 12 and only ReduceCounter lowers it.
        /// </summary>
        public int counter = 12;
        public BossBar(string jefeName, float bossDamage)
        {
            this.bossDamage = bossDamage;
            nameBoss = jefeName;
            // Heights are percentages of screenTop: the bar row sits at 95% and the name sits
            // lower at 90%.
            int decoratorPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 95));
            int bossNamePosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 90));

            // Both decorators start at X 1700 with opacity 0; EnterBarAnimation moves them to the
            // horizontal middle and fades them in after the slide.
            bossTimeDecorator1 = new CCSprite("Hud/InfoEnemy/timer_decorator1")
            {
                ScaleX = MainActivity.ConvertScreenSize(1.2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.2f, "width"),
                PositionX = 1700,
                PositionY = decoratorPosY,
                Opacity = 0,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            bossTimeDecorator2 = new CCSprite("Hud/InfoEnemy/timer_decorator2")
            {
                ScaleX = MainActivity.ConvertScreenSize(1.2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.2f, "width"),
                PositionX = 1700,
                PositionY = decoratorPosY,
                Opacity = 0,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            // The two decorators get opposite-sign angles (14400 and -14400) and different
            // durations (70 and 80), so they spin against each other at slightly different speeds.
            Animations.SequenceAnimationSprite(bossTimeDecorator1, 0, true,
                Animations.RotateBy(70, 14400, "1.2"));
            Animations.SequenceAnimationSprite(bossTimeDecorator2, 0, true,
                Animations.RotateBy(80, -14400, "1.2"));

            // Anchored middle-right, so PositionX is the background's right edge. The two bars are
            // anchored middle-left, so their X is the left edge and a smaller ScaleX shortens them
            // from the right.
            bossBarBackground = new CCSprite("Hud/InfoEnemy/boss_bar_background")
            {
                ScaleX = MainActivity.ConvertScreenSize(.7f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.2f, "height"),
                PositionX = 1700,
                PositionY = decoratorPosY,
                Opacity = 255,
                AnchorPoint = CCPoint.AnchorMiddleRight,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            bossBar = new CCSprite("Hud/InfoEnemy/boss_bar")
            {
                ScaleX = MainActivity.ConvertScreenSize(.7f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.2f, "width"),
                PositionX = 1288,
                PositionY = decoratorPosY,
                Opacity = 255,
                AnchorPoint = CCPoint.AnchorMiddleLeft,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            // Starts with the same X and scale as bossBar so the red strip is hidden until a hit
            // shrinks bossBar.
            bossBarRed = new CCSprite("Hud/InfoEnemy/boss_bar_red")
            {
                ScaleX = MainActivity.ConvertScreenSize(.7f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.2f, "height"),
                PositionX = 1288,
                PositionY = decoratorPosY,
                Opacity = 255,
                AnchorPoint = CCPoint.AnchorMiddleLeft,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };

            // The path is joined from the name key and the language suffix; for example
            // "boss1_name" with "_es" gives "Hud/InfoEnemy/boss1_name_es.webp".
            bossName = new CCSprite("Hud/InfoEnemy/" + jefeName + MainActivity.language + ".webp")
            {
                ScaleX = MainActivity.ConvertScreenSize(1.1f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1.1f, "height"),
                PositionX = 1700,
                PositionY = bossNamePosY,
                Opacity = 255,
                AnchorPoint = CCPoint.AnchorMiddleRight,
                BlendFunc = CCBlendFunc.NonPremultiplied
            };
        }

        /// <summary>
        /// Damage is subtracted directly from ScaleX, so it is in scale units. While ScaleX is
        /// above the 0.05 width-scaled threshold, each call subtracts. The first call that finds
        /// ScaleX at or below the threshold sets it to 0, flags the death and sets the music string
        /// to "map". Death therefore needs one more call after the bar reaches the threshold.
        /// </summary>
        public void ReduceBossBar(float additionalDamage)
        {
            if (bossBar.ScaleX > MainActivity.ConvertScreenSize(.05f, "width"))
            {
                bossBar.ScaleX -= additionalDamage;
                // The red bar waits 0.7, then zooms over 0.5 to the bar's new ScaleX, keeping its
                // own ScaleY.
                Animations.SequenceAnimationSprite(bossBarRed, 1, false,
                Animations.WaitAction(.7f),
                Animations.ZoomTo(.5f, bossBar.ScaleX, bossBarRed.ScaleY, "1.2"));
            }
            else
            {
                bossBar.ScaleX = 0;
                bossDied = true;
                MainActivity.myMusicString = "map";
            }
        }

        public void EnterBarAnimation(CCLayer layer, HudTexts texts)
        {
            // For "_es" the name's target moves from 98% to 101% of screenRight.
            int languageOffset = 0;
            if (MainActivity.language == "_es")
            {
                languageOffset = 3;
            }
            // These values are recomputed here rather than taken from the constructor; they come
            // out the same only if screenTop has not changed.
            int decoratorPosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 95));
            int bossNamePosY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 90));

            int bossPosX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 50));

            // Each piece slides over a duration of 1. The background's right edge goes to 97%,
            // both bars' left edges go to 69%, and the decorators' centres go to 50% of
            // screenRight.
            SequenceAnimationSprite(bossBarBackground, 1, false,
            MoveTo(1, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 97)), decoratorPosY, "4.2"));
            SequenceAnimationSprite(bossBar, 1, false,
            MoveTo(1, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69)), decoratorPosY, "4.2"));
            SequenceAnimationSprite(bossBarRed, 1, false,
            MoveTo(1, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69)), decoratorPosY, "4.2"));
            SequenceAnimationSprite(bossName, 1, false,
            MoveTo(1, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 98 + languageOffset)), bossNamePosY, "4.2"));

            SequenceAnimationSprite(bossTimeDecorator2, 1, false,
            MoveTo(1, bossPosX, decoratorPosY, "4.2"));
            SequenceAnimationSprite(bossTimeDecorator1, 1, false,
            MoveTo(1, bossPosX, decoratorPosY, "4.2"));

            // All children share z-order 1, so draw order follows the order they are added.
            // bossBar is added after bossBarRed and draws over it; decorator1 draws over
            // decorator2.
            layer.AddChild(bossBarBackground, 1);
            layer.AddChild(bossBarRed, 1);
            layer.AddChild(bossBar, 1);
            layer.AddChild(bossName, 1);
            layer.AddChild(bossTimeDecorator2, 1);
            layer.AddChild(bossTimeDecorator1, 1);
            // Moves the texts layer to (250, 0) over 0.2 at the same time as the bar enters.
            Animations.SequenceAnimationLayer(texts, 1, false,
                       Animations.MoveTo(.2f, 250, 0, "5.2"));

            // The 2.5 wait lets the decorators finish their slide while still transparent; they
            // then fade to full opacity over 0.3.
            Animations.SequenceAnimationSprite(bossTimeDecorator1, 1, false,
                Animations.WaitAction(2.5f),
                Animations.OpacityTo(.3f, 255, "1.1"));
            Animations.SequenceAnimationSprite(bossTimeDecorator2, 1, false,
                Animations.WaitAction(2.5f),
                Animations.OpacityTo(.3f, 255, "1.1"));
        }

        public void ReduceCounter(CCLayer layer, HudPlayerInfo playerInfo)
        {
            // The check runs before the decrement, so at 0 the call still passes, and the counter
            // drops to -1 and is drawn.
            if (counter >= 0)
            {
                counter--;
                UpdateCounter(layer, ref counter);
            }
        }
        /// <summary>
        /// The ref parameter shadows the field of the same name and is only read here.
        /// </summary>
        public void UpdateCounter(CCLayer layer, ref int counter)
        {
            // The digits start at 43% of screenRight and 95% of screenTop, spaced 2% of
            // screenRight apart, and run rightward from a left anchor.
            UpdateInfoNumbers(layer, listaCounter, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 43)),
                Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 95)), counter, false, 255,
                Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 2)), CCPoint.AnchorMiddleLeft, true);
        }
        /// <summary>
        /// Clears the old digit sprites in list, then rebuilds them from the decimal text of value
        /// and fades each one to the given opacity over 0.5. With isRemoved true, the sprites are
        /// only cleared.
        /// </summary>
        public void UpdateInfoNumbers(CCLayer layer, List<CCSprite> list, int posX, int posY,
           int value, bool isRemoved, byte opacity, int separation, CCPoint posicion, bool toRight)
        {

            if (!isRemoved)
            {
                string numbersFolder = "Hud/Numbers/HighScore/Yellow";
                float scaleX = MainActivity.ConvertScreenSize(2.0f, "width");
                float scaleY = MainActivity.ConvertScreenSize(2.0f, "height");

                if (value < 10)
                {
                    // A single-digit value starts 9 units further right; for example, 9 is drawn
                    // from posX+9 while 12 is drawn from posX.
                    posX = posX + 9;
                }
                Animations.removeSpriteCharacters(list);
                Animations.AddSpriteNumberOrLetters(layer, list, numbersFolder, posX, posY, scaleX, scaleY, separation,
                    .1f, 1, "" + value, 0, "zoomKeep", 10, posicion, toRight, 0f, 0f);

                foreach (CCSprite numbers in list)
                {
                    Animations.SequenceAnimationSprite(numbers, 1, false,
                        Animations.OpacityTo(.5f, opacity, "1.1"));
                }
            }
            else
            {
                Animations.removeSpriteCharacters(list);
            }
        }
    }
    /// <summary>
    /// Hosts a BossBar as its own child layer and hides the player HUD when the boss phase starts.
    /// </summary>
    public class HudBossInfo : Animations
    {
        public BossBar bossBar;
        /// <summary>
        /// Per-boss size values; every case in the constructor sets them to 2.0 scaled by width and
        /// height.
        /// </summary>
        public float sizeDestroyedBossX, sizeDestroyedBossY;
        public bool hasBossTimeEnded;
        public string bossType = "";
        public HudBossInfo(string tipoBoss, HudTexts hudTexts, float bossDamage)
        {
            // Only boss_beach gets a larger damage value (10 scaled by width); the other types use
            // 0.01. An unmatched type leaves bossBar null, so a later AddBar call would throw
            // NullReferenceException.
            switch (tipoBoss)
            {
                case "boss_beach":
                    sizeDestroyedBossX = MainActivity.ConvertScreenSize(2.0f, "width");
                    sizeDestroyedBossY = MainActivity.ConvertScreenSize(2.0f, "height");
                    bossBar = new BossBar("boss1_name", MainActivity.ConvertScreenSize(10.0f, "width"));
                    break;
                case "boss_panzer":
                    sizeDestroyedBossX = MainActivity.ConvertScreenSize(2.0f, "width");
                    sizeDestroyedBossY = MainActivity.ConvertScreenSize(2.0f, "height");
                    bossBar = new BossBar("boss2_name", .01f);
                    break;
                case "perforator":
                    sizeDestroyedBossX = MainActivity.ConvertScreenSize(2.0f, "width");
                    sizeDestroyedBossY = MainActivity.ConvertScreenSize(2.0f, "height");
                    bossBar = new BossBar("boss3_name", .01f);
                    break;
                case "boss_city":
                    sizeDestroyedBossX = MainActivity.ConvertScreenSize(2.0f, "width");
                    sizeDestroyedBossY = MainActivity.ConvertScreenSize(2.0f, "height");
                    bossBar = new BossBar("boss4_name", .01f);
                    break;
                case "boss_space":
                    sizeDestroyedBossX = MainActivity.ConvertScreenSize(2.0f, "width");
                    sizeDestroyedBossY = MainActivity.ConvertScreenSize(2.0f, "height");
                    bossBar = new BossBar("boss5_name", .01f);
                    // Only boss_space sets bossType; every other type keeps the empty string.
                    bossType = "boss_space";
                    break;
                case "boss_planet":
                    sizeDestroyedBossX = MainActivity.ConvertScreenSize(2.0f, "width");
                    sizeDestroyedBossY = MainActivity.ConvertScreenSize(2.0f, "height");
                    bossBar = new BossBar("boss6_name", .01f);
                    break;
            }
        }

        /// <summary>
        /// Passes this as the layer, so the bar sprites become children of the HudBossInfo and move
        /// with it.
        /// </summary>
        public void AddBar(HudTexts hudTexts)
        {
            bossBar.EnterBarAnimation(this, hudTexts);
        }

        /// <summary>
        /// Removes the level bar, bullets, stage text and face background. It then redraws score,
        /// rank and lives with value 0 and opacity argument 0, and moves each layer by a percentage
        /// of the screen size.
        /// </summary>
        public void HideHUD(Player.Player player, Player.HudLevelBar levelBar, HudBossInfo bossInfo, HudTexts hudTexts, HudPlayerInfo playerInfo, StageStart startLetters,
            HudEffects effects, Cabin cabin)
        {
            // Only barraLevel is null-checked; every other argument and member used here must be
            // non-null.
            if (levelBar.barraLevel != null)
            {
                levelBar.barraLevel.RemoveFromParent();
            }
            playerInfo.EmptyBullets();
            hudTexts.stageText.RemoveFromParent();
            playerInfo.fondoFace.RemoveFromParent();
            playerInfo.UpdateInfoNumbers(playerInfo, hudTexts.listaNumbersScore, Constants.colLeft1 + 360, Constants.linTop1 - 50, 0, false, 0, -19, CCPoint.AnchorMiddleLeft, false, "score");
            playerInfo.UpdateInfoNumbers(playerInfo, playerInfo.listaNumbersRank, Constants.colLeft1 + 360, Constants.linTop1 - 50, 0, false, 0, -19, CCPoint.AnchorMiddleLeft, false, "rank");
            playerInfo.UpdateInfoNumbers(playerInfo, playerInfo.listaNumbersLives, Constants.colLeft1 + 360, Constants.linTop1 - 50, 0, false, 0, -19, CCPoint.AnchorMiddleLeft, false, "lives");
            // Left-side pieces get negative X and right-side pieces get X beyond 100% of
            // screenRight. The player goes to X 0 and 11% of screenTop below the bottom edge.
            levelBar.PositionX = -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 28));
            playerInfo.PositionX = -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 70));
            hudTexts.PositionX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 111));
            player.PositionX = 0;
            player.PositionY = -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 11));
            // Uses the bossInfo argument rather than this, so the caller decides which boss HUD
            // moves to 139%.
            bossInfo.PositionX = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 139));
            effects.PositionX = -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 139));
            cabin.PositionX = -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 139));
        }
    }
}
