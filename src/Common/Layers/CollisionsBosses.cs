/*
 * Runs a boss fight frame by frame. The first call to BossActivity builds one boss from the type
 * string, scales and places it, starts its entry, and sets the damage each hit deals. Later calls
 * tick a countdown, let the boss act, and test bullets, special bombs, additional bombs, magic
 * spheres and rays against the boss's bounding box. Every kind of contact feeds the shared
 * numberTouches counter, and damage is applied through isBossTouched only when that counter passes
 * the boss's threshold. Once the boss bar reports death, one end sequence runs: rank stars, an
 * explosion and delayed removal. After that, all hit checks stop.
 */
using System;
using CocosSharp;
using WingsSavior.Common.Layers;
using WingsSavior.Common.Layers.Boss;
using WingsSavior.Common.Layers.Player;

namespace WingsSavior.Common.Layers
{
    /// <summary>
    /// Gets SequenceAnimationSprite, WaitAction, OpacityTo and MovePixels from Animations. Its
    /// fields carry one fight's state from one BossActivity call to the next.
    /// </summary>
    public class CollisionsBosses : Animations
    {
        /// <summary>
        /// Null until the first BossActivity call creates it. The else branch that dereferences it
        /// can only run after that call, because setBoss is set in the same pass.
        /// </summary>
        public Boss.Boss boss;

        /// <summary>
        /// Seconds of frame time gathered toward the next countdown step. It is set back to 0 each
        /// time it goes past 2.55.
        /// </summary>
        public float tiempoCounter;
        /// <summary>
        /// False until the first BossActivity call builds the boss. Nothing in this class sets it
        /// back to false, so the setup branch runs once per instance.
        /// </summary>
        public bool setBoss;
        /// <summary>
        /// Counts contacts of every projectile kind since the last damage step. With a
        /// boss.numberTouches of 3, the fourth contact calls isBossTouched and resets this to 0.
        /// </summary>
        public int numberTouches;
        /// <summary>
        /// Counts additional-bomb contacts. It only decides when those contacts flash the boss's
        /// hit overlay, not when they deal damage.
        /// </summary>
        public int bombTouch;

        public CollisionsBosses()
        {
        }

        /// <summary>
        /// Plays a short hit animation where a player bullet struck the boss. The sheet is chosen
        /// by the player's colour, and the sprite is raised by posY above the bullet.
        /// </summary>
        private void EnemyHitEffect(CCLayer layer, CCSprite bala, PlayerTypes playerType, float posY)
        {
            // The sheet is picked from tipoPlayer before anything is created. An unknown player
            // type throws, and nothing is added to the layer.
            string hitEffectFile = playerType.tipoPlayer switch
            {
                "yellow_player" => "hit_effect_yellow.plist",
                "red_player" => "hit_effect_red.plist",
                "blue_player" => "hit_effect_blue.plist",
                _ => throw new Exception("You code in something else I don't recognize."),
            };
            // The sheet's first frame becomes the sprite's starting image, so the sprite has a
            // frame from the moment it is added. The full frame list drives the animation below.
            CCSpriteSheet spriteSheet = new("Player/" + hitEffectFile);
            // A scale of 2.0 is converted separately for width and height, so the effect follows
            // the screen's proportions on each axis. X is the bullet's, and y is the bullet's plus
            // posY.
            CCSprite bulletHit = new()
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                ScaleX = MainActivity.ConvertScreenSize(2.0f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(2.0f, "height"),
                PositionX = bala.PositionX,
                PositionY = bala.PositionY + posY,
                Opacity = 255,
                SpriteFrame = spriteSheet.Frames[0]
            };
            // Added at z-order 2, the same order the boss is added at in BossActivity.
            layer.AddChild(bulletHit, 2);
            // Each frame shows for 0.075 s. The sprite is removed after 0.4 s, and 0.4 / 0.075 ≈
            // 5.3, so only about the first five or six frames can appear.
            CCAnimate bulletHit_action = new(new CCAnimation(spriteSheet.Frames, 0.075f));
            bulletHit.RunActions(bulletHit_action);

            // Callback that detaches the effect sprite from its layer. It runs at the end of the
            // 0.4 s wait queued below.
            CCCallFunc bulletHit_end = new(() =>
            {
                bulletHit.RemoveFromParent();
            });
            // A 0.4 s wait followed by the removal callback, so each effect sprite stays in the
            // layer for 0.4 s.
            SequenceAnimationSprite(bulletHit, 1, false,
                WaitAction(0.4f),
                bulletHit_end);
            // A move of 0 along x and 50 along y, also lasting 0.4 s.
            SequenceAnimationSprite(bulletHit, 1, false,
                MovePixels(0.4f, 0, 50, "1.1"));
        }

