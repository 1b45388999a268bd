/*
 * Builds and drives the red player ship's turbine and armour visuals and its shooting rules on top
 * of PlayerCharacteristics. The constructor creates a zooming turbina sprite and three transparent
 * armour sprites, revealing the armours cumulatively from the star count it receives.
 * AddPersonalSprites must attach them all to a layer. Each frame, Actions sets turbina visibility
 * from the movement and planet state. LogicBullet fires unless a special is in use, culls and
 * moves bullets, keeps rays on the ship, and plays an armour animation the first time rankStars
 * reaches one, two or three entries.
 */
using CocosSharp;
using System.Collections.Generic;

namespace WingsSavior.Common.Layers.Player
{
    public class RedPlayerCharacteristics : PlayerCharacteristics
    {
        /// <summary>
        /// Latches for the one-time armour animations in LogicBullet; they start false, and only
        /// LogicBullet sets them.
        /// </summary>
        public bool activateRed = false, activateOrange = false, activateBlue = false;

        public RedPlayerCharacteristics(Player player, PlayerTypes playerType, PlayerCommon playerCommon, int numberStars)
        {
            // AddSprite builds turbina from the type's image, scaled 1.6 by 2 and anchored at its
            // top middle, 363 right and 19 up from the player; its return value replaces the
            // field.
            turbina = playerCommon.AddSprite(turbina, playerType.turbinaString, 1.6f, 2f, player.PositionX + 363, player.PositionY + 19, 255, CCPoint.AnchorMiddleTop);
            Animations.SequenceAnimationSprite(turbina, 1, true, Animations.ZoomTo(0.1f, 1.5f, 1.5f, "1.1"), Animations.ZoomTo(0.1f, 1.5f, 3f, "1.1"));
            
            listElements = new Dictionary<CCSprite, List<float>>();
            // turbina is the only listElements entry, stored with the pair {0, 1}.
            listElements.Add(turbina, new List<float> { 0, 1 });

            // The three armour sprites start at scale 4 and fully transparent, each at its own
            // height (orange 110, blue 50, red 90 above the player); red alone starts at x 365,
            // while its animation targets 360, 90.
            orangeArmour = new CCSprite("Player/RedPlayer/orange_armour")
            {
                ScaleX = 4f,
                ScaleY = 4f,
                PositionX = player.PositionX + 360,
                PositionY = player.PositionY + 110,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            blueArmour = new CCSprite("Player/RedPlayer/blue_armour")
            {
                ScaleX = 4f,
                ScaleY = 4f,
                PositionX = player.PositionX + 360,
                PositionY = player.PositionY + 50,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            redArmour = new CCSprite("Player/RedPlayer/red_armour")
            {
                ScaleX = 4f,
                ScaleY = 4f,
                PositionX = player.PositionX + 365,
                PositionY = player.PositionY + 90,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };

            // Armour shown at construction builds up with the star count: 1 reveals red, 2 reveals
            // orange and red, and 3 reveals blue, orange and red; any other value leaves all three
            // transparent.
            if (numberStars == 1)
            {
                redArmour.Opacity = 255;
                Animations.SequenceAnimationSprite(redArmour, 1, false,
                        Animations.ZoomTo(1f, 1f, 1f, "2.1")
                    );
                Animations.SequenceAnimationSprite(redArmour, 1, false,
                        Animations.MoveTo(1f, 360, 90, "2.1")
                    );
            }
            else if (numberStars == 2)
            {
                orangeArmour.Opacity = 255;
                Animations.SequenceAnimationSprite(orangeArmour, 1, false,
                        Animations.ZoomTo(1f, 1.5f, 1.5f, "2.1")
                    );
                Animations.SequenceAnimationSprite(orangeArmour, 1, false,
                        Animations.MoveTo(1f, 360, 110, "2.1")
                    );
                redArmour.Opacity = 255;
                Animations.SequenceAnimationSprite(redArmour, 1, false,
                        Animations.ZoomTo(1f, 1f, 1f, "2.1")
                    );
                Animations.SequenceAnimationSprite(redArmour, 1, false,
                        Animations.MoveTo(1f, 360, 90, "2.1")
                    );
            }
            else if(numberStars == 3)
            {
                blueArmour.Opacity = 255;
                Animations.SequenceAnimationSprite(blueArmour, 1, false,
                        Animations.ZoomTo(1f, 1.3f, 1.3f, "2.1")
                    );
                Animations.SequenceAnimationSprite(blueArmour, 1, false,
                        Animations.MoveTo(1f, 360, 50, "2.1")
                    );
                orangeArmour.Opacity = 255;
                Animations.SequenceAnimationSprite(orangeArmour, 1, false,
                        Animations.ZoomTo(1f, 1.5f, 1.5f, "2.1")
                    );
                Animations.SequenceAnimationSprite(orangeArmour, 1, false,
                        Animations.MoveTo(1f, 360, 110, "2.1")
                    );
                redArmour.Opacity = 255;
                Animations.SequenceAnimationSprite(redArmour, 1, false,
                        Animations.ZoomTo(1f, 1f, 1f, "2.1")
                    );
                Animations.SequenceAnimationSprite(redArmour, 1, false,
                        Animations.MoveTo(1f, 360, 90, "2.1")
                    );
            }
        }

        /// <summary>
        /// Same visibility rules as the blue ship's helice: idle shows turbina, moving hides it,
        /// then the planet state overrides both; e.g. a moving player with isInPlanet "back" ends
        /// at opacity 255.
        /// </summary>
        public override void Actions(Player player, Bullets bullets, HudPlayerInfo playerInfo)
        {
            MoreActions(playerInfo, bullets);
            if (player.playerMovement.estoyInmovil)
            {
                turbina.Opacity = 255;
            }
            else
            {
                turbina.Opacity = 0;
            }

            // Si está en el planeta, desaparece la turbina
            if (isInPlanet == "go")
            {
                turbina.Opacity = 0;
                player.playerMovement.listNormal[0][0].Sprite.Opacity = 0;
            }
            else if (isInPlanet == "back")
            {
                turbina.Opacity = 255;
            }

            RedSpecial(player, bullets);
        }

        public override void AddBulletPlayer(Player jugador, Bullets bullets, string bulletType, float posX, float posY)
        {
            // Also refuses to fire while a special is in use, and spawns 2% of screen height above
            // posY; clearing readyToFire limits it to one shot per readiness.
            if (jugador.readyToFire && !jugador.waitBullets && !jugador.isUsingSpecial)
            {
                bullets.AddBullet(jugador, bulletType, posX + MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                posY + MainActivity.GiveMePercentage(MainActivity.screenTop, 2), jugador.playerType.tamanoBalaX, jugador.playerType.tamanoBalaY,
                jugador.sizeXMaxFactor);
                jugador.readyToFire = false;
            }
        }

        public void RedSpecial(Player player, Bullets bullets)
        {
        }

        /// <summary>
        /// Clears continueGame on jugador and starts the red ray for player with counterBar.
        /// </summary>
        public override void SpecialLogic(Player jugador, Player player, int counterBar, Bullets bullets)
        {
            jugador.continueGame = false;
            bullets.RedRay(player, counterBar);
        }

        public override void LogicBullet(Player jugador, Bullets bullets)
        {
            if (jugador.canFire)
                AddBulletPlayer(jugador, bullets, jugador.playerCommon.typeBullet, jugador.PositionX, jugador.PositionY);

            // Culls bullets above 95% of the screen top, walking backwards so removals don't skip
            // elements, and before the foreach so that loop never walks a changing collection.
            for (int i = (bullets.balas.Count - 1); i > -1; i--)
            {
                // Si la bala se ha salido de la pantalla por arriba, ya no es necesaria, la destruimos
                CCSprite bala = bullets.balas[i];

                if (bala.PositionY > MainActivity.GiveMePercentage(MainActivity.screenTop, 95))
                {
                    bala.RemoveFromParent();
                    bullets.balas.Remove(bala);
                }
            }

            // Movemos las balas todas
            foreach (var bala in bullets.balas)
            {
                bullets.MoveRedBullet(bala, jugador.playerType.bulletSpeed);
            }

            // posX de la nave
            bullets.playerSprite.PositionX = jugador.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 50);
            // Keeps the bullets' player sprite half a screen width right of and 3% above the
            // player; the rays below follow this sprite.
            bullets.playerSprite.PositionY = jugador.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3);

            // Each ray takes the player sprite's x. Its y offset depends on which converted scale
            // its ScaleY exactly equals: 1.61 adds 2% of screen height, 1.62 and 1.63 add 1%, and
            // any other ScaleY keeps the ray's current y. The float equality holds only when
            // ScaleY equals the value ConvertScreenSize returns.
            foreach (var ray in bullets.rays)
            {
                ray.PositionX = bullets.playerSprite.PositionX;

                if (ray.ScaleY == MainActivity.ConvertScreenSize(1.61f, "width"))
                {
                    ray.PositionY = bullets.playerSprite.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 2);
                }
                else if (ray.ScaleY == MainActivity.ConvertScreenSize(1.62f, "width"))
                {
                    ray.PositionY = bullets.playerSprite.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 1);
                }
                else if (ray.ScaleY == MainActivity.ConvertScreenSize(1.63f, "width"))
                {
                    ray.PositionY = bullets.playerSprite.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 1);
                }

