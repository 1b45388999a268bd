/*
 * Updates enemies each frame, fires timed callbacks and detects hits for one enemy kind at a time
 * across the shared enemigos list. Each public method takes a type string that picks the same
 * property from every Enemies entry, so callers run a method once per enemy kind. Collision also
 * picks a player bullet list and tests bounding boxes against it. It subtracts life and, on a
 * kill, runs rank, reload, removal, combo and level-bar steps in that order, all sharing
 * counterRankPlanes and the HUD objects passed in. Removal adds score and either leaves a wreck
 * sprite in destroyedEnemies or detaches the enemy, with fragments flying off.
 */
using System;
using System.Collections.Generic;
using Android.Media;
using CocosSharp;
using WingsSavior.Common.Layers.Player;
using WingsSavior.Menu;

namespace WingsSavior.Common.Layers
{
    /// <summary>
    /// Inherits the sequence, wait, fade, zoom, move and rotate helpers it uses below from
    /// Animations.
    /// </summary>
    public class Collisions : Animations
    {
        /// <summary>
        /// Number of counted kills that must be exceeded before a rank step; RankLogic overwrites
        /// it on every counted kill, so the initial 2 only holds until then.
        /// </summary>
        public float rankPlanes = 2;
        /// <summary>
        /// A single pool capped at 30 streams plays the death sound loaded in the constructor.
        /// </summary>
        public SoundPool mySoundPool;
        /// <summary>
        /// Seconds accumulated by EnemyTiming since its callback last ran; there is one counter per
        /// instance, so separate timed actions driven through the same object share and reset it.
        /// </summary>
        float tiempo;
        /// <summary>
        /// Enemy containers; each entry has one slot per enemy kind and the methods read the slot
        /// named by their type string, with no null check, so every entry must have that slot set.
        /// </summary>
        public List<Enemies> enemigos;
        /// <summary>
        /// Wreck sprites added to the layer by LeaveMark when a kill leaves a mark; this class only
        /// adds to the list.
        /// </summary>
        public List<CCSprite> destroyedEnemies;
        /// <summary>
        /// Kills counted toward the next rank step; RankLogic resets it to 0 once it passes
        /// rankPlanes, and ReduceBulletsLogic reads it after that reset.
        /// </summary>
        public float counterRankPlanes;
        /// <summary>
        /// Sound id returned by SoundPool.Load, played for police_man and rambo kills.
        /// </summary>
        public int policeDeath;

        public Collisions() : base()
        {
            enemigos = new List<Enemies>();
            destroyedEnemies = new List<CCSprite>();
            mySoundPool = new SoundPool.Builder().SetMaxStreams(30).Build();
            // SoundPool.Load returns the id at once while loading goes on asynchronously, at
            // priority 2.
            policeDeath = mySoundPool.Load(global::Android.App.Application.Context, Resource.Raw.finalpolice, 2);
        }

        /// <summary>
        /// Calls Activity on the chosen kind in every container, passing the enemy bullet manager.
        /// Only the four listed kinds are accepted; any other string throws on the first entry, and
        /// with an empty list nothing runs or throws.
        /// </summary>
        public void ActivityControl(float frameTimeInSeconds, string typeEnemy, BulletsEnemy bullets)
        {
            foreach (Enemies enemigo in enemigos)
            {
                Enemigo enemy;

                switch (typeEnemy)
                {
                    case "standard":
                        enemy = enemigo.Standard;
                        break;
                    case "plane_forest":
                        enemy = enemigo.PlaneForest;
                        break;
                    case "helicopter":
                        enemy = enemigo.Helicopter;
                        break;
                    case "apache":
                        enemy = enemigo.Apache;
                        break;
                    default:
                        throw new Exception("You code in something else I don't recognize.");
                }

                enemy.Activity(frameTimeInSeconds, bullets);
            }
        }

