using System.Collections.Generic;
using CocosSharp;
using static WingsSavior.Common.Constants;
using static WingsSavior.MainActivity;
using System.Timers;
using Android.OS;

namespace WingsSavior.Common.Layers.Player
{
    /// <summary>
    /// Composes the common sprites, movement animation, type and characteristics, and moves with
    /// the player's touch.
    /// </summary>
    public class Player : Animations
    {
        // Variables usadas
        public bool isInBoss;
        public bool canFire = true;
        public bool touchedEnd = true;
        public float tiempoBullet;
        public float tiempoBomb;
        public float sizeXMaxFactor = 2.5f;
        public int countBullets;
        public bool isUsingSpecial;
        public float timeSpecial;
        public float effectSizeX;
        public float effectSizeY;
        public float effectSizeXFire;
        public float effectSizeYFire;
        public bool continueGame;
        public bool readyToFire = true;
        public bool waitBullets;
        public bool isPlayerDead;
        public bool detieneToque;

        // Categoria del Player
        public PlayerCommon playerCommon; // Es el Player, por ejemplo: el Player lleva un contador de rango arriba de el.
        public PlayerMovement playerMovement; // Maneja las animaciones de movimiento dependiendo de el player.
        public PlayerTypes playerType; // Es el estilo del player: si es el Blue o cualquier otro.

        // Caracteristicas del Player
        public PlayerCharacteristics playerCharacteristics; // Establece todas las caracteristicas del Player como Velocidad, Escudo, Daño entre otras.

        // Give the player touch access
        public CCEventListenerTouchAllAtOnce touchListener;
        /// <summary>
        /// tipoPlayer must be "red_player", "yellow_player" or "blue_player". Any other value
        /// leaves playerMovement and playerCharacteristics null, and the touch handlers, Activity
        /// and AddedToScene all use them.
        /// </summary>
        public Player(string tipoPlayer, int numberStars)
        {
            // Establecemos el Rango, Vidas y las rutas imagenes de los diferentes players
            playerCommon = new PlayerCommon(this);
            playerType = new PlayerTypes(tipoPlayer);
            playerType.AddPlayerType(tipoPlayer, playerCommon);

            ScaleX = MainActivity.ConvertScreenSize(1f, "width");
            ScaleY = MainActivity.ConvertScreenSize(1f, "height");

            // Establecemos la imagenes de cada movimiento del player
            if (tipoPlayer == "red_player")
            {
                playerMovement = new PlayerMovement(this, "RedPlayer/player",
                    "RedPlayer/player3_derecha", "RedPlayer/player3_izquierda",
                    "RedPlayer/sombra_player3", "RedPlayer/player3_izquierda_sombra", "RedPlayer/player3_derecha_sombra",
                    tipoPlayer);

                playerCharacteristics = new RedPlayerCharacteristics(this, playerType, playerCommon, numberStars);
            }

            else if (tipoPlayer == "yellow_player")
            {
                playerMovement = new PlayerMovement(this, "YellowPlayer/player",
                    "YellowPlayer/player2_derecha", "YellowPlayer/player2_izquierda",
                    "YellowPlayer/sombra_player2", "YellowPlayer/player2_derecha_sombra", "YellowPlayer/player2_izquierda_sombra",
                    tipoPlayer);

                playerCharacteristics = new YellowPlayerCharacteristics(this, playerType, playerCommon, numberStars);
            }

            else if (tipoPlayer == "blue_player")
            {
                playerMovement = new PlayerMovement(this, "BluePlayer/player",
                    "BluePlayer/player_derecha", "BluePlayer/player_izquierda",
                    "BluePlayer/sombra_player", "BluePlayer/player_izquierda_sombra", "BluePlayer/player_derecha_sombra",
                    tipoPlayer);

                playerCharacteristics = new BluePlayerCharacteristics(this, playerType, playerCommon, numberStars);
            }

            // Only moves and ends are handled, so a touch that begins without moving does not
            // reposition the player.
            touchListener = new CCEventListenerTouchAllAtOnce
            {
                OnTouchesMoved = HandleInput,
                OnTouchesEnded = OnTouchesEnded
            };
            AddEventListener(touchListener, this);
        }

