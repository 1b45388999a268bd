/*
 * Gives the yellow player character its propeller and muzzle-flash sprites, its bullet movement
 * and its protection special. The constructor sets up the sprites, sets how long each special
 * level lasts, and turns on helper shadows and the animation flag for the star count. Each frame,
 * Actions switches sprites on or off and LogicBullet fires, moves and culls bullets and keeps the
 * protection sprites on the player. SpecialLogic only records the chosen level and sets flags. The
 * next InteractionBulletPlayer call sees activateAnimations and runs ProtectionAnimations, which
 * starts the barrier animations and the timer that ends isUsingSpecial.
 */
using System.Collections.Generic;
using CocosSharp;
using Xamarin.Essentials;
using Color = CocosSharp.CCColor3B;
using Point = CocosSharp.CCPoint;
using Size = CocosSharp.CCSize;

namespace WingsSavior.Common.Layers.Player
{
    public class YellowPlayerCharacteristics : PlayerCharacteristics
    {
        // Alas que se mostraran
        public bool showProtection1 = false;
        /// <summary>
        /// Together with showProtection1, these are one-shot flags. SpecialLogic sets exactly one
        /// of them for levels 1 to 3, and ProtectionVisibility clears it after starting that
        /// level's pulse animations.
        /// </summary>
        public bool showProtection2 = false;
        public bool showProtection3 = false;
        public string friendsImage;
        public bool isFriendAdded = false;
        /// <summary>
        /// Holds the last special level from 1 to 3 that SpecialLogic accepted. Any other
        /// counterBar leaves the previous value in place.
        /// </summary>
        public int counterBarTest = 0;
        /// <summary>
        /// Set by SpecialLogic. ProtectionAnimations clears it when it consumes it, so the barrier
        /// animations start only once per activation.
        /// </summary>
        bool activateAnimations = false;
        // Disparo de balas
        public CCSprite destelloDisparo;
        public CCSpriteSheet spriteSheetHelice;

        // Metodo constructor de la clase YellowPlayerCharacteristics
        public YellowPlayerCharacteristics(Player player, PlayerTypes playerType, PlayerCommon playerCommon, int numberStars) : base()
        {
            // The muzzle flash below starts with ScaleY 0, so it stays invisible until
            // AddBulletPlayer zooms it.
            player.playerMovement.listNormal[0][0].Sprite.ScaleY = 1f;

            // Vida de los amigos (vida de la medalla)
            this.friendsLive = new List<float> { 8f, 11f, 17f };

            // Destello para disparar
            this.destelloDisparo = new CCSprite("Player/YellowPlayer/destello_yellow")
            {
                ScaleX = 1.0f,
                ScaleY = 0.0f,
                PositionX = player.PositionX + 363f,
                PositionY = player.PositionY + 94f,
                AnchorPoint = Point.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
            };

            // Helice del personaje
            this.spriteSheetHelice = new CCSpriteSheet("Player/YellowPlayer/helice.plist");
            // The propeller starts on frame 0 of the sheet.
            this.helice = new CCSprite { ScaleX = 1.0f, ScaleY = 2f, PositionX = player.PositionX + 362f, PositionY = player.PositionY + 98f, AnchorPoint = Point.AnchorMiddleBottom, BlendFunc = CCBlendFunc.NonPremultiplied, SpriteFrame = (this.spriteSheetHelice.Frames[0]), Opacity = 255 };
            // The propeller loops through all sheet frames at 0.15 s per frame, without end.
            CCRepeatForever efectoHelice = new CCRepeatForever(new CCAnimate(new CCAnimation(this.spriteSheetHelice.Frames, 0.15f)));
            this.helice.RunActions(efectoHelice);
            this.listElements = new Dictionary<CCSprite, List<float>>()
            {
                { helice, new List<float> {  0, 1 } }
            };

            // "Activacion" de amigos
            if (numberStars == 1)
            {
                // Each higher star count turns on shadows 1 to n, but sets only the n-th
                // animationFriend flag. A count of 0 or above 3 changes nothing.
                player.playerMovement.sombra1check = true;
                player.playerMovement.animationFriend1 = true;
            }
            else if (numberStars == 2)
            {
                player.playerMovement.animationFriend2 = true;
                player.playerMovement.sombra1check = true;
                player.playerMovement.sombra2check = true;

            }
            else if (numberStars == 3)
            {
                player.playerMovement.animationFriend3 = true;
                player.playerMovement.sombra1check = true;
                player.playerMovement.sombra2check = true;
                player.playerMovement.sombra3check = true;
            }
        }

