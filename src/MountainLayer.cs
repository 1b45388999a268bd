/*
 * Runs the mountain stage: a scaled background, three fixed turrets, timed plane waves on Bezier
 * paths, trains carrying enemies, and falling snow. Outside code calls the per-frame methods. Each
 * one advances its own timers, then asks a Collisions tracker to rotate and fire its enemies and
 * to test hits from five kinds of player shot. The background's vertical position gates spawning:
 * plane waves and both trains stop appearing once it drops past fixed thresholds. TrainLogic sets
 * the train field, which EnemiesDestroyedActivity also reads. Rambo wreckage therefore relies on a
 * train having been spawned first.
 */
using System;
using System.Collections.Generic;
using CocosSharp;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.Common.Layers.Player;
using WingsSavior.Mountain;
using WingsSavior.Stages.Mountain;

namespace WingsSavior
{
    /// <summary>
    /// Layer holding the mountain stage's sprites, with one Collisions tracker per enemy kind. Each
    /// tracker keeps an enemigos list of live enemies and a destroyedEnemies list of wreck sprites.
    /// </summary>
    class MountainLayer : CCLayer
    {
        /// <summary>
        /// Shared generator used by AddCopoNieve to scatter the starting heights of snowflakes.
        /// </summary>
        public Random rnd = new Random();

        /// <summary>
        /// Snowflakes now on screen. AddCopoNieve appends to it; NieveActivity moves entries and
        /// removes them once they fall low enough.
        /// </summary>
        public List<CCSprite> nieve;

        /// <summary>
        /// Set when the first train spawns with its rambo. From then on TrainLogic pins
        /// ramboCollision.enemigos[0] to the current train every call. Nothing here resets it.
        /// </summary>
        bool ramboAdded;

        /// <summary>
        /// Seconds gathered since the last snow batch; reset to 0 when a batch is added.
        /// </summary>
        float tiempoNieve;
        /// <summary>
        /// Seconds since the last rambo train spawn; reset to 0 on each spawn.
        /// </summary>
        float tiempoTrain1;
        /// <summary>
        /// Seconds since the last turret train spawn; reset to 0 on each spawn.
        /// </summary>
        float tiempoTrain2;

        /// <summary>
        /// Most recently spawned turret train. Each spawn overwrites it, and TrainLogic only nudges
        /// this newest one downward. Earlier trains keep their own move animations and stay in
        /// trainCollision.enemigos.
        /// </summary>
        public TorretaTrain train2;
        /// <summary>
        /// Most recently spawned rambo train. It stays null until TrainLogic first spawns one, and
        /// TrainLogic guards its own use with a null check.
        /// </summary>
        public CCSprite train;

        /// <summary>
        /// Fixed turrets built and registered in the constructor. They all share one scale and
        /// differ only in position.
        /// </summary>
        public TorretaMountain torreta2;
        public TorretaMountain torreta3;
        public TorretaMountain torreta4;

        /// <summary>
        /// Stage backdrop. Its PositionY is compared against negative thresholds to decide whether
        /// planes and trains may still spawn.
        /// </summary>
        public CCSprite background;

        public CollisionsBosses boss;