        private void OnTouchesEnded(List<CCTouch> touches, CCEvent touchEvent)
        {
            // Ending a touch restores full opacity on the hand and both indicators that a drag
            // dimmed.
            touchedEnd = true;

            playerCommon.mano.Opacity = 255;

            playerCommon.indicatorInteriorSprite.Opacity = 255;

            playerCommon.indicatorExteriorSprite.Opacity = 255;            
        }

        private void HandleInput(List<CCTouch> touches, CCEvent touchEvent)
        {
            // oldPos is stored before the move so direccion = old - new. Moving from 300 to 280
            // gives 20, and moving right gives a negative value.
            playerMovement.oldPos = this.PositionX;
            CCTouch touch = touches[0];     
            // A drag only counts when the touch falls in a box set by offsets from the player's
            // position. While detieneToque is set, all drags are ignored.
            if (touches.Count > 0 && !detieneToque
                && touch.Location.Y < this.Position.Y + GiveMePercentage(screenTop, 7)
                && touch.Location.Y > this.Position.Y - GiveMePercentage(screenTop, 7)
                && touch.Location.X < this.Position.X + GiveMePercentage(screenRight, 69)
                && touch.Location.X > this.Position.X + GiveMePercentage(screenRight, 36))
            {
                // The new position is the touch point minus these fixed offsets, so the player
                // follows the finger at a constant distance.
                this.PositionX = (touch.Location.X - GiveMePercentage(screenRight, 50));
                this.PositionY = (touch.Location.Y + GiveMePercentage(screenTop, 4));

                touchedEnd = false;

                playerCommon.mano.Opacity = 0;

                playerCommon.indicatorInteriorSprite.Opacity = 100;

                playerCommon.indicatorExteriorSprite.Opacity = 100;

                playerMovement.direccion = playerMovement.oldPos - this.PositionX;


            }
        }
        private void BulletLogic(float frameTimeInSeconds, Bullets bullets)
        {
            tiempoBullet += frameTimeInSeconds;
            // A shot is reloaded only when the timer passes bulletFrequency, the shot is not
            // already loaded and canFire is set. Each reload adds one to countBullets.
            if ((playerType.bulletFrequency - tiempoBullet) < 0 
                && !readyToFire && canFire)
            {
                readyToFire = true;
                tiempoBullet = 0;
                countBullets++;
            }

            tiempoBomb += frameTimeInSeconds;

            // Allows a bomb once more than 2 s have passed. Resetting to 0 drops the overshoot, so
            // 2.016 s restarts at 0.
            if ((2f - tiempoBomb) < 0)
            {
                playerCharacteristics.canBomb = true;
                tiempoBomb = 0;
            }

            playerCharacteristics.LogicBullet(this, bullets);
            
        }

        public void Activity(float frameTimeInSeconds, Bullets bullets, HudPlayerInfo playerInfo)
        {
            // Logica de balas
            BulletLogic(frameTimeInSeconds, bullets);

            // Da la Logica del Rango en el Player
            playerCommon.ProcessRankStars(this);

            // Animaciones de Movimiento del Player
            playerMovement.ControlAnimation(frameTimeInSeconds, this);

            // Animacion de subida de Nivel
            if (Constants.isLevelReached)
            {
                // The flag is global and is cleared right after the animation, so each level
                // reached plays the animation once.
                playerCommon.levelUpAnimation();
                Constants.isLevelReached = false;
            }

            // Funciones de los Players: como reparar, invensibilidad, hacer especiales.
            playerCharacteristics.Actions(this, bullets, playerInfo);

        }
        /// <summary>
        /// Sprites are added here rather than in the constructor. Common sprites come first, then
        /// movement, then the per-type ones.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();

            // Inicializa todos los Sprites que vamos a utilizar
            playerCommon.AddCommonSprites(this);

            // Inicializa todos los patrones de movimiento del players
            playerMovement.AddMovementSprites(this);

            // Inicializa todos los Sprites especificos de cada player
            playerCharacteristics.AddPersonalSprites(this);

        }
    }
}
