/*
 * Builds and drives the blue player ship's extra visuals and shooting rules on top of
 * PlayerCharacteristics. The constructor creates the animated helice sprite and three transparent
 * support slots, each with a support, a missile and an animation sprite. AddPersonalSprites must
 * then attach them to a layer before anything shows. Each frame, Actions sets the helice's
 * visibility from the movement and planet state. LogicBullet fires, culls and moves bullets, and
 * plays a one-time slot animation when rankStars reaches one, two or three entries;
 * InteractionBulletPlayer checks each enemy bullet against the player.
 */
using CocosSharp;
using System.Collections.Generic;

namespace WingsSavior.Common.Layers.Player
{
    public class BluePlayerCharacteristics : PlayerCharacteristics
    {
        /// <summary>
        /// Sprite sheet whose frames give the helice its first frame and drive its endless cycle at
        /// 0.2 s per frame.
        /// </summary>
        public CCSpriteSheet spriteSheetHelice;
        public bool activateAnimations = true;
        /// <summary>
        /// Latches for the one-time support animations in LogicBullet: once one is set, its rank
        /// count no longer restarts that animation, and nothing in this class clears them.
        /// </summary>
        private bool activateSupport1 = false;
        private bool activateSupport2 = false;
        private bool activateSupport3 = false;