                // A dead player collapses every ray to zero width.
                if (jugador.isPlayerDead)
                {
                    ray.ScaleX = 0;
                }
            }
            // isPlayerDead is cleared after the loop on every call, even with no rays, so the
            // first LogicBullet call that sees it consumes it.
            jugador.isPlayerDead = false;

            // Unlike the constructor, each count here reveals only its own armour; e.g. reaching 3
            // animates the blue armour alone, once, through activateBlue.
            if (jugador.playerCommon.rankStars.Count == 1)
            {
                if (!activateRed)
                {
                    activateRed = true;
                    redArmour.Opacity = 255;
                    Animations.SequenceAnimationSprite(redArmour, 1, false,
                        Animations.ZoomTo(1f, 1f, 1f, "2.1")
                    );
                    Animations.SequenceAnimationSprite(redArmour, 1, false,
                        Animations.MoveTo(1f, 360, 90, "2.1")
                    );
                }
            }
            else if (jugador.playerCommon.rankStars.Count == 2)
            {
                if (!activateOrange)
                {
                    activateOrange = true;
                    orangeArmour.Opacity = 255;
                    Animations.SequenceAnimationSprite(orangeArmour, 1, false,
                        Animations.ZoomTo(1f, 1.5f, 1.5f, "2.1")
                    );
                    Animations.SequenceAnimationSprite(orangeArmour, 1, false,
                        Animations.MoveTo(1f, 360, 110, "2.1")
                    );
                }
            }
            else if (jugador.playerCommon.rankStars.Count == 3)
            {
                if (!activateBlue)
                {
                    activateBlue = true;
                    blueArmour.Opacity = 255;
                    Animations.SequenceAnimationSprite(blueArmour, 1, false,
                        Animations.ZoomTo(1f, 1.3f, 1.3f, "2.1")
                    );
                    Animations.SequenceAnimationSprite(blueArmour, 1, false,
                        Animations.MoveTo(1f, 360, 50, "2.1")
                    );
                }
            }
        }

        /// <summary>
        /// The player bullet is detached and dropped from balas only when specialActivated is
        /// false.
        /// </summary>
        public override void InteractionBulletEnemigo(Bullets bullets, CCSprite bala)
        {
            // Si el ray está activado, las balas no afectan
            if (!specialActivated)
            {
                bala.RemoveFromParent();
                bullets.balas.Remove(bala);
            }
        }

        /// <summary>
        /// Same steps as the blue ship: moves frontTouch 11% of width left and 3% up from the
        /// player sprite, adds frame time to tiempoToque, and checks enemy bullets from the end so
        /// removals don't skip entries.
        /// </summary>
        public override void InteractionBulletPlayer(BulletsEnemy bulletsEnemy, Bullets bullets, Player jugador, HudPlayerInfo playerInfo,
            HudLevelBar levelBar, ref float frameTimeInSeconds, HudEffects effects, Cabin cabin)
        {
            effects.frontTouch.PositionX = bullets.playerSprite.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 11);
            effects.frontTouch.PositionY = bullets.playerSprite.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3);
            tiempoToque += frameTimeInSeconds;

            for (int i = bulletsEnemy.GetBullets().Count - 1; i > -1; i--)
            {
                CCSprite bala = bulletsEnemy.GetBullets()[i];
                InteractionPlayerEnemyBullet(bala, bulletsEnemy.GetBullets(), bullets, jugador, playerInfo, ref levelBar, ref tiempoPasadoToque, effects, cabin);
            }
        }

        /// <summary>
        /// Call after construction: turbina draws at z-order 1 and the armours at 2, so the armour
        /// draws above the turbine.
        /// </summary>
        public override void AddPersonalSprites(CCLayer layer)
        {
            layer.AddChild(turbina, 1);
            layer.AddChild(redArmour, 2);
            layer.AddChild(blueArmour, 2);
            layer.AddChild(orangeArmour, 2);
        }
    }
}