        /// <summary>
        /// Returns the vertical offset for the bullet hit animation, per boss type: 140 for
        /// boss_beach, 350 for boss_space and 30 for the other four. An unlisted type throws, so
        /// this must accept the same strings as the boss setup in BossActivity.
        /// </summary>
        public float ToquePosition(string bossType)
        {
            // The offset is in the same units as sprite positions, since EnemyHitEffect adds it
            // straight to the bullet's PositionY.
            return bossType switch
            {
                "perforator" => 30,
                "boss_panzer" => 30,
                "boss_beach" => 140,
                "boss_city" => 30,
                "boss_space" => 350,
                "boss_planet" => 30,
                _ => throw new Exception("You code in something else I don't recognize."),
            };
        }

        /// <summary>
        /// Called with each frame's elapsed time. The first call sets up the boss, and every later
        /// call runs the countdown, the boss's own activity and the collision checks. Cleanup of
        /// the player's protection and ray sprites comes first and runs on any call made while the
        /// boss is dead. typeEnemy must be one of the six listed boss strings, or the first call
        /// throws.
        /// </summary>
        public void BossActivity(CCLayer layer, float frameTimeInSeconds, HudEffects effects, HudPlayerInfo playerInfo, HudTexts hudTexts,
            Player.Player player, HudBossInfo bossInfo, Bullets bullets, BulletsEnemy bulletsEnemy, HudLevelBar levelBar, StageEnd endLetters,
            StageStart startLetters, ref bool nextStage, string typeEnemy, Cabin cabin)
        {
            // Runs on every call while the bar reports death, not only on the call where the boss
            // died.
            if (bossInfo.bossBar.bossDied)
            {
                // A non-null protection1 is taken to mean all three protection sprites exist, so
                // protection2 and protection3 are removed without their own checks. bolaEffect
                // gets a separate check.
                if (bullets.protection1 != null)
                {
                    bullets.protection1.RemoveFromParent();
                    bullets.protection2.RemoveFromParent();
                    bullets.protection3.RemoveFromParent();

                    if (bullets.bolaEffect != null)
                    {
                        bullets.bolaEffect.RemoveFromParent();
                    }
                }

                // Each ray sprite is detached from its parent, but the rays list itself is not
                // emptied here.
                foreach (CCSprite rango in bullets.rays)
                {
                    rango.RemoveFromParent();
                }
            }
            if (!setBoss)
            {
                // Set at the start of setup, so later calls go to the else branch.
                setBoss = true;
                // Each supported string maps to its own Boss subclass, built with the same string.
                // Any other string throws.
                boss = typeEnemy switch
                {
                    "perforator" => new BossPerforator(typeEnemy),
                    "boss_panzer" => new BossPanzer(typeEnemy),
                    "boss_beach" => new BossBeach(typeEnemy),
                    "boss_city" => new BossCity(typeEnemy),
                    "boss_space" => new BossSpace(typeEnemy),
                    "boss_planet" => new BossPlanet(typeEnemy),
                    _ => throw new Exception("You code in something else I don't recognize."),
                };
                // Start position 53% across and 106% up, above the top of the visible screen. The
                // switch below replaces position and sets scale for every type.
                boss.BlendFunc = CCBlendFunc.NonPremultiplied;
                boss.PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 53.0f);
                boss.PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 106.0f);
                boss.AnchorPoint = CCPoint.AnchorMiddle;
                layer.AddChild(boss, 2);