        /// <summary>
        /// Places every sprite at a fixed offset from the player's position at construction time;
        /// the sprites are only created and configured here, and appear only after
        /// AddPersonalSprites adds them to a layer.
        /// </summary>
        public BluePlayerCharacteristics(Player player, PlayerTypes playerType, PlayerCommon playerCommon, int numberStars)
        {
            spriteSheetHelice = new CCSpriteSheet("Player/BluePlayer/helice.plist");
            helice = new CCSprite
            {
                ScaleX = 0.8f,
                ScaleY = 1.3f,
                PositionX = player.PositionX + 361,
                PositionY = player.PositionY + 92,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                SpriteFrame = spriteSheetHelice.Frames[0],
                Opacity = 255
            };
            // One 0.2 s frame per sheet entry, wrapped in CCRepeatForever so the frame cycle never
            // ends while the sprite runs actions.
            var animateHelice = new CCAnimation(spriteSheetHelice.Frames, 0.2f);
            var forever = new CCRepeatForever(new CCAnimate(animateHelice));

            helice.RunActions(forever);
            // Hides the player's first normal-movement sprite; Actions repeats this when
            // isInPlanet is "go".
            player.playerMovement.listNormal[0][0].Sprite.Opacity = 0;

            listElements = new Dictionary<CCSprite, List<float>>();
            // The helice is the only entry in listElements, stored with the pair {0, 1}.
            listElements.Add(helice, new List<float> { 0, 1 });

            // Shared scale for the support and missile sprites; the animation sprites start larger
            // (4.5, 3.5 and 3.5).
            float ampliacion = 2;
            // Slot 1 sits 305 right and 115 up from the player, with its missile 5 lower; all
            // three of its sprites start fully transparent.
            soporte1 = new CCSprite("Player/BluePlayer/soporte_bomba")
            {
                ScaleX = ampliacion,
                ScaleY = ampliacion,
                PositionX = player.PositionX + 305,
                PositionY = player.PositionY + 115,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            misil1 = new CCSprite("Player/BluePlayer/misil_bomba1")
            {
                ScaleX = ampliacion,
                ScaleY = ampliacion,
                PositionX = player.PositionX + 305,
                PositionY = player.PositionY + 110,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            soporteAnimation1 = new CCSprite("Player/BluePlayer/animate_support1")
            {
                ScaleX = 4.5f,
                ScaleY = 4.5f,
                PositionX = player.PositionX + 305,
                PositionY = player.PositionY + 115,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            // Slot 2 mirrors slot 1 at an x offset of 415.
            soporte2 = new CCSprite("Player/BluePlayer/soporte_bomba")
            {
                ScaleX = ampliacion,
                ScaleY = ampliacion,
                PositionX = player.PositionX + 415,
                PositionY = player.PositionY + 115,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            misil2 = new CCSprite("Player/BluePlayer/misil_bomba1")
            {
                ScaleX = ampliacion,
                ScaleY = ampliacion,
                PositionX = player.PositionX + 415,
                PositionY = player.PositionY + 110,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            soporteAnimation2 = new CCSprite("Player/BluePlayer/animate_support1")
            {
                ScaleX = 3.5f,
                ScaleY = 3.5f,
                PositionX = player.PositionX + 415,
                PositionY = player.PositionY + 115,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            // Slot 3 sits between the other two at x offset 360 and higher at 125, with its own
            // missile and animation images.
            soporte3 = new CCSprite("Player/BluePlayer/soporte_bomba")
            {
                ScaleX = ampliacion,
                ScaleY = ampliacion,
                PositionX = player.PositionX + 360,
                PositionY = player.PositionY + 125,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            misil3 = new CCSprite("Player/BluePlayer/misil_bomba2")
            {
                ScaleX = ampliacion,
                ScaleY = ampliacion,
                PositionX = player.PositionX + 360,
                PositionY = player.PositionY + 120,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
            soporteAnimation3 = new CCSprite("Player/BluePlayer/animate_support2")
            {
                ScaleX = 3.5f,
                ScaleY = 3.5f,
                PositionX = player.PositionX + 360,
                PositionY = player.PositionY + 120,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                Opacity = 0
            };
        }

        /// <summary>
        /// The planet check runs after the movement check, so "go" and "back" override the
        /// idle-based visibility; e.g. an idle player with isInPlanet "go" ends with helice opacity
        /// 0, not 255.
        /// </summary>
        public override void Actions(Player player, Bullets bullets, HudPlayerInfo playerInfo)
        {
            // Shared base-class frame actions run before the blue-specific visibility rules.
            MoreActions(playerInfo, bullets);

            if (player.playerMovement.estoyInmovil)
            {
                helice.Opacity = 255;
            }
            else
            {
                helice.Opacity = 0;
            }

            // Si está en el planeta, desaparece la helice
            if (isInPlanet == "go")
            {
                helice.Opacity = 0;
                player.playerMovement.listNormal[0][0].Sprite.Opacity = 0;
            }
            else if (isInPlanet == "back")
            {
                helice.Opacity = 255;
            }

            BlueSpecial(player);
        }

        /// <summary>
        /// Spawns at most one bullet per readiness: firing needs readyToFire set and waitBullets
        /// clear, and then clears readyToFire. The bullet starts half a screen width right of posX,
        /// at the same height.
        /// </summary>
        public override void AddBulletPlayer(Player jugador, Bullets bullets, string bulletType, float posX, float posY)
        {
            if (jugador.readyToFire && !jugador.waitBullets)
            {
                bullets.AddBullet(jugador, bulletType, posX + MainActivity.GiveMePercentage(MainActivity.screenRight, 50),
                posY, jugador.playerType.tamanoBalaX, jugador.playerType.tamanoBalaY, jugador.sizeXMaxFactor);
                jugador.readyToFire = false;
            }
        }

        /// <summary>
        /// Clears continueGame on jugador, then launches the bomb for player with counterBar passed
        /// through unchanged.
        /// </summary>
        public override void SpecialLogic(Player jugador, Player player, int counterBar, Bullets bullets)
        {
            jugador.continueGame = false;
            bullets.BlueBomb(player, counterBar);
        }

        public override void LogicBullet(Player jugador, Bullets bullets)
        {
            if (jugador.canFire)
                AddBulletPlayer(jugador, bullets, jugador.playerCommon.typeBullet, jugador.PositionX, jugador.PositionY);

            // Culls bullets above 95% of the screen top, walking backwards so removing index i
            // never shifts an unvisited element. This runs before the foreach below, so that loop
            // never walks a collection being changed.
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
                // Surviving bullets advance by the ship type's bulletSpeed on each call.
                bullets.MoveBlueBullet(bala, jugador.playerType.bulletSpeed);
            }

            // posX de la nave
            bullets.playerSprite.PositionX = jugador.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 50);
            // Keeps the bullets' player sprite half a screen width right of and 3% of the screen
            // height above the player, matching the x offset used when firing.
            bullets.playerSprite.PositionY = jugador.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3);

            // Only exact counts of 1, 2 and 3 do anything, each once through its latch; if the
            // count jumps from 1 to 3 between calls, slot 2's animation never plays.
            if (jugador.playerCommon.rankStars.Count == 1)
            {
                if (!activateSupport1)
                {
                    activateSupport1 = true;
                    // Shows the animation sprite, then runs a zoom, and separately a move to 305,
                    // 115 (slot 1's constructor offsets) whose sequence ends with the hide
                    // callback setting opacity back to 0.
                    soporteAnimation1.Opacity = 255;
                    var hide = new CCCallFunc(delegate
                    {
                        soporteAnimation1.Opacity = 0;
                    });
                    Animations.SequenceAnimationSprite(soporteAnimation1, 1, false,
                        Animations.ZoomTo(1f, 1.5f, 1.5f, "2.1")
                    );
                    Animations.SequenceAnimationSprite(soporteAnimation1, 1, false,
                        Animations.MoveTo(1f, 305, 115, "2.1"), hide
                    );
                }
            }
            else if (jugador.playerCommon.rankStars.Count == 2)
            {
                if (!activateSupport2)
                {
                    activateSupport2 = true;
                    // Same steps for slot 2, moving to its 415, 115 offsets before hiding.
                    soporteAnimation2.Opacity = 255;
                    var hide = new CCCallFunc(delegate
                    {
                        soporteAnimation2.Opacity = 0;
                    });
                    Animations.SequenceAnimationSprite(soporteAnimation2, 1, false,
                        Animations.ZoomTo(1f, 1.5f, 1.5f, "2.1")
                    );
                    Animations.SequenceAnimationSprite(soporteAnimation2, 1, false,
                        Animations.MoveTo(1f, 415, 115, "2.1"), hide
                    );
                }
            } 
            else if(jugador.playerCommon.rankStars.Count == 3)
            {
                if (!activateSupport3)
                {
                    activateSupport3 = true;
                    // Same steps for slot 3, moving to 360, 120, the x and y offsets of its
                    // missile and animation sprites.
                    soporteAnimation3.Opacity = 255;
                    var hide = new CCCallFunc(delegate
                    {
                        soporteAnimation3.Opacity = 0;
                    });
                    Animations.SequenceAnimationSprite(soporteAnimation3, 1, false,
                        Animations.ZoomTo(1f, 1.5f, 1.5f, "2.1")
                    );
                    Animations.SequenceAnimationSprite(soporteAnimation3, 1, false,
                        Animations.MoveTo(1f, 360, 120, "2.1"), hide
                    );
                }
            }
        }

        /// <summary>
        /// Opacity marks the bullet kind here: 255 bullets leave balas at once, 254 ones leave
        /// additionalBombs after a 1.2 s wait, and any other opacity leaves the bullet in place.
        /// </summary>
        public override void InteractionBulletEnemigo(Bullets bullets, CCSprite bala)
        {
            if(bala.Opacity == 255)
            {
                bala.RemoveFromParent();
                bullets.balas.Remove(bala);
            }
            else if(bala.Opacity == 254)
            {
                var delete = new CCCallFunc(delegate
                {
                    bala.RemoveFromParent();
                    bullets.additionalBombs.Remove(bala);
                });

                // The delayed removal runs as an action sequence on the helice sprite, not on the
                // bullet; the callback captures bala, so it removes that same bullet when the wait
                // ends.
                Animations.SequenceAnimationSprite(helice, 1, false, Animations.WaitAction(1.2f), delete);
            }
        }

        /// <summary>
        /// Sets touchedEnd whenever the player is using its special; nothing in this class clears
        /// it.
        /// </summary>
        public void BlueSpecial(Player player)
        {
            if (player.isUsingSpecial)
            {
                player.touchedEnd = true;
            }
        }

        /// <summary>
        /// Keeps the frontTouch effect 11% of screen width left of and 3% above the player sprite,
        /// and adds this frame's time to tiempoToque. It then checks every enemy bullet against the
        /// player.
        /// </summary>
        public override void InteractionBulletPlayer(BulletsEnemy bulletsEnemy, Bullets bullets, Player jugador, HudPlayerInfo playerInfo,
            HudLevelBar levelBar, ref float frameTimeInSeconds, HudEffects effects, Cabin cabin)
        {
            effects.frontTouch.PositionX = bullets.playerSprite.PositionX - MainActivity.GiveMePercentage(MainActivity.screenRight, 11);
            effects.frontTouch.PositionY = bullets.playerSprite.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 3);
            tiempoToque += frameTimeInSeconds;

            // Walks the enemy list from the end, so that if InteractionPlayerEnemyBullet removes
            // entries, bullets still to be checked keep their indices; the list itself is passed
            // along.
            for (int i = bulletsEnemy.GetBullets().Count - 1; i > -1; i--)
            {
                CCSprite bala = bulletsEnemy.GetBullets()[i];
                InteractionPlayerEnemyBullet(bala, bulletsEnemy.GetBullets(), bullets, jugador, playerInfo, ref levelBar, ref tiempoPasadoToque, effects, cabin);
            }
        }

        /// <summary>
        /// Call after construction: the helice draws at z-order 1 and every support, missile and
        /// animation sprite at 3, so they appear above it.
        /// </summary>
        public override void AddPersonalSprites(CCLayer layer)
        {
            layer.AddChild(helice, 1);
            layer.AddChild(soporte1, 3);
            layer.AddChild(soporte2, 3);
            layer.AddChild(soporte3, 3);
            layer.AddChild(misil1, 3);
            layer.AddChild(misil2, 3);
            layer.AddChild(misil3, 3);
            layer.AddChild(soporteAnimation1, 3);
            layer.AddChild(soporteAnimation2, 3);
            layer.AddChild(soporteAnimation3, 3);
        }
    }
}
