/*
 * Handles what happens to a player ship during play: it keeps HUD sprites attached to the ship,
 * detects overlaps between the ship and enemies or enemy bullets, and runs the hit, death and
 * respawn sequence. A collision first removes one touch from HudPlayerInfo. While touches remain,
 * only a flash, a blur, a vibration and a hit sound play. When none remain, PlayerExplosion runs,
 * the ship is moved off screen, and either a life is spent and AnimationPlayerDied respawns it or
 * the rank is lowered. Cabin.isShown is the shared gate: both collision methods ignore hits while
 * it is true, and AnimationPlayerDied sets it and clears it only after the respawn move ends.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Essentials;
using WingsSavior.Menu;
using Android.Media;

/// <summary>
/// Esta clase representa las acciones que tiene definido un jugador y es la encargada de 
/// que se propaguen dichas acciones segun el estado. Se hacen las actualizaciones
/// de medias y las colisiones.
/// </summary>
namespace WingsSavior.Common.Layers.Player
{
    public class PlayerCharacteristics : Animations
    {
        #region
        public bool specialActivated;
        public CCSprite turbina;

        public CCSprite redArmour;
        public CCSprite blueArmour;
        public CCSprite orangeArmour;
        public int numberStars;
        /// <summary>
        /// The sheet is loaded when the object is built; PlayerExplosion plays its frames at the
        /// explosion point.
        /// </summary>
        public CCSpriteSheet spriteSheetExploJug = new CCSpriteSheet("Player/explo_jug.plist");

        public List<CCSprite> friends = new List<CCSprite>();
        public bool finishedSpecialYellow = true;
        public List<float> friendsLive;
        public float vidaFriend;
        public CCSprite helice;
        public CCSprite soporte1, soporte2, soporte3;

        public CCSprite misil1, misil2, misil3;
        public CCSprite soporteAnimation1, soporteAnimation2, soporteAnimation3;
        public string protectionType = "";
        /// <summary>
        /// This field defaults to 1 second, but InteractionPlayerEnemyBullet compares its own ref
        /// argument of the same name, not this field.
        /// </summary>
        public float tiempoPasadoToque = 1f;
        /// <summary>
        /// InteractionPlayerEnemyBullet compares this against the threshold and resets it to 0
        /// after a counted hit; this class never raises it, so a second bullet hit counts only once
        /// it has been advanced above the threshold again.
        /// </summary>
        public float tiempoToque = 0f;
        public bool playerGotHit;
        public bool canBomb;
        public string isInPlanet = "inactive";
        /// <summary>
        /// Each value list holds the hidden ScaleX at index 0 and the shown ScaleX at index 1, as
        /// read by HidePlayerElements and ShowPlayerElements.
        /// </summary>
        public Dictionary<CCSprite, List<float>> listElements;
        public SoundPool mySoundPool;
        public PlayerCharacteristics()
        {
            // This pool, with up to 30 streams, is separate from the per-type pool in PlayerTypes
            // and holds the sounds shared by every ship; each sound is loaded with priority 2.
            mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();
            hit = mySoundPool.Load(Android.App.Application.Context, Resource.Drawable.hitPlayer, 2);
            explosionPlayer = mySoundPool.Load(Android.App.Application.Context, Resource.Drawable.explosionPlayer, 2);
        }
        /// <summary>
        /// Keeps the indicator and the shield sprite placed relative to the ship sprite's current
        /// position, so they follow it only if this is called after the ship has moved; a null
        /// sprite is simply skipped.
        /// </summary>
        public void MoreActions(HudPlayerInfo playerInfo, Bullets bullets)
        {

            if (playerInfo.playerIndicator != null)
            {

                playerInfo.playerIndicator.PositionX = bullets.playerSprite.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 13f);
                playerInfo.playerIndicator.PositionY = bullets.playerSprite.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 6f);
            }

            if (bullets.spaceProtection != null)
            {

                bullets.spaceProtection.PositionX = bullets.playerSprite.PositionX;
                bullets.spaceProtection.PositionY = bullets.playerSprite.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 1f);
            }
        }

        /// <summary>
        /// As written here, this and the other empty virtual methods below do nothing, so calling
        /// them on a PlayerCharacteristics itself has no effect.
        /// </summary>
        public virtual void Actions(Player player, Bullets bullets, HudPlayerInfo playerInfo)
        {

        }

        public virtual void AddPersonalSprites(CCLayer layer)
        {

        }

        public virtual void SpecialLogic(Player jugador, Player player, int counterBar, Bullets bullets)
        {

        }

        public virtual void AddBulletPlayer(Player jugador, Bullets bullets, string bulletType, float posX, float posY)
        {

        }
        public virtual void LogicBullet(Player jugador, Bullets bullets)
        {

        }
        public virtual void InteractionBulletEnemigo(Bullets bullets, CCSprite bala)
        {

        }
        /// <summary>
        /// These are sound IDs returned by the constructor's Load calls and are valid only with
        /// this instance's mySoundPool.
        /// </summary>
        public int hit, explosionPlayer;

        public virtual void InteractionBulletPlayer(BulletsEnemy bulletsEnemy, Bullets bullets, Player jugador, HudPlayerInfo playerInfo, HudLevelBar levelBar, ref float frameTimeInSeconds, HudEffects effects, Cabin cabin)
        {

        }

        /// <summary>
        /// Sets every listed sprite's ScaleX to its index-0 value. An empty dictionary does
        /// nothing, and a value list with no entries makes the indexing throw.
        /// </summary>
        public virtual void HidePlayerElements(Bullets bullets, Dictionary<CCSprite, List<float>> listElements)
        {

            foreach (KeyValuePair<CCSprite, List<float>> kvp in listElements)
            {
                kvp.Key.ScaleX = kvp.Value[0];
            }
        }
        /// <summary>
        /// Mirrors HidePlayerElements using index 1, so every value list must hold at least two
        /// entries.
        /// </summary>
        public virtual void ShowPlayerElements(Bullets bullets, Dictionary<CCSprite, List<float>> listElements)
        {

            foreach (KeyValuePair<CCSprite, List<float>> kvp in listElements)
            {
                kvp.Key.ScaleX = kvp.Value[1];
            }
        }

        public virtual void ResetBullet(Player player, float freq, string type, float dano)
        {

        }
        /// <summary>
        /// Vibrates for the given number of seconds. Both catch blocks swallow the error, so a
        /// device without vibration, or any other failure, never interrupts the collision code that
        /// calls this.
        /// </summary>
        private void VibrateMobile(float time)
        {
            try
            {
                TextMenuLayer.PlayVibration(TimeSpan.FromSeconds(time));
            }
            catch (FeatureNotSupportedException)
            {
                // Feature not supported on device
            }
            catch (Exception)
            {
                // Other error has occurred.
            }
        }
        #endregion

        /// <summary>
        /// Handles contact with an enemy sprite. Unlike the bullet version there is no time gate,
        /// so each call that finds an overlap while the cabin is hidden removes one touch.
        /// </summary>
        public void InteractionPlayerEnemy(CCSprite enemy, Bullets bullets, Player jugador, HudPlayerInfo playerInfo, ref HudLevelBar levelBar, HudEffects effects, Cabin cabin)
        {

            // Both boxes are taken in their parent's coordinates, so the enemy and the ship sprite
            // must share the same parent space for the test to hold.
            if (enemy.BoundingBoxTransformedToParent.IntersectsRect(bullets.playerSprite.BoundingBoxTransformedToParent))
            {
                // cabin.isShown stays true through the respawn sequence, so contacts are ignored
                // during that time.
                if (!cabin.isShown)
                {
                    // One touch is removed first; the count left afterwards decides between a
                    // survivable hit and the final death.
                    playerInfo.RemoveTouch();

                    if (playerInfo.listaTouches.Count > 0)
                    {
                        // Quick flash: opacity rises to 220 in 0.05 seconds and drops back to 0 in
                        // 0.1 seconds.
                        Animations.SequenceAnimationSprite(effects.frontTouch, 1, false,
                            Animations.OpacityTo(0.05f, 220),
                            Animations.OpacityTo(0.1f, 0));


                        // The blur rests at -139% of screenRight when idle. It is brought to -13%
                        // for the flash, and the callback below sends it back after 0.5 seconds.
                        effects.blurToque.PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 13f);
                        Animations.SequenceAnimationSprite(effects.blurToque, 1, true,
                            Animations.WaitAction(0.1f),
                            Animations.OpacityTo(0.1f, 255),
                            Animations.OpacityTo(0.3f, 100)
                        );
                        Animations.SequenceAnimationSprite(effects.blurToque, 1, false,
                            Animations.WaitAction(0.5f),
                            new CCCallFunc(() =>
                            {
                                effects.blurToque.PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 139f);
                            })
                        );
                        // A survivable hit gives a short 0.15-second buzz; the final death uses
                        // 0.6 seconds.
                        VibrateMobile(0.15f);
                        // The hit sound comes from the player type's own pool, so it differs per
                        // ship colour.
                        TextMenuLayer.PlayMySound(jugador.playerType.mySoundPool, jugador.playerType.hitPlayer, 0.4f, 0.4f);

                    }
                    else //muerte final
                    {
                        effects.blurToque.PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 13f);
                        Animations.SequenceAnimationSprite(effects.blurToque, 1, true,
                            Animations.WaitAction(0.1f),
                            Animations.OpacityTo(0.1f, 255),
                            Animations.OpacityTo(0.3f, 100)
                        );
                        Animations.SequenceAnimationSprite(effects.blurToque, 1, false,
                            Animations.WaitAction(0.5f),
                            new CCCallFunc(() =>
                            {
                                effects.blurToque.PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 139f);
                            })
                        );
                        VibrateMobile(0.6f);
                        bullets.WhiteEffect();
                        // The shared explosion sound plays from this instance's pool; the death
                        // sound plays from the type's pool.
                        TextMenuLayer.PlayMySound(mySoundPool, explosionPlayer, 0.1f, 0.1f);
                        TextMenuLayer.PlayMySound(jugador.playerType.mySoundPool, jugador.playerType.muertePlayer, 0.2f, 0.2f);

                        // onceCabin lets this block run at most once per Cabin instance. It hides
                        // the cabin and hands control back to the player: continueGame,
                        // detieneToque and canFire are set, the ship sprite's scale is reset, and
                        // the hand and indicator sprites become visible again.
                        if (!cabin.onceCabin)
                        {
                            cabin.buttonReload.Opacity = 0;
                            cabin.buttonSpecial.Opacity = 0;
                            cabin.cabin.Opacity = 0;
                            cabin.isShown = false;
                            cabin.onceCabin = true;

                            jugador.continueGame = true;
                            jugador.detieneToque = false;
                            jugador.canFire = true;
                            Animations.SequenceAnimationSprite(jugador.playerMovement.listNormal[0][0].Sprite, 1, false,
                                Animations.MovePixels(0.7f, 50, 1760)
                            );
                            jugador.playerMovement.listNormal[0][0].Sprite.ScaleX = 1f;
                            jugador.playerMovement.listNormal[0][0].Sprite.ScaleY = 1.1f;
                            jugador.playerCommon.mano.Opacity = 255;
                            jugador.playerCommon.indicatorExteriorSprite.Opacity = 255;
                            jugador.playerCommon.indicatorInteriorSprite.Opacity = 255;
                            cabin.ShowPlayerElements();
                        }
                    }

                    if (playerInfo.listaTouches.Count == 0)
                    {
                        // The explosion is drawn at the ship sprite's position before the ship is
                        // moved away below.
                        PlayerExplosion(playerInfo, bullets.playerSprite.PositionX, bullets.playerSprite.PositionY);

                        jugador.isUsingSpecial = false;
                        jugador.isPlayerDead = true;
                        // The layer goes to y -200 and the ship sprite to x -200, taking both out
                        // of view; AnimationPlayerDied later moves the layer back.
                        jugador.PositionY = -200f;
                        jugador.PositionX = 00f;
                        bullets.playerSprite.PositionX = -200f;

                        // With a life left, one is spent and the respawn starts. With none left,
                        // only the rank is lowered, no respawn starts, and isPlayerDead stays
                        // true.
                        if (playerInfo.lives > 0)
                        {
                            playerInfo.RemoveVida(ref playerInfo.lives);
                            playerInfo.UpdateVidas(ref playerInfo.lives);
                            AnimationPlayerDied(jugador, playerInfo, levelBar, cabin, effects, bullets);
                        }
                        else
                        {
                            playerInfo.RemoveRank(ref playerInfo.rank);
                            playerInfo.UpdateRank(ref playerInfo.rank);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Handles contact with an enemy bullet in the same way, but with a time gate: a touch is
        /// removed only when tiempoToque is greater than the tiempoPasadoToque argument. For
        /// example, with a threshold of 1 and tiempoToque at 0.4, the check gives 0.6, which is not
        /// below 0, so no damage is done. At 1.3 the check gives -0.3, so the touch is removed and
        /// tiempoToque returns to 0.
        /// </summary>
        public void InteractionPlayerEnemyBullet(CCSprite balaEnemigo, List<CCSprite> bulletsEnemy, Bullets bullets, Player jugador, HudPlayerInfo playerInfo, ref HudLevelBar levelBar, ref float tiempoPasadoToque, HudEffects effects, Cabin cabin)
        {

            if (balaEnemigo.BoundingBoxTransformedToParent.IntersectsRect(bullets.playerSprite.BoundingBoxTransformedToParent))
            {
                if (!cabin.isShown)
                {

                    if (tiempoPasadoToque - tiempoToque < 0f)
                    {

                        tiempoToque = 0;
                        playerInfo.RemoveTouch();
                        if (playerInfo.listaTouches.Count > 0)
                        {
                            Animations.SequenceAnimationSprite(effects.frontTouch, 1, false,
                                Animations.OpacityTo(0.05f, 220),
                                Animations.OpacityTo(0.1f, 0));


                            effects.blurToque.PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 13f);
                            Animations.SequenceAnimationSprite(effects.blurToque, 1, true,
                                Animations.WaitAction(0.1f),
                                Animations.OpacityTo(0.1f, 255),
                                Animations.OpacityTo(0.3f, 100)
                            );
                            Animations.SequenceAnimationSprite(effects.blurToque, 1, false,
                                Animations.WaitAction(0.5f),
                                new CCCallFunc(() =>
                                {
                                    effects.blurToque.PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 139f);
                                })
                            );
                            VibrateMobile(0.15f);
                            TextMenuLayer.PlayMySound(jugador.playerType.mySoundPool, jugador.playerType.hitPlayer, 0.4f, 0.4f);

                        }
                        else //muerte final
                        {
                            // Here the death sounds play before the blur starts; the remaining
                            // steps match the enemy-contact version.
                            TextMenuLayer.PlayMySound(mySoundPool, explosionPlayer, 0.1f, 0.1f);
                            TextMenuLayer.PlayMySound(jugador.playerType.mySoundPool, jugador.playerType.muertePlayer, 0.2f, 0.2f);
                            effects.blurToque.PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 13f);
                            Animations.SequenceAnimationSprite(effects.blurToque, 1, true,
                                Animations.WaitAction(0.1f),
                                Animations.OpacityTo(0.1f, 255),
                                Animations.OpacityTo(0.3f, 100)
                            );
                            Animations.SequenceAnimationSprite(effects.blurToque, 1, false,
                                Animations.WaitAction(0.5f),
                                new CCCallFunc(() =>
                                {
                                    effects.blurToque.PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 139f);
                                })
                            );
                            VibrateMobile(0.6f);
                            bullets.WhiteEffect();
                            if (!cabin.onceCabin)
                            {
                                cabin.buttonReload.Opacity = 0;
                                cabin.buttonSpecial.Opacity = 0;
                                cabin.cabin.Opacity = 0;
                                cabin.isShown = false;
                                cabin.onceCabin = true;

                                jugador.continueGame = true;
                                jugador.detieneToque = false;
                                jugador.canFire = true;
                                Animations.SequenceAnimationSprite(jugador.playerMovement.listNormal[0][0].Sprite, 1, false,
                                    Animations.MovePixels(0.7f, 50, 1760)
                                );
                                jugador.playerMovement.listNormal[0][0].Sprite.ScaleX = 1f;
                                jugador.playerMovement.listNormal[0][0].Sprite.ScaleY = 1.1f;
                                jugador.playerCommon.mano.Opacity = 255;
                                jugador.playerCommon.indicatorExteriorSprite.Opacity = 255;
                                jugador.playerCommon.indicatorInteriorSprite.Opacity = 255;
                                cabin.ShowPlayerElements();
                            }
                        }
                    }
                    // The bullet is removed from the scene and from the caller's list on any
                    // overlap while the cabin is hidden, even when the time gate blocked damage,
                    // so each bullet touches the ship at most once.
                    balaEnemigo.RemoveFromParent();
                    bulletsEnemy.Remove(balaEnemigo);


                    // This check sits outside the time gate and depends only on the current touch
                    // count.
                    if (playerInfo.listaTouches.Count == 0)
                    {
                        PlayerExplosion(playerInfo, bullets.playerSprite.PositionX, bullets.playerSprite.PositionY);

                        jugador.isUsingSpecial = false;
                        jugador.isPlayerDead = true;
                        jugador.PositionY = -200f;
                        jugador.PositionX = 00f;
                        bullets.playerSprite.PositionX = -200f;

                        if (playerInfo.lives > 0)
                        {
                            playerInfo.RemoveVida(ref playerInfo.lives);
                            playerInfo.UpdateVidas(ref playerInfo.lives);
                            AnimationPlayerDied(jugador, playerInfo, levelBar, cabin, effects, bullets);
                        }
                        else
                        {
                            playerInfo.RemoveRank(ref playerInfo.rank);
                            playerInfo.UpdateRank(ref playerInfo.rank);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the respawn. cabin.isShown becomes true at once, so both collision methods ignore
        /// hits, and it is cleared only when the return move finishes. Timeline from the call:
        /// after a 1.3-second wait the ship moves for 1.5 seconds and then waits another 1.5
        /// seconds, so hits count again about 4.3 seconds after death, and firing returns at about
        /// 1.8 seconds.
        /// </summary>
        public void AnimationPlayerDied(Player player, HudPlayerInfo playerInfo, HudLevelBar levelBar, Cabin cabin, HudEffects effects, Bullets bullets)
        {
            player.continueGame = false;
            cabin.isShown = true;

            // During a boss fight outside a planet, the level number is forced to 5 and passed to
            // AddLevel; otherwise the level bar is reset.
            if (player.isInBoss && !cabin.isInPlanet)
            {
                levelBar.levelNumber = 5;
                levelBar.AddLevel(ref levelBar.levelNumber, player);
            }
            else
            {
                levelBar.ResetLevelBar(player);
            }

            // The bullets are emptied and then refilled, so the respawned ship starts with a full
            // load.
            playerInfo.EmptyBullets();
            playerInfo.RechargeBullets();

            effects.reloadText.Scale = 0f;
            effects.specialTextRight.Scale = 0f;
            effects.mobile.Opacity = 0;

            player.canFire = false;

            // Only protection1 is checked, so protection2 and protection3 must be set whenever it
            // is; bolaEffect is optional.
            if (bullets.protection1 != null)
            {
                bullets.protection1.Scale = 0f;
                bullets.protection2.Scale = 0f;
                bullets.protection3.Scale = 0f;
                if (bullets.bolaEffect != null)
                {
                    bullets.bolaEffect.Scale = 0f;
                }
            }
            // Rays are hidden by setting ScaleX to 0; the rays collection itself must not be null.
            foreach (CCSprite ray in (bullets.rays))
            {
                ray.ScaleX = 0f;
            }

            // This runs after the 1.3-second wait below and reads lives at that moment, after the
            // caller has already called RemoveVida. If lives is 0 by then, nothing is restored and
            // cabin.isShown stays true.
            CCCallFunc callFuncContinue = new CCCallFunc(() =>
            {
                if (playerInfo.lives > 0)
                {
                    CCCallFunc sequenceFinish = new CCCallFunc(() =>
                    {
                        cabin.isShown = false;
                    });
                    CCCallFunc canFireEnable = new CCCallFunc(() =>
                    {
                        player.canFire = true;
                    });

                    playerInfo.PlayerIndicator();
                    playerInfo.playerIndicator.Opacity = 255;
                    // For 3 seconds the ship shows at opacity 150 with the indicator visible;
                    // indicatorBlinkFinish then restores both.
                    player.playerMovement.listNormal[0][0].Sprite.Opacity = 150;

                    CCCallFunc indicatorBlinkFinish = new CCCallFunc(() =>
                    {
                        player.Opacity = 255;
                        player.playerMovement.listNormal[0][0].Sprite.Opacity = 255;
                        playerInfo.playerIndicator.Opacity = 0;
                    });

                    Animations.SequenceAnimationSprite(playerInfo.playerIndicator, 1, false,
                        Animations.WaitAction(3f),
                        indicatorBlinkFinish
                    );


                    // Moves the layer to x 0 and 30% of screenTop over 1.5 seconds. The following
                    // 1.5-second wait extends the time during which isShown blocks hits.
                    Animations.SequenceAnimationLayer(player, 1, false,
                        Animations.MoveTo(1.5f, 0, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 30f)), "5.2"),
                        Animations.WaitAction(1.5f),
                        sequenceFinish);
                    Animations.SequenceAnimationLayer(player, 1, false,
                        Animations.WaitAction(0.5f),
                         canFireEnable);

                    player.continueGame = true;
                    // Touches are restored per type: blue gets 4, yellow 3 and red 2. Any other
                    // tipoPlayer makes the switch expression throw SwitchExpressionException.
                    playerInfo.InitialiseTouches(player.playerType.tipoPlayer switch
                    {
                        "blue_player" => 4,
                        "yellow_player" => 3,
                        "red_player" => 2
                    });
                }
            });
            Animations.SequenceAnimationLayer(player, 1, false,
                Animations.WaitAction(1.3f),
                callFuncContinue);
        }

        public void PlayerExplosion(CCLayer layer, float posX, float posY)
        {
            // Starts the frame animation from spriteSheetExploJug at the given point, alongside
            // the flash sprite built below.
            Animations.AnimaSprite(layer, spriteSheetExploJug, 4, posX, posY, CCPoint.AnchorMiddle, 0.05f, 0.35f, 10);

            CCSprite exploFirst = new CCSprite("Player/explo_first")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = posX,
                PositionY = posY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0f,
                ScaleY = 0f
            };
            layer.AddChild(exploFirst, 0);

            CCCallFunc removeExploFirst = new CCCallFunc(() =>
            {
                exploFirst.RemoveFromParent();
            });
            // The flash grows from scale 0 to the size ConvertScreenSize gives for 2.5 in 0.2
            // seconds. It then widens to the value for 29 while its height drops to 0 over 0.5
            // seconds, and is removed afterwards.
            Animations.SequenceAnimationSprite(exploFirst, 1, false,
                Animations.ZoomTo(0.2f, MainActivity.ConvertScreenSize(2.5f, "width"), MainActivity.ConvertScreenSize(2.5f, "height")),
                Animations.ZoomTo(0.5f, MainActivity.ConvertScreenSize(29f, "width"), 0f),
                removeExploFirst
                );
            // The fragments start from a point raised by 14% of screenTop, and each fragment then
            // subtracts 280 from that height.
            ExplosionFragments(layer, posX, posY + MainActivity.GiveMePercentage(MainActivity.screenTop, 14f));
        }

        /// <summary>
        /// Spawns five fragments from three images, each placed 60 units to one side or at posX and
        /// 280 units below the given y. Each moves by its own offset, and their starts are
        /// staggered between 0 and 0.8 seconds.
        /// </summary>
        private void ExplosionFragments(CCLayer layer, float posX, float posY)
        {
            AnimateFragments(layer, posX + 60f, posY - 280f, 200, 200, "fragmento1", 0f);
            AnimateFragments(layer, posX, posY - 280f, 0, 300, "fragmento2", 0.1f);
            AnimateFragments(layer, posX - 60f, posY - 280f, -200, -200, "fragmento3", 0.3f);
            AnimateFragments(layer, posX - 60f, posY - 280f, -200, 300, "fragmento1", 0.6f);
            AnimateFragments(layer, posX + 60f, posY - 280f, 200, -200, "fragmento2", 0.8f);
        }

        /// <summary>
        /// destX and destY are offsets added to the rounded origin. For example, an origin of
        /// (100.6, 50) with an offset of (200, -200) moves the piece to (301, -150). After the
        /// delay, the scale pulses for 0.8 seconds, the fade runs from 0.5 to 1 second, and the
        /// sprite is removed at 1 second, which cuts off the 10-second spin.
        /// </summary>
        private void AnimateFragments(CCLayer layer, float originX, float originY, int destX, int destY, string type, float delay)
        {
            CCSprite frag1 = new CCSprite("Player/" + type)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = originX,
                PositionY = originY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0f,
                ScaleY = 0f
            };
            // The fragment starts at scale 0, so it stays invisible until its delay ends and the
            // first zoom begins.
            layer.AddChild(frag1, 0);
            CCCallFunc removeFragment = new CCCallFunc(() =>
            {
                frag1.RemoveFromParent();
            });

            float scale = 0.3f;
            Animations.SequenceAnimationSprite(frag1, 0, true,
                Animations.WaitAction(delay),
                Animations.ZoomTo(0.2f, scale, scale, "1.2"),
                Animations.ZoomTo(0.2f, scale, 0.1f, "1.2"),
                Animations.ZoomTo(0.2f, scale, 0.1f, "1.2"),
                Animations.ZoomTo(0.2f, scale, scale, "1.2")
            );
            Animations.SequenceAnimationSprite(frag1, 0, true,
                Animations.WaitAction(delay),
                Animations.RotateBy(10f, 3600, "1.2")
            );
            Animations.SequenceAnimationSprite(frag1, 1, false,
                Animations.WaitAction(delay),
                Animations.WaitAction(1f),
                removeFragment
            );
            Animations.SequenceAnimationSprite(frag1, 1, false,
                Animations.WaitAction(delay),
                Animations.MoveTo(1f, Convert.ToInt32(originX) + destX, Convert.ToInt32(originY) + destY, "1.2")
            );
            Animations.SequenceAnimationSprite(frag1, 1, false,
                Animations.WaitAction(delay),
                Animations.WaitAction(0.5f),
                Animations.OpacityTo(0.5f, 0, "1.2"));
        }
    }
}