                // xBoss and yBoss are the target point given to EnterAnimation, separate from the
                // start position on the sprite. Convert.ToInt32 rounds the percentages to whole
                // units. Every string the switch above accepts has a case below, so these defaults
                // are always replaced.
                int xBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 53.0f));
                int yBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 106.0f));
                // damageOffset is subtracted from the per-hit damage. time is the entry duration
                // given to EnterAnimation; it stays 4 except for boss_space.
                float damageOffset = 0.0f;
                float time = 4;
                switch (typeEnemy)
                {
                    // boss_panzer starts at 126% height and targets 61% across and 77% up, at
                    // scale 0.9.
                    case "boss_panzer":
                        xBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 61.0f));
                        yBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 77.0f));
                        boss.ScaleX = MainActivity.ConvertScreenSize(0.9f, "width");
                        boss.ScaleY = MainActivity.ConvertScreenSize(0.9f, "height");
                        boss.PositionX = xBoss;
                        boss.PositionY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 126.0f));
                        damageOffset = 0.0f;
                        break;
                    // perforator has the same target as boss_panzer but starts at 106% height, at
                    // scale 1.5.
                    case "perforator":
                        xBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 61.0f));
                        yBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 77.0f));
                        boss.ScaleX = MainActivity.ConvertScreenSize(1.5f, "width");
                        boss.ScaleY = MainActivity.ConvertScreenSize(1.5f, "height");
                        boss.PositionX = xBoss;
                        boss.PositionY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 106.0f));
                        damageOffset = 0.0f;
                        break;
                    // boss_city targets mid-width and 77% height, at scale 1.4.
                    case "boss_city":
                        xBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 50.0f));
                        yBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 77.0f));
                        boss.ScaleX = MainActivity.ConvertScreenSize(1.4f, "width");
                        boss.ScaleY = MainActivity.ConvertScreenSize(1.4f, "height");
                        boss.PositionX = xBoss;
                        boss.PositionY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 106.0f));
                        damageOffset = 0.0f;
                        break;
                    // boss_beach has the farthest x target, 72%, and the smallest scale, 0.4.
                    case "boss_beach":
                        xBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 72.0f));
                        yBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 77.0f));
                        boss.ScaleX = MainActivity.ConvertScreenSize(0.4f, "width");
                        boss.ScaleY = MainActivity.ConvertScreenSize(0.4f, "height");
                        boss.PositionX = xBoss;
                        boss.PositionY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 106.0f));
                        damageOffset = 0.0f;
                        break;
                    // boss_space targets mid-screen (50%, 50%) from 116% height. Its entry takes
                    // 10 s instead of 4, and its countdown starts at 17.
                    case "boss_space":
                        xBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 50.0f));
                        yBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 50.0f));
                        boss.ScaleX = MainActivity.ConvertScreenSize(1.5f, "width");
                        boss.ScaleY = MainActivity.ConvertScreenSize(1.5f, "height");
                        boss.PositionX = xBoss;
                        boss.PositionY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 116.0f));
                        time = 10;
                        // Only boss_space and boss_planet set the countdown here. The other types
                        // keep whatever value bossBar.counter already holds.
                        bossInfo.bossBar.counter = 17;
                        damageOffset = 0.0f;
                        break;
                    // boss_planet starts highest, at 155%, with a countdown of 15. It is the only
                    // type whose damage depends on the player type.
                    case "boss_planet":
                        xBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 50.0f));
                        yBoss = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 77.0f));
                        boss.ScaleX = MainActivity.ConvertScreenSize(0.7f, "width");
                        boss.ScaleY = MainActivity.ConvertScreenSize(0.7f, "height");
                        boss.PositionX = xBoss;
                        boss.PositionY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 155.0f));
                        bossInfo.bossBar.counter = 15;
                        // These offsets are subtracted below. Red's 0.037 lowers each hit, while
                        // the negative yellow and blue values raise it.
                        if (player.playerType.tipoPlayer == "red_player") damageOffset = 0.037f;
                        else if (player.playerType.tipoPlayer == "yellow_player") damageOffset = -0.015f;
                        else damageOffset = -0.016f;
                        break;
                }

                // Every target yBoss is 77% or 50%, below the 78% height that the else branch
                // requires before the boss acts or can be hit.
                boss.EnterAnimation(boss, time, xBoss, yBoss);
                // Damage per hit is danoEnemigo / 400 minus damageOffset. For example, danoEnemigo
                // 20 gives 0.05. Against boss_planet that becomes 0.05 − 0.037 = 0.013 for red and
                // 0.05 + 0.015 = 0.065 for yellow.
                bossInfo.bossBar.bossDamage = player.playerType.danoEnemigo / 400.0f - damageOffset;
            }
            else
            {
                // The countdown advances only while the boss is alive.
                if (!bossInfo.bossBar.bossDied)
                {
                    // Frame time builds up until it goes past 2.55 s, and then the counter
                    // restarts at 0 without carrying the extra time. A frame that reaches 2.6 s
                    // starts the next interval at 0, not at 0.05.
                    tiempoCounter += frameTimeInSeconds;
                    if (2.55f - tiempoCounter < 0)
                    {
                        tiempoCounter = 0;
                        // One countdown step, with both HUD objects passed so the step can update
                        // them.
                        bossInfo.bossBar.ReduceCounter(bossInfo, playerInfo);
                    }

                    // Only exactly 0 ends the fight on time: the player's continueGame is cleared
                    // and the boss info records that time ran out.
                    if (bossInfo.bossBar.counter == 0)
                    {
                        player.continueGame = false;
                        bossInfo.hasBossTimeEnded = true;
                    }
                }

                // The boss acts and can be hit only while it is below 78% of screen height and
                // alive. Once bossDied is set, this whole block is skipped on later calls, so the
                // death sequence starts on at most one call per boss.
                if (boss.PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 78.0f) && !bossInfo.bossBar.bossDied)
                {
                    // Activity gets zero coordinates, while Activity2 gets the player sprite's
                    // current position.
                    boss.Activity(frameTimeInSeconds, bulletsEnemy, 0, 0);
                    boss.Activity2(frameTimeInSeconds, bulletsEnemy, bullets.playerSprite.PositionX, bullets.playerSprite.PositionY);


                    // Each list is walked from the end, so if a call in the body removes the
                    // current element, the indices still to be visited stay valid.
                    for (int i = bullets.balas.Count - 1; i > -1; i--)
                    {
                        CCSprite variableBala = bullets.balas[i];

                        // Both bounding boxes are in parent space, so the scale and position set
                        // during setup count in the test.
                        if (boss.BoundingBoxTransformedToParent.IntersectsRect(variableBala.BoundingBoxTransformedToParent))
                        {
                            // Checked again for each element, because an earlier element in the
                            // same loop may already have killed the boss.
                            if (!bossInfo.bossBar.bossDied)
                            {
                                // Flashes the boss's hit overlay: opacity to 255 over 0.01 s, hold
                                // for 0.05 s, then back to 0 over 0.01 s.
                                SequenceAnimationSprite(boss.spriteToque, 1, false,
                                        OpacityTo(0.01f, 255, "1.1"),
                                        WaitAction(0.05f),
                                        OpacityTo(0.01f, 0, "1.1"));

                                // Bullets are the only projectile that spawns the hit animation,
                                // raised by the per-boss offset from ToquePosition.
                                float posY = ToquePosition(typeEnemy);

                                EnemyHitEffect(layer, variableBala, player.playerType, posY);

                                // With a boss.numberTouches of 1, the first contact only counts,
                                // and the second calls isBossTouched with "bullet" and resets the
                                // count to 0.
                                numberTouches++;
                                if (numberTouches > boss.numberTouches)
                                {
                                    boss.isBossTouched(player, bossInfo.bossBar, "bullet");
                                    numberTouches = 0;
                                }
                                // The bullet-specific interaction runs on every contact, including
                                // those that do not reach the damage threshold.
                                player.playerCharacteristics.InteractionBulletEnemigo(bullets, variableBala);
                                // The end sequence runs on the same contact after which the bar
                                // reports death.
                                if (bossInfo.bossBar.bossDied)
                                {
                                    // End sequence: show the cabin, set detieneToque on the
                                    // player, hide the red bar and remove the reload bullet from
                                    // the HUD.
                                    cabin.isShown = true;

                                    player.detieneToque = true;
                                    // On the bullet path, the red bar is hidden by setting Opacity
                                    // to 0. The other projectile paths set its ScaleX to 0.
                                    bossInfo.bossBar.bossBarRed.Opacity = 0;
                                    playerInfo.RemoveBulletRecarga();
                                    // Seven guarded steps each lower the rank by one while it is
                                    // above 1, updating it and adding a star at the player. Rank 5
                                    // drops to 1 with four stars, and rank 10 drops to 3 with
                                    // seven stars.
                                    if (playerInfo.rank > 1)
                                    {
                                        playerInfo.rank--;
                                        playerInfo.UpdateRank(ref playerInfo.rank);
                                        // The star appears at the player's current position, once
                                        // for each step taken.
                                        player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                    }

                                    if (playerInfo.rank > 1)
                                    {
                                        playerInfo.rank--;
                                        playerInfo.UpdateRank(ref playerInfo.rank);
                                        player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                    }

                                    if (playerInfo.rank > 1)
                                    {
                                        playerInfo.rank--;
                                        playerInfo.UpdateRank(ref playerInfo.rank);
                                        player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                    }

                                    if (playerInfo.rank > 1)
                                    {
                                        playerInfo.rank--;
                                        playerInfo.UpdateRank(ref playerInfo.rank);
                                        player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                    }

                                    if (playerInfo.rank > 1)
                                    {
                                        playerInfo.rank--;
                                        playerInfo.UpdateRank(ref playerInfo.rank);
                                        player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                    }

                                    if (playerInfo.rank > 1)
                                    {
                                        playerInfo.rank--;
                                        playerInfo.UpdateRank(ref playerInfo.rank);
                                        player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                    }
                                    if (playerInfo.rank > 1)
                                    {
                                        playerInfo.rank--;
                                        playerInfo.UpdateRank(ref playerInfo.rank);
                                        player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                    }
                                    // Explosion at the boss with the value 1200, using the effects
                                    // and text HUDs.
                                    boss.AddExplosion(boss, effects, hudTexts, 1200);
                                    // Unless bossType equals "space_boss", the boss sprite is
                                    // removed 2.7 s later. Otherwise this code leaves it in the
                                    // layer.
                                    if (boss.bossType != "space_boss")
                                    {
                                        CCCallFunc bossDie = new(() =>
                                        {
                                            boss.RemoveFromParent();
                                        });
                                        SequenceAnimationSprite(boss, 1, false,
                                            WaitAction(2.7f),
                                            bossDie);
                                    }
                                }
                            }
                        }
                    }
                    // Special bombs use the same flash, counter and end sequence as bullets. They
                    // have no hit animation or bullet interaction, and they apply damage as
                    // "bomb_special".
                    if (bullets.bombs.Count > 0)
                    {
                        for (int i = bullets.bombs.Count - 1; i > -1; i--)
                        {
                            CCSprite variableBomb = bullets.bombs[i];

                            if (boss.BoundingBoxTransformedToParent.IntersectsRect(variableBomb.BoundingBoxTransformedToParent))
                            {
                                if (!bossInfo.bossBar.bossDied)
                                {
                                    SequenceAnimationSprite(boss.spriteToque, 1, false,
                                        OpacityTo(0.01f, 255, "1.1"),
                                        WaitAction(0.05f),
                                        OpacityTo(0.01f, 0, "1.1"));


                                    numberTouches++;
                                    if (numberTouches > boss.numberTouches)
                                    {
                                        // Same threshold as bullets, on the same shared counter,
                                        // so bullets and bombs add to one count.
                                        boss.isBossTouched(player, bossInfo.bossBar, "bomb_special");
                                        numberTouches = 0;
                                    }
                                    // Same end sequence as the bullet path, except that the red
                                    // bar is hidden by zero ScaleX.
                                    if (bossInfo.bossBar.bossDied)
                                    {
                                        cabin.isShown = true;

                                        player.detieneToque = true;
                                        bossInfo.bossBar.bossBarRed.ScaleX = 0;
                                        playerInfo.RemoveBulletRecarga();
                                        // Same seven-step rank reduction, ending at rank 1 or
                                        // after seven steps.
                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }
                                        // Same explosion and 2.7 s delayed removal as the bullet
                                        // path.
                                        boss.AddExplosion(boss, effects, hudTexts, 1200);
                                        if (boss.bossType != "space_boss")
                                        {
                                            CCCallFunc bossDie = new(() =>
                                            {
                                                boss.RemoveFromParent();
                                            });
                                            SequenceAnimationSprite(boss, 1, false,
                                                WaitAction(2.7f),
                                                bossDie);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Additional bombs do nothing to boss_planet. Contacts with it are neither
                    // counted nor flashed.
                    if (bullets.additionalBombs.Count > 0)
                    {
                        for (int i = bullets.additionalBombs.Count - 1; i > -1; i--)
                        {
                            CCSprite variableBomb2 = bullets.additionalBombs[i];

                            if (boss.BoundingBoxTransformedToParent.IntersectsRect(variableBomb2.BoundingBoxTransformedToParent))
                            {
                                if (!bossInfo.bossBar.bossDied)
                                {
                                    if (typeEnemy != "boss_planet")
                                    {
                                        // bombTouch only controls the flash, which runs when the
                                        // increment lands on 1. Past 50 it is set back to 1
                                        // without a flash, so the next contact makes it 2.
                                        bombTouch++;
                                        if (bombTouch == 1)
                                        {
                                            SequenceAnimationSprite(boss.spriteToque, 1, false,
                                            OpacityTo(0.01f, 255, "1.1"),
                                            WaitAction(0.05f),
                                            OpacityTo(0.01f, 0, "1.1"));
                                        }
                                        else if (bombTouch > 50) bombTouch = 1;


                                        // Damage counting does not depend on bombTouch. Every
                                        // contact adds to numberTouches.
                                        numberTouches++;
                                        if (numberTouches > boss.numberTouches)
                                        {
                                            // Applied with "bomb_standard" as the source.
                                            boss.isBossTouched(player, bossInfo.bossBar, "bomb_standard");
                                            numberTouches = 0;
                                        }
                                        // Same end sequence as special bombs, with the red bar
                                        // hidden by ScaleX 0.
                                        if (bossInfo.bossBar.bossDied)
                                        {
                                            cabin.isShown = true;

                                            player.detieneToque = true;
                                            bossInfo.bossBar.bossBarRed.ScaleX = 0;
                                            playerInfo.RemoveBulletRecarga();
                                            // Same seven-step rank reduction as the other paths.
                                            if (playerInfo.rank > 1)
                                            {
                                                playerInfo.rank--;
                                                playerInfo.UpdateRank(ref playerInfo.rank);
                                                player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                            }

                                            if (playerInfo.rank > 1)
                                            {
                                                playerInfo.rank--;
                                                playerInfo.UpdateRank(ref playerInfo.rank);
                                                player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                            }

                                            if (playerInfo.rank > 1)
                                            {
                                                playerInfo.rank--;
                                                playerInfo.UpdateRank(ref playerInfo.rank);
                                                player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                            }

                                            if (playerInfo.rank > 1)
                                            {
                                                playerInfo.rank--;
                                                playerInfo.UpdateRank(ref playerInfo.rank);
                                                player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                            }

                                            if (playerInfo.rank > 1)
                                            {
                                                playerInfo.rank--;
                                                playerInfo.UpdateRank(ref playerInfo.rank);
                                                player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                            }

                                            if (playerInfo.rank > 1)
                                            {
                                                playerInfo.rank--;
                                                playerInfo.UpdateRank(ref playerInfo.rank);
                                                player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                            }

                                            if (playerInfo.rank > 1)
                                            {
                                                playerInfo.rank--;
                                                playerInfo.UpdateRank(ref playerInfo.rank);
                                                player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                            }
                                            // Same explosion and delayed removal as the other
                                            // projectile paths.
                                            boss.AddExplosion(boss, effects, hudTexts, 1200);
                                            if (boss.bossType != "space_boss")
                                            {
                                                CCCallFunc bossDie = new(() =>
                                                {
                                                    boss.RemoveFromParent();
                                                });
                                                SequenceAnimationSprite(boss, 1, false,
                                                    WaitAction(2.7f),
                                                    bossDie);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Magic spheres follow the special-bomb path: flash, shared counter and end
                    // sequence, with no hit animation.
                    if (bullets.magicSpheres.Count > 0)
                    {
                        for (int i = bullets.magicSpheres.Count - 1; i > -1; i--)
                        {
                            CCSprite variableSphere = bullets.magicSpheres[i];

                            if (boss.BoundingBoxTransformedToParent.IntersectsRect(variableSphere.BoundingBoxTransformedToParent))
                            {
                                if (!bossInfo.bossBar.bossDied)
                                {
                                    SequenceAnimationSprite(boss.spriteToque, 1, false,
                                            OpacityTo(0.01f, 255, "1.1"),
                                            WaitAction(0.05f),
                                            OpacityTo(0.01f, 0, "1.1"));


                                    numberTouches++;
                                    if (numberTouches > boss.numberTouches)
                                    {
                                        // Applied with "magic_sphere" as the source.
                                        boss.isBossTouched(player, bossInfo.bossBar, "magic_sphere");
                                        numberTouches = 0;
                                    }
                                    // Same end sequence as the bomb paths.
                                    if (bossInfo.bossBar.bossDied)
                                    {
                                        cabin.isShown = true;

                                        player.detieneToque = true;
                                        bossInfo.bossBar.bossBarRed.ScaleX = 0;
                                        playerInfo.RemoveBulletRecarga();
                                        // Same seven-step rank reduction as the other paths.
                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }
                                        boss.AddExplosion(boss, effects, hudTexts, 1200);
                                        if (boss.bossType != "space_boss")
                                        {
                                            CCCallFunc bossDie = new(() =>
                                            {
                                                boss.RemoveFromParent();
                                            });
                                            SequenceAnimationSprite(boss, 1, false,
                                                WaitAction(2.7f),
                                                bossDie);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Rays are walked without a count guard. An empty list simply skips the loop.
                    for (int i = bullets.rays.Count - 1; i > -1; i--)
                    {
                        CCSprite variableRay = bullets.rays[i];

                        if (boss.BoundingBoxTransformedToParent.IntersectsRect(variableRay.BoundingBoxTransformedToParent))
                        {
                            if (!bossInfo.bossBar.bossDied)
                            {
                                // A ray counts only when its ScaleX is neither 0 nor the
                                // screen-converted 1.01 width scale. Touching rays with either of
                                // those two scales are ignored.
                                if (variableRay.ScaleX != 0 && variableRay.ScaleX != MainActivity.ConvertScreenSize(1.01f, "width"))
                                {
                                    SequenceAnimationSprite(boss.spriteToque, 1, false,
                                        OpacityTo(0.01f, 255, "1.1"),
                                        WaitAction(0.05f),
                                        OpacityTo(0.01f, 0, "1.1"));

                                    // Counted on the same shared counter as every other
                                    // projectile.
                                    numberTouches++;
                                    if (numberTouches > boss.numberTouches)
                                    {
                                        // Applied with "ray" as the source.
                                        boss.isBossTouched(player, bossInfo.bossBar, "ray");
                                        numberTouches = 0;
                                    }
                                    // Same end sequence as the bomb and sphere paths.
                                    if (bossInfo.bossBar.bossDied)
                                    {
                                        cabin.isShown = true;

                                        player.detieneToque = true;
                                        bossInfo.bossBar.bossBarRed.ScaleX = 0;
                                        playerInfo.RemoveBulletRecarga();
                                        // Same seven-step rank reduction as the other paths.
                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }

                                        if (playerInfo.rank > 1)
                                        {
                                            playerInfo.rank--;
                                            playerInfo.UpdateRank(ref playerInfo.rank);
                                            player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
                                        }
                                        // Same explosion and delayed removal as the other paths.
                                        boss.AddExplosion(boss, effects, hudTexts, 1200);
                                        if (boss.bossType != "space_boss")
                                        {
                                            CCCallFunc bossDie = new(() =>
                                            {
                                                boss.RemoveFromParent();
                                            });
                                            SequenceAnimationSprite(boss, 1, false,
                                                WaitAction(2.7f),
                                                bossDie);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