        /// <summary>
        /// Same dispatch for kinds that aim at the player: Activity2 gets the enemy's own position
        /// and the player sprite's position.
        /// </summary>
        public void ActivityControlRotating(float frameTimeInSeconds, string typeEnemy, BulletsEnemy bulletsEnemy, Bullets bullets)
        {
            foreach (Enemies enemigo in enemigos)
            {
                Enemigo enemy;

                switch (typeEnemy)
                {
                    case "torreta":
                        enemy = enemigo.Torreta;
                        break;
                    case "police_man":
                        enemy = enemigo.PoliceMan;
                        break;
                    case "torreta_mountain":
                        enemy = enemigo.TorretaMountain;
                        break;
                    case "torreta_train":
                        enemy = enemigo.TorretaTrain;
                        break;
                    case "plane":
                        enemy = enemigo.PlaneMountain;
                        break;
                    case "rambo":
                        enemy = enemigo.Rambo;
                        break;
                    case "eye":
                        enemy = enemigo.Eye;
                        break;
                    case "cono":
                        enemy = enemigo.Cono;
                        break;
                    case "saucer":
                        enemy = enemigo.Saucer;
                        break;
                    case "asteroid":
                        enemy = enemigo.Asteroid;
                        break;
                    case "space_plane":
                        enemy = enemigo.SpacePlane;
                        break;
                    case "fan_helicopter":
                        enemy = enemigo.FanHelicopter;
                        break;
                    default:
                        throw new Exception("You code in something else I don't recognize.");
                }

                enemy.Activity2(frameTimeInSeconds, bulletsEnemy, enemy.PositionX, enemy.PositionY, bullets.playerSprite.PositionX, bullets.playerSprite.PositionY);

                // Every kind except torreta_train then moves down by GiveMePercentage(screenTop,
                // 0.1f) on each call; the shift ignores frameTimeInSeconds, so distance per second
                // follows the frame rate.
                if (typeEnemy != "torreta_train")
                {
                    enemy.PositionY = enemy.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 0.1f);
                }
            }
        }

        /// <summary>
        /// Runs TimingLogic once tiempo exceeds timing, then restarts from zero. Example: timing 2
        /// with 0.5 s frames gives tiempo 0.5, 1.0, 1.5, 2.0 (2 - 2 is not below 0), so it fires on
        /// the fifth frame at 2.5. Time past the limit is dropped by the reset.
        /// </summary>
        public void EnemyTiming(float frameTimeInSeconds, float timing, Action TimingLogic)
        {
            tiempo += frameTimeInSeconds;

            if (timing - tiempo < 0)
            {
                tiempo = 0;
                TimingLogic();
            }
        }

