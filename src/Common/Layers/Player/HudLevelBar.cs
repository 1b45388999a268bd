/*
 * Shows a level bar on the HUD and fires the player's special from it. AddLevel swaps the bar
 * sprite for the given level when the player's finishedSpecialYellow flag is set. Levels 5, 8 and
 * 10 set counterBar to 1, 2 and 3 and raise Constants.isLevelReached, which Player.Activity
 * consumes to play the level-up animation. UseLevel runs the special at the current counterBar,
 * then resets the bar to level 1.
 */
using CocosSharp;

namespace WingsSavior.Common.Layers.Player
{
    public class HudLevelBar : Animations
    {
        // Variables Usadas
        private Player player;

        // Variables de los sprites
        public CCSprite barraLevel;


        // Variables
        public int counterBar;
        /// <summary>
        /// Passed by ref into AddLevel and set back to 1 on reset.
        /// </summary>
        public int levelNumber = 1;
        public bool isContinue;
        public HudLevelBar(Player jugador)
        {
            player = jugador;
        }

        public void AddLevel(ref int level, Player jugador)
        {
            if (jugador.playerCharacteristics.finishedSpecialYellow)
            {
                // The old sprite is removed only when a new one replaces it, so above level 11 the
                // last bar stays on screen.
                if (barraLevel != null && level <= 11)
                {
                    barraLevel.RemoveFromParent();
                }
                if (level <= 11)
                {
                    // The texture path comes from the level, so level 3 loads "Hud/LevelBar/l3".
                    barraLevel = new CCSprite(string.Format("Hud/LevelBar/l{0}", level), null)
                    {
                        BlendFunc = CCBlendFunc.NonPremultiplied,
                        PositionX = (MainActivity.screenXFactorPosition * MainActivity.GiveMePercentage(MainActivity.screenRight, 3)),
                        PositionY = (MainActivity.screenYFactorPosition * MainActivity.GiveMePercentage(MainActivity.screenTop, 79)),
                        AnchorPoint = Constants.lLeft,
                        ScaleX = MainActivity.ConvertScreenSize(1.46f, "width"),
                        ScaleY = MainActivity.ConvertScreenSize(1.46f, "height")

                    };
                    AddChild(barraLevel, 15);
                }

                // counterBar is the special tier passed to SpecialLogic, and any other level
                // leaves it unchanged.
                if (level == 5)
                {
                    counterBar = 1;
                    Constants.isLevelReached = true;
                }
                else if (level == 8)
                {
                    counterBar = 2;
                    Constants.isLevelReached = true;
                }
                else if (level == 10)
                {
                    counterBar = 3;
                    Constants.isLevelReached = true;
                }
            }
        }

        public void ResetLevelBar(Player player)
        {
            counterBar = 0;
            levelNumber = 1;
            if (barraLevel != null)
                barraLevel.RemoveFromParent();

            // Redraws sprite l1 only if finishedSpecialYellow is set; otherwise the bar is just
            // left removed.
            AddLevel(ref levelNumber, player);
        }

        public void AddDestelloUsedPowerBar(Player player, CCSprite button)
        {
            CCCallFunc callContinue = new CCCallFunc(() =>
            {
                player.continueGame = true;
            });
            // continueGame is set only after the button sequence and a 0.5 second wait.
            SequenceAnimationSprite(button, 1, false, 
                WaitAction(0.5f), callContinue);
        }

        private void SpecialLogic(Player jugador, CCSprite button, Bullets bullets)
        {
            jugador.isUsingSpecial = true;
            jugador.playerCharacteristics.SpecialLogic(jugador, player, counterBar, bullets);
            AddDestelloUsedPowerBar(jugador, button);
            jugador.countBullets = 0;
            counterBar = 0;
        }

        public void UseLevel(Player player, CCSprite button, Bullets bullets)
        {
            SpecialLogic(player, button, bullets);
            // SpecialLogic must read counterBar before the reset zeroes it.
            ResetLevelBar(player);
        }
        protected override void AddedToScene()
        {
            base.AddedToScene();
        }
    }
}