        // Metodo Publico Update
        public override void Actions(Player player, Bullets bullets, HudPlayerInfo playerInfo)
        {
            // The base actions run first. The opacity settings below then override whatever they
            // set for these sprites.
            MoreActions(playerInfo, bullets);
            // Destello de disparo, siempre que sea posible disparar se mostraran, de lo contrario seran invisibles
            if (player.playerMovement.estoyInmovil)
            {
                // The flash and propeller show only while the player is still.
                this.destelloDisparo.Opacity = 255;
                this.helice.Opacity = 255;
            }
            else
            {
                this.destelloDisparo.Opacity = 0;
                this.helice.Opacity = 0;
            }
            // In the "go" state, the propeller and the main sprite are hidden even when the player
            // is still. In the "back" state, the propeller is shown even when moving.
            if (this.isInPlanet == "go")
            {
                this.helice.Opacity = 0;
                player.playerMovement.listNormal[0][0].Sprite.Opacity = 0;
            }
            else if (this.isInPlanet == "back")
            {
                this.helice.Opacity = 255;
            }
            // Called every frame, so touchedEnd is forced true for the whole time a special is
            // active.
            YellowSpecial(player);
        }

        // Anadir balas
        public override void AddBulletPlayer(Player jugador, Bullets bullets, string bulletType, float posX, float posY)
        {
            // Cada que se pueda disparar el arreglo booleano es verdadero y se anade la bala
            if (jugador.readyToFire && jugador.waitBullets == false)
            {
                // The bullet spawns 50% of screenRight to the right of the given x.
                bullets.AddBullet(jugador, bulletType, posX + MainActivity.GiveMePercentage(MainActivity.screenRight, 50), posY, jugador.playerType.tamanoBalaX, jugador.playerType.tamanoBalaY, jugador.sizeXMaxFactor); 

                // Clearing readyToFire limits firing to one bullet until the flag is set again.
                jugador.readyToFire = false;
                // The flash grows to full height in 0.1 s, then shrinks back to 0 in 0.1 s.
                SequenceAnimationSprite(this.destelloDisparo, 1, false, new CCFiniteTimeAction[] { ZoomTo(0.1f, 1, 1, "1.1"), ZoomTo(0.1f, 1, 0, "1.1") });

            }
        }

        public void YellowSpecial(Player player)
        {
            if (player.isUsingSpecial)
            {
                player.touchedEnd = true;
            }
        }

        // Logica para activar el especial del amigo
        public override void SpecialLogic(Player jugador, Player player, int counterBar, Bullets bullets)
        {
            // isFriendAdded and activateAnimations are set even when counterBar is outside 1 to 3.
            // In that case the previous level's duration and counterBarTest are used again.
            this.isFriendAdded = true;

            // Level n uses friendsLive[n - 1] as its duration: 8 s, 11 s or 17 s.
            if ((counterBar == 1) )
            {
                this.vidaFriend = this.friendsLive[0];
                this.protectionType = "Player/YellowPlayer/special1";
                this.counterBarTest = 1;
                this.showProtection1 = true;
                this.showProtection2 = false;
                this.showProtection3 = false;
                jugador.continueGame = false;
            }
            else if ((counterBar == 2) )
            {
                vidaFriend = friendsLive[1];
                protectionType = "Player/YellowPlayer/special2";
                counterBarTest = 2;
                showProtection1 = false;
                showProtection2 = true;
                showProtection3 = false;
                jugador.continueGame = false;
            }
            else if ((counterBar == 3) )
            {
                vidaFriend = friendsLive[2];
                protectionType = "Player/YellowPlayer/special3";
                counterBarTest = 3;
                showProtection1 = false;
                showProtection2 = false;
                showProtection3 = true;
                jugador.continueGame = false;
            }
            this.activateAnimations = true;
        }