        /// <summary>
        /// One tracker per enemy kind. Each is driven by its own Activity method with a distinct
        /// type key string: "torreta_train", "plane", "torreta_mountain" and "rambo".
        /// </summary>
        public Collisions trainCollision;
        public Collisions planeCollision;
        public Collisions torretasCollision;
        public Collisions ramboCollision;
        public Collisions rockCollision;
        /// <summary>
        /// Builds the background without attaching it, since AddedToScene does that. It then adds
        /// the three turrets at z order 2, registers each with torretasCollision, and schedules the
        /// first plane wave six seconds out.
        /// </summary>
        public MountainLayer(HudPlayerInfo layer)
        {
            nieve = new List<CCSprite>();

            trainCollision = new Collisions();
            planeCollision = new Collisions();
            torretasCollision = new Collisions();
            rockCollision = new Collisions();
            ramboCollision = new Collisions();

            // Doubled through ConvertScreenSize, anchored lower-left, and shifted left by
            // GiveMePercentage(screenRight, 23.6) and up by GiveMePercentage(screenTop, 2.8).
            background = new CCSprite("Mountains/background.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 23.6f),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 2.8f),
                AnchorPoint = CCPoint.AnchorLowerLeft,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(2, "width"),
                ScaleY = MainActivity.ConvertScreenSize(2, "height")
            };


            // A single width-based scale shared by all three turrets, so they match in size.
            float size = MainActivity.ConvertScreenSize(0.8f, "width");
            torreta2 = new TorretaMountain("Mountains/torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 79),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 136.6f),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                Scale = size,
            };
            AddChild(torreta2, 2);
            // Wrapping the turret in Enemies is what makes torretasCollision rotate it, let it
            // fire and hit-test it in TorretasActivity.
            torretasCollision.enemigos.Add(new Enemies { TorretaMountain = torreta2 });

            torreta3 = new TorretaMountain("Mountains/torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 71),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 246.48f),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                Scale = size,
            };
            AddChild(torreta3, 2);
            torretasCollision.enemigos.Add(new Enemies { TorretaMountain = torreta3 });


            torreta4 = new TorretaMountain("Mountains/torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 19),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 190.14f),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                Scale = size,
            };
            AddChild(torreta4, 2);
            torretasCollision.enemigos.Add(new Enemies { TorretaMountain = torreta4 });

            boss = new CollisionsBosses();

            // First plane wave. The value 6 becomes the initial wait, so with the timing traced in
            // AddStandardPlaneLayer the first planes appear at 6 s and 8.5 s.
            AddStandardPlaneLayer(6);
        }
        /// <summary>
        /// The base call runs first. The background then goes in at z 0, below the turrets, planes
        /// and trains (z 2) and the snow (z 12).
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();
            AddChild(background, 0);
        }
        /// <summary>
        /// Advances the snow each frame. A new batch is added when the accumulated seconds exceed
        /// GiveMePercentage(screenTop, 1), so the spawn interval is tied to that screen-derived
        /// value rather than to a fixed number of seconds.
        /// </summary>
        public void NieveActivity(float frameTimeInSeconds)
        {
            //gera cada copo de snow
            tiempoNieve += frameTimeInSeconds;
            if (MainActivity.GiveMePercentage(MainActivity.screenTop, 1) - tiempoNieve < 0)
            {
                tiempoNieve = 0;
                AddCopoNieve();
            }
            // Walks backward because flakes may be removed from nieve inside the loop. A forward
            // walk would skip the element after each removal.
            for (int i = nieve.Count - 1; i > -1; i--)
            {
                var copo = nieve[i];
                // Scale 3 marks the large flakes from AddCopoNieve's first loop. They drift 0.5
                // left and 2 down per call, while the scale-2 flakes move 2.5 left and 3 down. The
                // step is per frame, not per second, so the speed follows the frame rate.
                if (copo.ScaleX == MainActivity.ConvertScreenSize(3, "width"))
                {
                    copo.PositionX -= 0.5f;
                    copo.PositionY -= 2f;
                }
                else
                {
                    copo.PositionX -= 2.5f;
                    copo.PositionY -= 3f;
                }

                // A flake that passes the left edge jumps back to an X of
                // GiveMePercentage(screenTop, 49) and keeps falling from there.
                if (copo.PositionX < 0 && copo.PositionX != MainActivity.GiveMePercentage(MainActivity.screenTop, 49f))
                {
                    copo.PositionX = MainActivity.GiveMePercentage(MainActivity.screenTop, 49);
                }
                // Below GiveMePercentage(screenTop, 0.7) the flake is detached from the layer and
                // dropped from the list.
                if (copo.PositionY < MainActivity.GiveMePercentage(MainActivity.screenTop, 0.7f))
                {
                    copo.RemoveFromParent();
                    nieve.Remove(copo);
                }
            }
        }