        /// <summary>
        /// Tests one bullet list against one enemy kind across all containers; kamikaze and
        /// asteroid are also hit by touching the player ship. score is credited per kill,
        /// destroyedString is the wreck texture for kinds that leave a mark, and layerPos is its z
        /// order.
        /// </summary>
        public void Collision(CCLayer layer, string tipoBala, string typeEnemy, Player.Player player, Bullets bullets, HudPlayerInfo playerInfo, HudEffects effects, HudLevelBar levelBar, HudTexts hudTexts, int score, string destroyedString, int layerPos, Cabin cabin)
        {
            List<CCSprite> playerBullet;

            // The bullet list is chosen before the loop, so an unknown tipoBala throws even when
            // enemigos is empty.
            switch (tipoBala)
            {
                case "balas":
                    playerBullet = bullets.balas;
                    break;
                case "rays":
                    playerBullet = bullets.rays;
                    break;
                case "bombs":
                    playerBullet = bullets.bombs;
                    break;
                case "additional_bombs":
                    playerBullet = bullets.additionalBombs;
                    break;
                case "magic_spheres":
                    playerBullet = bullets.magicSpheres;
                    break;
                default:
                    throw new Exception("You code in something else I don't recognize.");
            }

            foreach (Enemies enemigo in enemigos)
            {
                Enemigo enemy;

                switch (typeEnemy)
                {
                    case "kamikaze":
                        enemy = enemigo.Kamikaze;
                        break;
                    case "standard":
                        enemy = enemigo.Standard;
                        break;
                    case "plane_forest":
                        enemy = enemigo.PlaneForest;
                        break;
                    case "torreta":
                        enemy = enemigo.Torreta;
                        break;
                    case "helicopter":
                        enemy = enemigo.Helicopter;
                        break;
                    case "apache":
                        enemy = enemigo.Apache;
                        break;
                    case "police_man":
                        enemy = enemigo.PoliceMan;
                        break;
                    case "plane":
                        enemy = enemigo.PlaneMountain;
                        break;
                    case "torreta_mountain":
                        enemy = enemigo.TorretaMountain;
                        break;
                    case "torreta_train":
                        enemy = enemigo.TorretaTrain;
                        break;
                    case "rambo":
                        enemy = enemigo.Rambo;
                        break;
                    case "eye":
                        enemy = enemigo.Eye;
                        break;
                    case "cono":
                        enemy = enemigo.Cono;
                        break;
                    case "saucer":
                        enemy = enemigo.Saucer;
                        break;
                    case "asteroid":
                        enemy = enemigo.Asteroid;
                        break;
                    case "space_plane":
                        enemy = enemigo.SpacePlane;
                        break;
                    case "fan_helicopter":
                        enemy = enemigo.FanHelicopter;
                        break;
                    default:
                        throw new Exception("You code in something else I don't recognize.");
                }

                // Ramming kinds: if the player touches one that isn't destroyed yet, it dies at
                // once, goes to InteractionPlayerEnemy and is removed without a mark. isDestroyed
                // is set first, so the bullet checks below skip both their damage and kill blocks
                // for it.
                if (typeEnemy == "kamikaze" || typeEnemy == "asteroid")
                {
                    if (enemy.BoundingBoxTransformedToParent.IntersectsRect(bullets.playerSprite.BoundingBoxTransformedToParent) && !enemy.isDestroyed)
                    {
                        enemy.isDestroyed = true;
                        player.playerCharacteristics.InteractionPlayerEnemy(enemy, bullets, player, playerInfo, ref levelBar, effects, cabin);
                        
                        // Asteroids pass an empty animation name and use rock fragments; kamikazes
                        // use the normal animation and default fragments.
                        if (typeEnemy == "asteroid")
                        {
                            EnemyRemove(layer, enemy, effects, hudTexts, score, false, null, null, "", MainActivity.ConvertScreenSize(0.9f, "width"), layerPos);
                            ExplosionFragments(layer, enemy.PositionX, enemy.PositionY, "asteroid");
                        }
                        else
                        {
                            EnemyRemove(layer, enemy, effects, hudTexts, score, false, null, null, "normal", MainActivity.ConvertScreenSize(1f, "width"), layerPos);
                            ExplosionFragments(layer, enemy.PositionX, enemy.PositionY, "");
                        }
                    }
                }

                // The index runs from the end, so removing the current bullet during the pass does
                // not skip the next one.
                for (int j = playerBullet.Count - 1; j > -1; j--)
                {
                    CCSprite bala = playerBullet[j];

                    // A hit needs overlapping boxes, an enemy below GiveMePercentage(screenTop,
                    // 85f), and a bullet with opacity other than zero. Enemies above that line,
                    // and fully transparent bullets, pass through.
                    if (enemy.BoundingBoxTransformedToParent.IntersectsRect(bala.BoundingBoxTransformedToParent) && enemy.PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 85f) && bala.Opacity != 0)
                    {
                        if (!enemy.isDestroyed)
                        {
                            // The hit spark appears only for balas and magic_spheres, and never on
                            // torreta_train.
                            if (tipoBala != "rays" && tipoBala != "bombs" && tipoBala != "bola" && tipoBala != "additional_bombs" && typeEnemy != "torreta_train")
                            {
                                EnemyHitEffect(layer, bala, player.playerType);
                            }

                            // Damage applies only while the bullet's ScaleX is below
                            // ConvertScreenSize(3f, "width"); rays also need ScaleX other than 0.
                            // Each hit flashes spriteToque and subtracts the player type's
                            // danoEnemigo from vida.
                            if (bala.ScaleX < MainActivity.ConvertScreenSize(3f, "width"))
                            {
                                if (tipoBala != "rays")
                                {
                                    SequenceAnimationSprite(enemy.spriteToque, 1, false, OpacityTo(0.01f, 255, "1.1"), WaitAction(0.05f), OpacityTo(0.01f, 0, "1.1"));
                                    enemy.vida -= player.playerType.danoEnemigo;
                                }
                                else if (bala.ScaleX != 0)
                                {
                                    SequenceAnimationSprite(enemy.spriteToque, 1, false, OpacityTo(0.01f, 255, "1.1"), WaitAction(0.05f), OpacityTo(0.01f, 0, "1.1"));
                                    enemy.vida -= player.playerType.danoEnemigo;
                                }
                            }

                            // Of the five accepted bullet kinds, only balas gets past this check
                            // to InteractionBulletEnemigo.
                            if (tipoBala != "rays" && tipoBala != "bombs" && tipoBala != "additional_bombs" && tipoBala != "magic_spheres")
                            {
                                player.playerCharacteristics.InteractionBulletEnemigo(bullets, bala);
                            }
                        }

                        // The kill needs vida below zero, not at zero: vida 10 hit by danoEnemigo
                        // 10 leaves 0, and the enemy survives until the next hit. isDestroyed is
                        // set at once, so later bullets in this loop or later frames cannot repeat
                        // the kill steps.
                        if (enemy.vida < 0 && !enemy.isDestroyed)
                        {
                            enemy.isDestroyed = true;

                            // Rays and bombs kills do not count toward rank; balas,
                            // additional_bombs and magic_spheres kills do.
                            if (tipoBala != "rays" && tipoBala != "bombs" && tipoBala != "bola")
                            {
                                counterRankPlanes++;
                                RankLogic(layer, player, playerInfo, tipoBala, ref counterRankPlanes);
                            }

                            // Runs after RankLogic, so it sees counterRankPlanes after any reset
                            // to 0.
                            ReduceBulletsLogic(player, playerInfo, tipoBala);
                            EnemyRemoveLogic(typeEnemy, layer, enemy, effects, hudTexts, score, destroyedString, layerPos);
                            // The threshold depends on player type and stage; LevelBarLogic
                            // compares the raised combo count against it.
                            int numberCombo = ComboLogic(player, hudTexts);
                            LevelBarLogic(player, effects, levelBar, tipoBala, numberCombo, cabin);
                        }
                    }
                }

                // Enemies below the bottom edge are detached from their parent but stay in
                // enemigos.
                if (enemy.PositionY < 0)
                {
                    enemy.RemoveFromParent(true);
                }
            }
        }

        /// <summary>
        /// Each kill raises the combo count and resets its timer. A level is added when the combo
        /// exceeds numberCombo, the weapon is neither rays nor bombs, finishedSpecialYellow is set
        /// and the cabin is not on a planet. Example: with the yellow threshold of 2, the third
        /// chained kill levels up, and so does each later one until the combo is reset.
        /// </summary>
        private void LevelBarLogic(Player.Player player, HudEffects effects, HudLevelBar levelBar, string tipoBala, int numberCombo, Cabin cabin)
        {
            effects.numeroCombo++;
            effects.tiempoCombo = 0f;
            effects.ComboHit(effects.numeroCombo);

            if (tipoBala != "rays" && tipoBala != "bombs" && effects.numeroCombo > numberCombo && player.playerCharacteristics.finishedSpecialYellow && !cabin.isInPlanet)
            {
                levelBar.levelNumber++;
                levelBar.AddLevel(ref levelBar.levelNumber, player);
            }
        }

        /// <summary>
        /// Sets the quota from weapon and player type. Once counterRankPlanes exceeds it, rank
        /// drops by one, the counter resets and a star appears at the player. Example: blue has
        /// quota 1, so the counter goes 1, 2 and steps on the second counted kill. Yellow or red
        /// steps on the third, and additional_bombs on the fifth. An unknown tipoPlayer throws
        /// SwitchExpressionException.
        /// </summary>
        private void RankLogic(CCLayer layer, Player.Player player, HudPlayerInfo playerInfo, string tipoBala, ref float counterRankPlanes)
        {
            if (tipoBala == "additional_bombs")
            {
                rankPlanes = 4f;
            }
            else
            {
                rankPlanes = player.playerType.tipoPlayer switch
                {
                    "blue_player" => 1,
                    "yellow_player" => 2,
                    "red_player" => 2,
                    _ => throw new System.Runtime.CompilerServices.SwitchExpressionException(player.playerType.tipoPlayer)
                };
            }

            if (counterRankPlanes > rankPlanes)
            {
                // Rank only goes down while above 1, but the counter reset and the star still
                // happen at rank 1.
                if (playerInfo.rank > 1)
                {
                    playerInfo.rank--;
                    playerInfo.UpdateRank(ref playerInfo.rank);
                }

                counterRankPlanes = 0;
                player.playerCommon.AddRankStar(layer, player.PositionX, player.PositionY, playerInfo);
            }
        }

        /// <summary>
        /// Removes one reload bullet when the counter, just after RankLogic, matches a per-type
        /// value. Example with balas: blue matches 0 right after a reset, so every second kill;
        /// yellow matches 1 on kills 1, 4, 7; red matches 2 on kills 2, 5, 8. Rays and bombs kills
        /// leave the counter unchanged, so they remove a bullet only when the counter already
        /// matches, and blue never removes on bombs.
        /// </summary>
        private void ReduceBulletsLogic(Player.Player player, HudPlayerInfo playerInfo, string tipoBala)
        {
            if (counterRankPlanes == 0 && player.playerType.tipoPlayer == "blue_player")
            {
                if (tipoBala != "bombs")
                {
                    playerInfo.RemoveBulletRecarga();
                }
            }
            else if (counterRankPlanes == 1 && player.playerType.tipoPlayer == "yellow_player")
            {
                playerInfo.RemoveBulletRecarga();
            }
            else if (counterRankPlanes == 2 && player.playerType.tipoPlayer == "red_player")
            {
                playerInfo.RemoveBulletRecarga();
            }
        }

        /// <summary>
        /// Turrets, police_man, rambo, eye and cono leave a destroyedString wreck scaled by the
        /// given factor and recorded in destroyedEnemies. Asteroid and unlisted kinds are detached
        /// instead. police_man and rambo play the death sound, and those two plus eye and cono
        /// spawn no fragments.
        /// </summary>
        private void EnemyRemoveLogic(string typeEnemy, CCLayer layer, Enemigo enemy, HudEffects effects, HudTexts hudTexts, int score, string destroyedString, int layerPos)
        {
            if (typeEnemy == "torreta")
            {
                EnemyRemove(layer, enemy, effects, hudTexts, score, true, destroyedEnemies, destroyedString, "normal", MainActivity.ConvertScreenSize(1f, "width"), layerPos);
                ExplosionFragments(layer, enemy.PositionX, enemy.PositionY, "");
            }
            else if (typeEnemy == "torreta_mountain")
            {
                EnemyRemove(layer, enemy, effects, hudTexts, score, true, destroyedEnemies, destroyedString, "normal", MainActivity.ConvertScreenSize(0.8f, "width"), layerPos);
                ExplosionFragments(layer, enemy.PositionX, enemy.PositionY, "");
            }
            else if (typeEnemy == "train")
            {
                EnemyRemove(layer, enemy, effects, hudTexts, score, true, destroyedEnemies, destroyedString, "normal", MainActivity.ConvertScreenSize(1f, "width"), layerPos);
                ExplosionFragments(layer, enemy.PositionX, enemy.PositionY, "");
            }
            else if (typeEnemy == "torreta_train")
            {
                EnemyRemove(layer, enemy, effects, hudTexts, score, true, destroyedEnemies, destroyedString, "normal", MainActivity.ConvertScreenSize(1f, "width"), layerPos);
                ExplosionFragments(layer, enemy.PositionX, enemy.PositionY, "");
            }
            else if (typeEnemy == "police_man")
            {
                TextMenuLayer.PlayMySound(mySoundPool, policeDeath, 1.3f, 1.3f);
                EnemyRemove(layer, enemy, effects, hudTexts, score, true, destroyedEnemies, destroyedString, "", MainActivity.ConvertScreenSize(0.9f, "width"), layerPos);
            }
            else if (typeEnemy == "rambo")
            {
                TextMenuLayer.PlayMySound(mySoundPool, policeDeath, 1.3f, 1.3f);
                EnemyRemove(layer, enemy, effects, hudTexts, score, true, destroyedEnemies, destroyedString, "", MainActivity.ConvertScreenSize(2.5f, "width"), layerPos);
            }
            else if (typeEnemy == "eye")
            {
                EnemyRemove(layer, enemy, effects, hudTexts, score, true, destroyedEnemies, destroyedString, "", MainActivity.ConvertScreenSize(0.5f, "width"), layerPos);
            }
            else if (typeEnemy == "cono")
            {
                EnemyRemove(layer, enemy, effects, hudTexts, score, true, destroyedEnemies, destroyedString, "", MainActivity.ConvertScreenSize(0.5f, "width"), layerPos);
            }
            else if (typeEnemy == "asteroid")
            {
                EnemyRemove(layer, enemy, effects, hudTexts, score, false, destroyedEnemies, destroyedString, "", MainActivity.ConvertScreenSize(0.9f, "width"), layerPos);
                ExplosionFragments(layer, enemy.PositionX, enemy.PositionY, "asteroid");
            }
            else if (typeEnemy == "boat")
            {
                EnemyRemove(layer, enemy, effects, hudTexts, score, true, destroyedEnemies, destroyedString, "normal", MainActivity.ConvertScreenSize(1f, "width"), layerPos);
            }
            else
            {
                EnemyRemove(layer, enemy, effects, hudTexts, score, false, null, null, "normal", MainActivity.ConvertScreenSize(1f, "width"), layerPos);
                ExplosionFragments(layer, enemy.PositionX, enemy.PositionY, "");
            }
        }

        /// <summary>
        /// Returns the combo count that must be exceeded for a level step: blue 1, or 2 when
        /// hudTexts.textStage is 3 or 4; yellow 2; red 4; any other type 0.
        /// </summary>
        private int ComboLogic(Player.Player player, HudTexts hudTexts)
        {
            int numberCombo = 0;

            if (player.playerType.tipoPlayer == "blue_player")
            {
                if (hudTexts.textStage == 3 || hudTexts.textStage == 4)
                {
                    numberCombo = 2;
                }
                else
                {
                    numberCombo = 1;
                }
            }
            else if (player.playerType.tipoPlayer == "red_player")
            {
                numberCombo = 4;
            }
            else if (player.playerType.tipoPlayer == "yellow_player")
            {
                numberCombo = 2;
            }

            return numberCombo;
        }

        /// <summary>
        /// Spawns an animated spark 30 units above the bullet from the sheet for the player's
        /// colour, playing frames every 0.075 s and removed after a 0.4 s wait. A new sprite sheet
        /// is built from the plist on every hit, and an unknown player type throws.
        /// </summary>
        private void EnemyHitEffect(CCLayer layer, CCSprite bala, PlayerTypes playerType)
        {
            string plistTypePlayer = playerType.tipoPlayer switch
            {
                "yellow_player" => "hit_effect_yellow.plist",
                "red_player" => "hit_effect_red.plist",
                "blue_player" => "hit_effect_blue.plist",
                _ => throw new Exception("You code in something else I don't recognize.")
            };

            CCSpriteSheet hitEffectSpriteSheet = new CCSpriteSheet("Player/" + plistTypePlayer);

            CCSprite bulletHit = new CCSprite
            {
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                ScaleX = MainActivity.ConvertScreenSize(2f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(2f, "width"),
                PositionX = bala.PositionX,
                PositionY = bala.PositionY + 30,
                Opacity = 255,
                SpriteFrame = hitEffectSpriteSheet.Frames[0]
            };

            layer.AddChild(bulletHit, 2);

            CCAnimate animationSprite = new CCAnimate(new CCAnimation(hitEffectSpriteSheet.Frames, 0.075f));
            bulletHit.RunActions(animationSprite);

            CCCallFunc removeSprite = new CCCallFunc(() => {
                bulletHit.RemoveFromParent(true);
            });
            SequenceAnimationSprite(bulletHit, 1, false, WaitAction(0.4f), removeSprite);
            SequenceAnimationSprite(bulletHit, 1, false, MovePixels(0.4f, 0, 50, "1.1"));
        }

        /// <summary>
        /// Shows the explosion and score popup at the enemy and adds score to the HUD total. It
        /// then either swaps the enemy for a wreck or detaches it. When doesLeaveMark is false the
        /// list and texture arguments are not read, which is why some callers pass null.
        /// </summary>
        private void EnemyRemove(CCLayer layer, Enemigo enemigo, HudEffects effects, HudTexts hudTexts, int score, bool doesLeaveMark, List<CCSprite> destroyedEnemies, string destroyedString, string destroyedAnimation, float size, int layerPos)
        {
            effects.ExplosionAndScore(enemigo.PositionX, enemigo.PositionY, score.ToString(), destroyedAnimation);

            hudTexts.score += score;
            hudTexts.UpdateScore(ref hudTexts.score);

            if (doesLeaveMark)
            {
                LeaveMark(layer, destroyedEnemies, enemigo, destroyedString, size, layerPos);
            }
            else
            {
                enemigo.RemoveFromParent(true);
            }
        }

        /// <summary>
        /// Creates the wreck at the enemy's position with scale size at z order layerPos, records
        /// it, then detaches the enemy; destroyedString must name a texture CCSprite can load.
        /// </summary>
        private void LeaveMark(CCLayer layer, List<CCSprite> destroyedEnemies, Enemigo enemigo, string destroyedString, float size, int layerPos)
        {
            CCSprite enemyDied = new CCSprite(destroyedString)
            {

                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = enemigo.PositionX,
                PositionY = enemigo.PositionY,
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                Scale = size
            };

            layer.AddChild(enemyDied, layerPos);
            destroyedEnemies.Add(enemyDied);
            enemigo.RemoveFromParent(true);
        }

        /// <summary>
        /// Two fragments fly to opposite diagonals, 40 units each way, the second starting 0.2 s
        /// later; asteroids use rock textures at a larger scale.
        /// </summary>
        private void ExplosionFragments(CCLayer layer, float posX, float posY, string type)
        {
            if (type == "asteroid")
            {
                AnimateFragments(layer, posX, posY, -40, 40, "Planet/Asteroides/asteroide3", 0, MainActivity.ConvertScreenSize(3f, "width"));
                AnimateFragments(layer, posX, posY, 40, -40, "Planet/Asteroides/asteroide7", 0.2f, MainActivity.ConvertScreenSize(3f, "width"));
            }
            else
            {
                AnimateFragments(layer, posX, posY, -40, 40, "Player/fragmento2", 0f, MainActivity.ConvertScreenSize(0.15f, "width"));
                AnimateFragments(layer, posX, posY, 40, -40, "Player/fragmento1", 0.2f, MainActivity.ConvertScreenSize(0.15f, "width"));
            }
        }

        /// <summary>
        /// Each fragment starts at scale 0 on layer z 0. After delay it spins, moves to the origin
        /// plus the offset in 1 s, fades over the last 0.5 s and is removed 1 s in. The origin is
        /// rounded to int before the offset is added.
        /// </summary>
        private void AnimateFragments(CCLayer layer, float originX, float originY, int destX, int destY, string type, float delay, float fragmentSize)
        {
            CCSprite frag1 = new CCSprite(type)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = originX,
                PositionY = originY,
                AnchorPoint = Constants.mMiddle,
                ScaleX = 0,
                ScaleY = 0
            };

            layer.AddChild(frag1, 0);

            CCCallFunc removeSprite = new CCCallFunc(() =>
            {
                frag1.RemoveFromParent(true);
            });

            // Only paths containing fragmento get the zoom sequence; other sprites would stay
            // invisible at scale 0, so they get their full scale directly.
            if (type.Contains("fragmento"))
            {
                SequenceAnimationSprite(frag1, 0, true,
                    WaitAction(delay), ZoomTo(0.2f, fragmentSize, fragmentSize, "1.2"),
                    ZoomTo(0.2f, fragmentSize, MainActivity.ConvertScreenSize(0.1f, "height"), "1.2"),
                    ZoomTo(0.2f, fragmentSize, MainActivity.ConvertScreenSize(0.1f, "height"), "1.2"),
                    ZoomTo(0.2f, fragmentSize, fragmentSize, "1.2"));
            }
            else
            {
                frag1.Scale = fragmentSize;
            }

            SequenceAnimationSprite(frag1, 0, true, WaitAction(delay), RotateBy(10, 3600, "1.2"));
            SequenceAnimationSprite(frag1, 1, false, WaitAction(delay), WaitAction(1f), removeSprite);
            SequenceAnimationSprite(frag1, 1, false, WaitAction(delay), MoveTo(1f, (Convert.ToInt32(originX) + destX), (Convert.ToInt32(originY) + destY), "1.2"));
            SequenceAnimationSprite(frag1, 1, false, WaitAction(delay), WaitAction(0.5f), OpacityTo(0.5f, 0, "1.2"));
        }
    }
}