        // Logica de las balas
        public override void LogicBullet(Player jugador, Bullets bullets)
        {
            if (jugador.canFire)
            {
                AddBulletPlayer(jugador, bullets, jugador.playerCommon.typeBullet, jugador.PositionX, jugador.PositionY);
            }
            // Bullets above 95% of screenTop are removed, iterating from the end so that each
            // removal does not shift items not yet visited.
            for (var i = bullets.balas.Count - 1; i > -1; i--)
            {
                var playerBullet = bullets.balas[i];
                if (playerBullet.PositionY > (MainActivity.GiveMePercentage(MainActivity.screenTop, 95)))
                {
                    playerBullet.RemoveFromParent();
                    bullets.balas.Remove(playerBullet);
                }
            }
            // Moving happens in a separate loop after culling, because removing from balas inside
            // a foreach over it would break the enumeration.
            foreach (var playerBullet in bullets.balas)
            {
                bullets.MoveYellowBullet(playerBullet, jugador.playerType.bulletSpeed);
            }

            // All three protections and the ball effect are centered 50% of screenRight and 30% of
            // screenTop away from the player, matching the bullet spawn x.
            var playerXDiff = MainActivity.GiveMePercentage(MainActivity.screenRight, 50);
            var playerYDiff = MainActivity.GiveMePercentage(MainActivity.screenTop, 30);
            

            bullets.protection1.PositionX = jugador.PositionX + playerXDiff;
            bullets.protection1.PositionY = jugador.PositionY + playerYDiff;
            bullets.protection2.PositionX = jugador.PositionX + playerXDiff;
            bullets.protection2.PositionY = jugador.PositionY + playerYDiff;
            bullets.protection3.PositionX = jugador.PositionX + playerXDiff;
            bullets.protection3.PositionY = jugador.PositionY + playerYDiff;
            // bolaEffect can be null, so it is moved only when it exists.
            if (bullets.bolaEffect != null)
            {
                bullets.bolaEffect.PositionX = jugador.PositionX + playerXDiff;
                bullets.bolaEffect.PositionY = jugador.PositionY + playerYDiff;
            }

            bullets.playerSprite.PositionX = jugador.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 50);
            bullets.playerSprite.PositionY = jugador.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3);
        }

        // Interaccion bala del Amarillo con las balas de los enemigos
        public override void InteractionBulletEnemigo(Bullets bullets, CCSprite bala)
        {
            // Remueve la bala y la saca de la lista
            bala.RemoveFromParent();
            // A yellow bullet is used up when it hits an enemy bullet: it is removed from the
            // scene and from the list.
            bullets.balas.Remove(bala);
        }

        // Logica de las protecciones
        private void ProtectionVisibility(Bullets bullets)
        {
            // Only the protection for the current level stays visible; the other two are set to
            // opacity 0 on every call. The pulse and fade for that level start only once, guarded
            // by its show flag.
            if (this.counterBarTest == 1)
            {
                bullets.protection2.Opacity = 0;
                bullets.protection3.Opacity = 0;
                if (this.showProtection1)
                {
                    this.showProtection1 = false;
                    // Each pulse grows to 1.5 and shrinks to 0.9, fading between 220 and 50, which
                    // takes 1 s per cycle.
                    SequenceAnimationSprite(bullets.protection1, 3, false, new CCFiniteTimeAction[] { ZoomTo(0.5f, 1.5f, 1.5f, "1.1"), ZoomTo(0.5f, 0.9f, 0.9f, "1.1") });
                    SequenceAnimationSprite(bullets.protection1, 3, false, new CCFiniteTimeAction[] { OpacityTo(0.5f, 220, "1.1"), OpacityTo(0.5f, 50, "1.1") });
                    // For level 1, the sprite fades out after 3 s, the same time as the 3 passed
                    // to AddEffectBola. Levels 2 and 3 use 5 and 7.
                    SequenceAnimationSprite(bullets.protection1, 1, false, new CCFiniteTimeAction[] { WaitAction(3), OpacityTo(0.1f, 0, "1.1") });
                    bullets.AddEffectBola(3, 3);
                }
            }
            else if (this.counterBarTest == 2)
            {
                bullets.protection1.Opacity = 0;
                bullets.protection3.Opacity = 0;
                if (this.showProtection2)
                {
                    this.showProtection2 = false;
                    SequenceAnimationSprite(bullets.protection2, 5, false, new CCFiniteTimeAction[] { ZoomTo(0.5f, 1.5f, 1.5f, "1.1"), ZoomTo(0.5f, 0.9f, 0.9f, "1.1") });
                    SequenceAnimationSprite(bullets.protection2, 5, false, new CCFiniteTimeAction[] { OpacityTo(0.5f, 220, "1.1"), OpacityTo(0.5f, 50, "1.1") });
                    SequenceAnimationSprite(bullets.protection2, 1, false, new CCFiniteTimeAction[] { WaitAction(5), OpacityTo(0.1f, 0, "1.1") });
                    bullets.AddEffectBola(5, 5);
                }
            }
            else if (this.counterBarTest == 3)
            {
                bullets.protection1.Opacity = 0;
                bullets.protection2.Opacity = 0;
                if (this.showProtection3)
                {
                    this.showProtection3 = false;

                    SequenceAnimationSprite(bullets.protection3, 7, false, new CCFiniteTimeAction[] { ZoomTo(0.5f, 1.5f, 1.5f, "1.1"), ZoomTo(0.5f, 0.9f, 0.9f, "1.1") });
                    SequenceAnimationSprite(bullets.protection3, 7, false, new CCFiniteTimeAction[] { OpacityTo(0.5f, 220, "1.1"), OpacityTo(0.5f, 50, "1.1") });
                    SequenceAnimationSprite(bullets.protection3, 1, false, new CCFiniteTimeAction[] { WaitAction(7), OpacityTo(0.1f, 0, "1.1") });
                    bullets.AddEffectBola(7, 7);

                }
            }
        }

        // Interaccion balas enemigas con el jugador
        public override void InteractionBulletPlayer(BulletsEnemy bulletsEnemy, Bullets bullets, Player jugador, HudPlayerInfo playerInfo,    HudLevelBar levelBar, ref float frameTimeInSeconds, HudEffects effects, Cabin cabin)
        {
            // The hit effect is placed 11% of screenRight left of and 3% of screenTop above the
            // player sprite.
            effects.frontTouch.PositionX = bullets.playerSprite.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 11);
            effects.frontTouch.PositionY = bullets.playerSprite.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3);
            // Frames que pasan desde que choca con un enemigo
            tiempoToque += frameTimeInSeconds;
            // Enemy bullets are visited from the end, so if the callee removes the current bullet
            // from the list, the lower indices are still visited.
            for (var i = bulletsEnemy.GetBullets().Count - 1; i > -1; i--)
            {
                var bulletEnemy = bulletsEnemy.GetBullets()[i];

                InteractionPlayerEnemyBullet(bulletEnemy, bulletsEnemy.GetBullets(), bullets, jugador, playerInfo, ref levelBar, ref tiempoPasadoToque, effects, cabin);
            }
            // Revisa que animacion proteccion debe mostrar
            ProtectionAnimations(bullets, jugador);
        }
        /// <summary>
        /// Runs once per SpecialLogic call. It starts the barrier animations and a timer that ends
        /// the special before the barrier's full duration. For example, at level 2 vidaFriend is
        /// 11, so removeProt runs at 9.5 s and hides all protections and clears isUsingSpecial. The
        /// zoom to 25 does not start until 11.5 s.
        /// </summary>
        private void ProtectionAnimations(Bullets bullets, Player jugador)
        {

            // Activa las animaciones del efecto de la barrera
            if (this.activateAnimations)
            {
                // Asegura que si se este activando
                this.activateAnimations = false;

                // Revisa que barrera debe mostrar
                ProtectionVisibility(bullets);
                
                // Animaciones de la barrera obtenida
                SequenceAnimationSprite(bullets.protection1, 1, false, new CCFiniteTimeAction[] { ZoomTo(0.5f, 1.1f, 1.1f, "1.2"), WaitAction(vidaFriend), ZoomTo(1f, 25, 25, "1.1") });
                // Each protection first settles at a slightly different scale (1.1, 1.2, 1.3),
                // waits vidaFriend seconds, then expands to 25 over 1 s.
                SequenceAnimationSprite(bullets.protection2, 1, false, new CCFiniteTimeAction[] { ZoomTo(0.5f, 1.2f, 1.2f, "1.2"), WaitAction(vidaFriend), ZoomTo(1f, 25, 25, "1.1") });
                SequenceAnimationSprite(bullets.protection3, 1, false, new CCFiniteTimeAction[] { ZoomTo(0.5f, 1.3f, 1.3f, "1.2"), WaitAction(vidaFriend), ZoomTo(1f, 25, 25, "1.1") });
                // Metodo
                CCCallFunc removeProt = new CCCallFunc(() =>
                {
                    bullets.protection1.Opacity = 0;
                    bullets.protection2.Opacity = 0;
                    bullets.protection3.Opacity = 0;
                    jugador.isUsingSpecial = false;
                });
                // protection1 only hosts this timer; the callback acts on all three protections
                // and the player. It fires 1.5 s before the end of the wait.
                SequenceAnimationSprite(bullets.protection1, 1, false, new CCFiniteTimeAction[] { WaitAction(vidaFriend - 1.5f), removeProt });
            }
        }

        // Anade los sprites a la capa, sprites especificos de cada personaje
        public override void AddPersonalSprites(CCLayer layer)
        {
            // Both sprites are added at z-order 1 on the given layer.
            layer.AddChild(this.destelloDisparo, 1);
            layer.AddChild(this.helice, 1);
        }
    }

}