        #region Stage Mountains
        /// <summary>
        /// Train-stage tick. Train turrets are rotated and fire first, then TrainLogic moves and
        /// spawns trains, then each shot type is tested. The turret train gets 100 for balas and
        /// additional_bombs and 50 for the rest, with 3 as the second count-like argument. The
        /// rambo uses the same pattern with 500 and 250.
        /// </summary>
        public void TrainActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, BulletsEnemy bulletsEnemy, Cabin cabin, HudTexts hudTexts)
        {
            trainCollision.ActivityControlRotating(frameTimeInSeconds, "torreta_train", bulletsEnemy, bullets);
            TrainLogic(frameTimeInSeconds);
            trainCollision.Collision(this, "balas", "torreta_train", player, bullets, playerInfo, effects, levelBar, hudTexts, 100, "Mountains/torreta_train1_destroyed.webp", 3, cabin);
            trainCollision.Collision(this, "rays", "torreta_train", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, "Mountains/torreta_train1_destroyed.webp", 3, cabin);
            trainCollision.Collision(this, "bombs", "torreta_train", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, "Mountains/torreta_train1_destroyed.webp", 3, cabin);
            trainCollision.Collision(this, "additional_bombs", "torreta_train", player, bullets, playerInfo, effects, levelBar, hudTexts, 100, "Mountains/torreta_train1_destroyed.webp", 3, cabin);
            trainCollision.Collision(this, "magic_spheres", "torreta_train", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, "Mountains/torreta_train1_destroyed.webp", 3, cabin);
            
            ramboCollision.ActivityControlRotating(frameTimeInSeconds, "rambo", bulletsEnemy, bullets);
            ramboCollision.Collision(this, "balas", "rambo", player, bullets, playerInfo, effects, levelBar, hudTexts, 500, "Mountains/rambo_destroyed", 3, cabin);
            ramboCollision.Collision(this, "rays", "rambo", player, bullets, playerInfo, effects, levelBar, hudTexts, 250, "Mountains/rambo_destroyed", 3, cabin);
            ramboCollision.Collision(this, "bombs", "rambo", player, bullets, playerInfo, effects, levelBar, hudTexts, 250, "Mountains/rambo_destroyed", 3, cabin);
            ramboCollision.Collision(this, "additional_bombs", "rambo", player, bullets, playerInfo, effects, levelBar, hudTexts, 500, "Mountains/rambo_destroyed", 3, cabin);
            ramboCollision.Collision(this, "magic_spheres", "rambo", player, bullets, playerInfo, effects, levelBar, hudTexts, 250, "Mountains/rambo_destroyed", 3, cabin);
            // LogicaCombo is also called by PlaneActivity and TorretasActivity. If a caller runs
            // several of these Activity methods in one frame, the combo logic advances once for
            // each.
            effects.LogicaCombo(frameTimeInSeconds);
        }

        /// <summary>
        /// Plane-stage tick. The planes are rotated and fire, a new wave is queued through
        /// EnemyTiming, then the five shot types are checked. Planes pass null for the wreck image,
        /// so no sprite path is given for their destruction.
        /// </summary>
        public void PlaneActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, BulletsEnemy bulletsEnemy, Cabin cabin, HudTexts hudTexts)
        {
            //tick of plane
            planeCollision.ActivityControlRotating(frameTimeInSeconds, "plane", bulletsEnemy, bullets);

            // EnemyTiming gets 4.5 and a callback. The callback schedules a wave whose first plane
            // appears half a second after it runs.
            planeCollision.EnemyTiming(frameTimeInSeconds, 4.5f, () =>
            {
                AddStandardPlaneLayer(0.5f);
            });
            planeCollision.Collision(this, "balas", "plane", player, bullets, playerInfo, effects, levelBar, hudTexts, 20, null, 1, cabin);
            planeCollision.Collision(this, "rays", "plane", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 1, cabin);
            planeCollision.Collision(this, "bombs", "plane", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 1, cabin);
            planeCollision.Collision(this, "additional_bombs", "plane", player, bullets, playerInfo, effects, levelBar, hudTexts, 20, null, 1, cabin);
            planeCollision.Collision(this, "magic_spheres", "plane", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 1, cabin);
            effects.LogicaCombo(frameTimeInSeconds);

            // frameTimeInSeconds is a value parameter passed by ref. Any change made by
            // InteractionBulletPlayer only touches this method's copy, which nothing reads
            // afterward, so the caller's frame time is unaffected.
            player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
        }
        /// <summary>
        /// Fixed-turret tick, with the same structure as the plane tick. The values are 50 for
        /// balas and additional_bombs and 25 for the others.
        /// </summary>
        public void TorretasActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, BulletsEnemy bulletsEnemy, Cabin cabin, HudTexts hudTexts)
        {
            torretasCollision.ActivityControlRotating(frameTimeInSeconds, "torreta_mountain", bulletsEnemy, bullets);
            torretasCollision.Collision(this, "balas", "torreta_mountain", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, "Mountains/torreta_destroyed.webp", 1, cabin);
            torretasCollision.Collision(this, "rays", "torreta_mountain", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, "Mountains/torreta_destroyed.webp", 1, cabin);
            torretasCollision.Collision(this, "bombs", "torreta_mountain", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, "Mountains/torreta_destroyed.webp", 1, cabin);
            torretasCollision.Collision(this, "additional_bombs", "torreta_mountain", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, "Mountains/torreta_destroyed.webp", 1, cabin);
            torretasCollision.Collision(this, "magic_spheres", "torreta_mountain", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, "Mountains/torreta_destroyed.webp", 1, cabin);

            effects.LogicaCombo(frameTimeInSeconds);

            player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
        }


        /// <summary>
        /// Moves wreck sprites each frame, one loop per tracker. Each loop walks backward because
        /// wrecks are removed once their Y drops below 0.
        /// </summary>
        public void EnemiesDestroyedActivity()
        {
            // Rambo wrecks are pinned to the current train, offset by 31% of screenRight and 16%
            // of screenTop. They disappear only when that train-relative Y falls below 0. This
            // reads train, which is set before any rambo exists.
            for (int i = ramboCollision.destroyedEnemies.Count - 1; i > -1; i--)
            {
                CCSprite destroyed = ramboCollision.destroyedEnemies[i];

                destroyed.PositionX = train.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 31);
                destroyed.PositionY = train.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 16);
                if (destroyed.PositionY < 0)
                {
                    destroyed.RemoveFromParent();
                    ramboCollision.destroyedEnemies.Remove(destroyed);
                }
            }
            // Fixed-turret wrecks slide down by GiveMePercentage(screenTop, 0.1) per call until
            // they pass below 0.
            for (int i = torretasCollision.destroyedEnemies.Count - 1; i > -1; i--)
            {
                CCSprite destroyed = torretasCollision.destroyedEnemies[i];

                destroyed.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.1f);
                if (destroyed.PositionY < 0)
                {
                    destroyed.RemoveFromParent();
                    torretasCollision.destroyedEnemies.Remove(destroyed);
                }
            }
            // Train-turret wrecks do not move by themselves. Only the wreck at index 0 is snapped
            // each call to the position and rotation of trainCollision.enemigos[0], which requires
            // that list to be non-empty. The others keep wherever they were left.
            for (int i = trainCollision.destroyedEnemies.Count - 1; i > -1; i--)
            {
                CCSprite destroyed = trainCollision.destroyedEnemies[i];

                if (i == 0)
                {
                    trainCollision.destroyedEnemies[0].AnchorPoint = CCPoint.AnchorUpperLeft;
                    trainCollision.destroyedEnemies[0].Position = trainCollision.enemigos[0].TorretaTrain.Position;
                    trainCollision.destroyedEnemies[0].RotationX = trainCollision.enemigos[0].TorretaTrain.RotationX;
                    trainCollision.destroyedEnemies[0].RotationY = trainCollision.enemigos[0].TorretaTrain.RotationY;
                }
                if (destroyed.PositionY < 0)
                {
                    destroyed.RemoveFromParent();
                    trainCollision.destroyedEnemies.Remove(destroyed);
                }
            }
        }
        /// <summary>
        /// Adds one batch of ten flakes at z 12. Four large ones (scale 3) sit at X 10, 170, 330
        /// and 490, at GiveMePercentage(screenTop, 100) plus 20 to 100, since rnd.Next(1, 6) yields
        /// 1 to 5.
        /// </summary>
        public void AddCopoNieve()
        {
            for (int i = 0; i < 4; i++)
            {
                int randomNumber = rnd.Next(1, 6);

                CCSprite copoNieve = new CCSprite("Mountains/copo_nieve")
                {

                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = 10 + (i * 160),
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 100) + (randomNumber * 20),
                    AnchorPoint = CCPoint.AnchorLowerLeft,
                    Opacity = 255,
                    ScaleX = MainActivity.ConvertScreenSize(3, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(3, "height")
                };
                AddChild(copoNieve, 12);
                nieve.Add(copoNieve);
            }
            // Six smaller flakes (scale 2) sit at X 10, 150 up to 710, starting higher at
            // GiveMePercentage(screenTop, 103) plus 20 to 120, since rnd.Next(1, 7) yields 1 to 6.
            for (int i = 0; i < 6; i++)
            {
                int randomNumber = rnd.Next(1, 7);
                CCSprite copoNieve = new CCSprite("Mountains/copo_nieve")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = 10 + (i * 140),
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 103) + (randomNumber * 20),
                    AnchorPoint = CCPoint.AnchorLowerLeft,
                    Opacity = 255,
                    ScaleX = MainActivity.ConvertScreenSize(2, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(2, "height")
                };
                AddChild(copoNieve, 12);
                nieve.Add(copoNieve);
            }
        }
        /// <summary>
        /// Queues up to two groups of three planes by running action sequences on the background.
        /// With startTime 6, the first group launches at 6, 6.5 and 7 s and the second at 8.5, 9
        /// and 9.5 s. Each group is skipped once the background has dropped below its own
        /// threshold, -211 or -200 percent of screenTop.
        /// </summary>
        public void AddStandardPlaneLayer(float startTime)
        {
            if (background.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 211))
            {
                CCCallFunc callback = new CCCallFunc(() =>
                {
                    // First path: starts at the right edge and bends through control points (-280,
                    // 67%) and (69%, 46%). It ends off to the right at (110%, 90%) over 3 s while
                    // turning from 60 to -120 degrees.
                    AddEnemyBezier(3, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 100)), -280, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 67)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 46)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 110)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 90)), 60, -120);
                });

                Animations.SequenceAnimationSprite(background, 1, false, Animations.WaitAction(startTime),
                    callback, Animations.WaitAction(0.5f),
                    callback, Animations.WaitAction(0.5f),
                    callback
                );
            }

            // The second group's threshold is higher, -200 against -211, so as the background
            // sinks this group stops spawning before the first does.
            if (background.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 200))
            {
                CCCallFunc callback2 = new CCCallFunc(() =>
                {

                    // Second path: starts at 86% of screenRight and ends at (-480, 0), turning
                    // from 30 to 70 degrees. The target of 70 is what AddEnemyBezier checks to
                    // give these planes faster firing and an X limit.
                    AddEnemyBezier(3, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 86)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 66)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 74)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 14)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 56)), -480, 0, 30, 70);

                });
                Animations.SequenceAnimationSprite(background, 1, false,
                    Animations.WaitAction(startTime + 0.5f),
                    Animations.WaitAction(2),
                    callback2, Animations.WaitAction(0.5f),
                    callback2, Animations.WaitAction(0.5f),
                    callback2
                );
            }
        }
        /// <summary>
        /// Creates one plane at startX and 90% of screenTop, adds it at z 2 and registers it with
        /// planeCollision. It then runs a Bezier move and a rotation in parallel for time seconds,
        /// and a separate sequence detaches the sprite once the same time has passed. The
        /// planeCollision entry is left in place by this method.
        /// </summary>
        public void AddEnemyBezier(float time, int startX,
            int point1X, int point1Y,
            int point2X, int point2Y,
            int endPointX, int endPointY,
            int initialRotation, int rotation)
        {

            var enemyBig = new Plane("plane", "plane_sombra", "", "")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = startX,
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 90),
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                Rotation = initialRotation,
                ScaleX = MainActivity.ConvertScreenSize(0.8f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.8f, "height"),
            };
            AddChild(enemyBig, 2);
            // The value 70 works as a marker for the second wave's path. Those planes get a
            // bulletFrequency of 0.5 and a positionXLimit of GiveMePercentage(screenRight, 69).
            if (rotation == 70)
            {
                enemyBig.bulletFrequency = 0.5f;
                enemyBig.positionXLimit = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 69));
            }

            planeCollision.enemigos.Add(new Enemies { PlaneMountain = enemyBig });
            var duration = time;
            enemyBig.RunActionAsync(new CCBezierTo(duration, new CCBezierConfig
            {
                ControlPoint1 = new CCPoint(point1X, point1Y),
                ControlPoint2 = new CCPoint(point2X, point2Y),
                EndPosition = new CCPoint(endPointX, endPointY)
            }));

            enemyBig.RunActionAsync(new CCRotateTo(duration, rotation));

            CCCallFunc callback4 = new CCCallFunc(() =>
            {
                enemyBig.RemoveFromParent();
            });
            Animations.SequenceAnimationSprite(enemyBig, 1, false,
                Animations.WaitAction(duration),
                callback4
            );

        }

        /// <summary>
        /// Called from TrainActivity each frame. It nudges both current trains down by
        /// GiveMePercentage(screenTop, 0.1), on top of their move animations, and keeps rambo entry
        /// 0 on the train. It then spawns new trains when their timers and the background threshold
        /// allow.
        /// </summary>
        public void TrainLogic(float frameTimeInSeconds)
        {
            //train translation
            if (train != null)
            {
                train.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.1f);
            }
            //train 2 translation
            if (train2 != null)
            {
                train2.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.1f);
            }

            if (ramboAdded)
            {
                //rambo translation
                ramboCollision.enemigos[0].Rambo.PositionX = train.PositionX + MainActivity.GiveMePercentage(MainActivity.screenRight, 26);
                // The rambo's offset from the train is 26% of screenRight and 19% of screenTop.
                // Because train is replaced on each spawn, entry 0 follows whichever rambo train
                // is newest.
                ramboCollision.enemigos[0].Rambo.PositionY = train.PositionY + MainActivity.GiveMePercentage(MainActivity.screenTop, 19);
            }


            //train add in movement
            tiempoTrain1 += frameTimeInSeconds;

            // Once 0.5 s have gathered and the background is still above -3% of screenTop, a train
            // and a rambo spawn together. This repeats every half second while that holds, and
            // every spawn adds another rambo to ramboCollision.
            if ((0.5f - tiempoTrain1) < 0 && background.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 3))
            {

                tiempoTrain1 = 0;

                train = new CCSprite("Mountains/train.webp")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 108),
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 118),
                    AnchorPoint = CCPoint.AnchorMiddle,
                    Opacity = 255,
                    ScaleX = MainActivity.ConvertScreenSize(1.6f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(1.6f, "height"),
                    Rotation = (float)343.0,
                };
                AddChild(train, 2);

                // Moves the train over 10 s by -149% of screenRight and -88% of screenTop, passing
                // "1.1" through to MovePixels.
                Animations.SequenceAnimationSprite(train, 1, false,
                    Animations.MovePixels(10, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 149)), -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 88)), "1.1"));

                // The rambo starts at (79%, 62%), apart from the train. The next TrainLogic call
                // moves entry 0 onto the train's offset.
                var rambo = new Rambo("Mountains/rambo", "Mountains/rambo_touched")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 79),
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 62),
                    AnchorPoint = CCPoint.AnchorMiddle,
                    Opacity = 255,
                    ScaleX = MainActivity.ConvertScreenSize(2.4f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(2.4f, "height"),
                    Rotation = 0,
                };
                AddChild(rambo, 2);
                ramboCollision.enemigos.Add(new Enemies { Rambo = rambo });
                ramboAdded = true;
            }

            //train 2 add in movement
            tiempoTrain2 += frameTimeInSeconds;

            // Every 18 s while the background is above -130% of screenTop, a turret train spawns
            // and is registered with trainCollision. It is tilted -36.7 degrees minus
            // CalculateRotation, then moved over 18 s by -242% of screenRight and +164% of
            // screenTop.
            if ((18 - tiempoTrain2) < 0 && background.PositionY > -MainActivity.GiveMePercentage(MainActivity.screenTop, 130))
            {
                tiempoTrain2 = 0;

                train2 = new TorretaTrain("Mountains/train1", "Mountains/train1_touch")
                {
                    BlendFunc = CCBlendFunc.NonPremultiplied,
                    PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 102),
                    PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 88),
                    AnchorPoint = CCPoint.AnchorUpperLeft,
                    Opacity = 255,
                    ScaleX = MainActivity.ConvertScreenSize(1f, "width"),
                    ScaleY = MainActivity.ConvertScreenSize(1f, "height"),
                    Rotation = (float)-36.7 - MainActivity.CalculateRotation()
                };
                AddChild(train2, 2);

                trainCollision.enemigos.Add(new Enemies { TorretaTrain = train2 });

                Animations.SequenceAnimationSprite(train2, 1, false,
                    Animations.MovePixels(18, -Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 242)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 164)), "1.1"));
            }
        }

        #endregion
    }
}
