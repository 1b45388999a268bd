/*
 * Runs the beach stage's scenery and enemies on one layer. The constructor places three fixed
 * turrets and one of each cloud, and registers every enemy in the Collisions object for its kind.
 * The owning scene calls the per-frame activity methods, which spawn kamikazes and plane waves on
 * timers, test player projectiles against each enemy kind, and respawn clouds. Each Collisions
 * instance holds the live enemies in enemigos and the wreckage in destroyedEnemies, and both the
 * spawners and the cleanup loops work on those same lists. The background is only attached once
 * the layer enters a scene.
 */
using CocosSharp;
using System;
using System.Collections.Generic;
using WingsSavior.Beach;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.Common.Layers.Player;

namespace WingsSavior
{
    /// <summary>
    /// Child z-order is fixed by how things are added: background at 0, turrets at 1, planes and
    /// kamikazes at 2, clouds at 3, so clouds pass over the enemies.
    /// </summary>
    class BeachLayer : CCLayer
    {
        public Torreta torreta1;
        public Torreta torreta2;
        public Torreta torreta3;
        /// <summary>
        /// Shared by AddStandardPlaneLayer for both the column order and the vertical offset of
        /// each plane.
        /// </summary>
        public Random rnd = new Random();
        /// <summary>
        /// Starts false, so the first kamikaze comes from the left side; KamikazeLogic flips it on
        /// every call.
        /// </summary>
        private bool kamikazeFlip = false;
        public CCSprite background;
        /// <summary>
        /// Holds clouds that are still moving; each cloud removes itself from this list at the end
        /// of its animation.
        /// </summary>
        public List<CCSprite> nubes = new List<CCSprite>();
        public CollisionsBosses boss;
        /// <summary>
        /// Separate Collisions instances keep the kamikazes, standard planes and turrets in their
        /// own enemigos lists, so each activity method only tests its own kind.
        /// </summary>
        public Collisions kamikazeCollision;
        public Collisions standardPlaneCollision;
        public Collisions torretasCollision;

        /// <summary>
        /// Per-cloud timers, built up by NubesActivity and reset to 0 whenever that cloud respawns.
        /// </summary>
        public float tiempoNube1;
        public float tiempoNube2;
        public float tiempoNube3;
        public float tiempoBoat1;
        public float tiempoBoat2;
        public float tiempoBoat3;
        public float tiempoRastro1;
        public float tiempoRastro2;
        public float tiempoRastro3;

        /// <summary>
        /// Builds the layer's contents, but the background is only created here; AddedToScene
        /// attaches it.
        /// </summary>
        public BeachLayer(HudPlayerInfo layer)
        {
            // Colisiones enemigos
            kamikazeCollision = new Collisions();
            standardPlaneCollision = new Collisions();
            torretasCollision = new Collisions();


            // The background is shifted left by 2 percent of screenRight and stretched to about
            // twice the scaled screen size, anchored at its lower-left corner.
            background = new CCSprite("Beach/background.webp")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 2),
                PositionY = 0,
                AnchorPoint = CCPoint.AnchorLowerLeft,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(2.03f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(2f, "height")
            };
            // Añadimos las torretas fijas
            torreta1 = new Torreta("Beach/torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 29),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 104),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(1f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1f, "width")
            };
            // The turrets start at 104, 141 and 246 percent of screenTop, so when the layer is
            // built all three sit at or beyond the top edge.
            AddChild(torreta1, 1);
            // Wraps the turret in an Enemies entry so that TorretasActivity can rotate it and test
            // hits against it; the other two turrets follow the same pattern.
            torretasCollision.enemigos.Add(new Enemies()
            {
                Torreta = torreta1
            });

            torreta2 = new Torreta("Beach/torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 75),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 141),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(1f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1f, "width")
            };
            AddChild(torreta2, 1);
            torretasCollision.enemigos.Add(new Enemies()
            {
                Torreta = torreta2
            });

            torreta3 = new Torreta("Beach/torreta")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 73),
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 246),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 255,
                ScaleX = MainActivity.ConvertScreenSize(1f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(1f, "width")
            };
            AddChild(torreta3, 1);
            torretasCollision.enemigos.Add(new Enemies()
            {
                Torreta = torreta3
            });

            // Created here but not used in this layer's own methods.
            boss = new CollisionsBosses();

            // Nubes y elementos que caen
            AddNube("nube1", Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 47)), 0, 15);
            // Clouds start at 111 percent of screenTop plus the given offset (0, 56 and 84
            // percent), so they enter from above the screen at staggered heights.
            AddNube("nube2", Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 83)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 56)), 20);
            AddNube("nube3", Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 19)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 84)), 25);
        }

        public void KamikazeActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, BulletsEnemy bulletsEnemy, Cabin cabin, HudTexts hudTexts)
        {
            // Passes 4 and the kamikaze spawner to EnemyTiming, which decides when KamikazeLogic
            // runs.
            kamikazeCollision.EnemyTiming(frameTimeInSeconds, 4, () => KamikazeLogic());

            // Colisiones de balas del jugador con los kamikazes
            kamikazeCollision.Collision(this, "balas", "kamikaze", player, bullets, playerInfo, effects, levelBar, hudTexts, 100, null, 1, cabin);
            // The same four projectile kinds are checked for every enemy type; against kamikazes,
            // "balas" hits pass 100 while the other kinds pass 50, and null means no
            // destroyed-sprite texture is given.
            kamikazeCollision.Collision(this, "rays", "kamikaze", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, null, 1, cabin);
            kamikazeCollision.Collision(this, "bombs", "kamikaze", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, null, 1, cabin);
            kamikazeCollision.Collision(this, "magic_spheres", "kamikaze", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, null, 1, cabin);

            // Combo logic is advanced here and again in the other two activity methods.
            effects.LogicaCombo(frameTimeInSeconds);
        }

        public void StandardPlaneActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, HudTexts hudTexts, BulletsEnemy bulletsEnemy, Cabin cabin)
        {
            // ActivityControl receives the enemy bullet pool along with the "standard" kind.
            standardPlaneCollision.ActivityControl(frameTimeInSeconds, "standard", bulletsEnemy);
            // Each time EnemyTiming fires, a full wave of three planes is sent toward y = -100.
            standardPlaneCollision.EnemyTiming(frameTimeInSeconds, 3, () => AddStandardPlaneLayer(-100));

            // Colisiones de balas del jugador con los aviones
            standardPlaneCollision.Collision(this, "balas", "standard", player, bullets, playerInfo, effects, levelBar, hudTexts, 20, null, 2, cabin);
            standardPlaneCollision.Collision(this, "rays", "standard", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 2, cabin);
            standardPlaneCollision.Collision(this, "bombs", "standard", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 2, cabin);
            standardPlaneCollision.Collision(this, "magic_spheres", "standard", player, bullets, playerInfo, effects, levelBar, hudTexts, 10, null, 2, cabin);

            effects.LogicaCombo(frameTimeInSeconds);
            // frameTimeInSeconds is passed by ref, so this call may change the local copy, but
            // nothing after it reads the value.
            player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
        }

        public void TorretasActivity(float frameTimeInSeconds, Player player, Bullets bullets, HudLevelBar levelBar, HudEffects effects, HudPlayerInfo playerInfo, HudTexts hudTexts, BulletsEnemy bulletsEnemy, Cabin cabin)
        {
            // Turrets use the rotating variant, which also receives the player's bullets.
            torretasCollision.ActivityControlRotating(frameTimeInSeconds, "torreta", bulletsEnemy, bullets);

            // Colisiones de balas del jugador con las torretas
            torretasCollision.Collision(this, "balas", "torreta", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, "Beach/torreta_destroyed", 1, cabin);
            // Turret hits pass the "Beach/torreta_destroyed" texture, where the plane and kamikaze
            // calls pass null.
            torretasCollision.Collision(this, "rays", "torreta", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, "Beach/torreta_destroyed", 1, cabin);
            torretasCollision.Collision(this, "bombs", "torreta", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, "Beach/torreta_destroyed", 1, cabin);
            torretasCollision.Collision(this, "magic_spheres", "torreta", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, "Beach/torreta_destroyed", 1, cabin);

            effects.LogicaCombo(frameTimeInSeconds);
            player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
        }

        public void EnemiesDestroyedActivity()
        {
            // Borrado de los fragmentos destruidos del mundo
            for (var i = torretasCollision.destroyedEnemies.Count - 1; i > -1; i--)
            {
                // Loops from the end so that removing an item does not skip the next one.
                var enemigosDestroyed = torretasCollision.destroyedEnemies[i];
                // Debris drops by 0.1 percent of screenTop on every call, regardless of frame
                // time, so the speed follows the frame rate.
                enemigosDestroyed.PositionY -= MainActivity.GiveMePercentage(MainActivity.screenTop, 0.1f);
                // Once a piece passes below y = 0 it is detached and removed from the list so it
                // is not moved again.
                if (enemigosDestroyed.PositionY < 0)
                {
                    enemigosDestroyed.RemoveFromParent(true);
                    torretasCollision.destroyedEnemies.Remove(enemigosDestroyed);
                }
            }
        }

        // CONTENIDO PARA LAS ACTIVIDADES DE NUBES; SU MOVIMIENTO ABAJO

        public void NubesActivity(float frameTimeInSeconds)
        {
            tiempoNube1 += frameTimeInSeconds;
            // True once more than 8 seconds have built up; for example, at 1/60 s per frame the
            // 481st frame triggers it.
            if (8 - tiempoNube1 < 0)
            {
                // Resetting to 0 drops any overshoot past 8, so each cloud's period is slightly
                // longer than 8 seconds.
                tiempoNube1 = 0;
                AddNube("nube1", Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 47)), 0, 15);
            }

            tiempoNube2 += frameTimeInSeconds;
            if (8 - tiempoNube2 < 0)
            {
                tiempoNube2 = 0;
                AddNube("nube2", Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 83)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 56)), 20);
            }

            tiempoNube3 += frameTimeInSeconds;
            if (8 - tiempoNube3 < 0)
            {
                tiempoNube3 = 0;
                AddNube("nube3", Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 19)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 84)), 25);
            }
        }

        /// <summary>
        /// Creates one cloud sprite from "Beach/Elementos/" plus the given name and sends it
        /// downward; startY is added on top of 111 percent of screenTop.
        /// </summary>
        public void AddNube(string nubeString, int startX, int startY, float speed)
        {
            CCSprite nube = new CCSprite("Beach/Elementos/" + nubeString)
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = startX,
                PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 111) + startY,
                AnchorPoint = CCPoint.AnchorMiddleBottom,
                Rotation = 0,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.9f, "height"),
                Opacity = 225
            };
            // Tracked both as a child and in nubes, so both must be cleared when the cloud goes
            // away.
            AddChild(nube, 3);
            nubes.Add(nube);

            // Runs after the move completes, detaching the cloud and dropping it from nubes.
            CCCallFunc removeNube = new CCCallFunc(() =>
            {
                nube.RemoveFromParent(true);
                nubes.Remove(nube);
            });

            // The speed value is the first argument to MoveTo; the cloud keeps its x and ends at y
            // = -500, below the screen.
            Animations.SequenceAnimationSprite(nube, 1, false, Animations.MoveTo(speed, startX, -500, "1.1"), removeNube);
        }

        // CONTENIDO PARA LAS ACTIVIDADES DE ENEMIGOS.

        public void AddStandardPlaneLayer(int posYDest)
        {
            // Records which columns already have a plane in this wave.
            var numbers = new HashSet<int>();
            // Draws until all three columns 1, 2 and 3 have appeared, so every wave has exactly
            // three planes, in random order.
            while (numbers.Count < 3)
            {
                // Next(1, 4) excludes 4, so n is 1, 2 or 3.
                var n = rnd.Next(1, 4);
                if (!numbers.Contains(n))
                {
                    // PositionX is n times the rounded 25 percent value, so the columns sit at 25,
                    // 50 and 75 percent of screenRight. PositionY adds 0 to 900 in steps of 100
                    // above 97 percent of screenTop.
                    StandardPlane stand = new StandardPlane("enemy", "enemy_sombra", "enemy_helice", "enemy_helice_sombra")
                    {
                        BlendFunc = CCBlendFunc.NonPremultiplied,
                        PositionX = n * Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 25)),
                        PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 97) + (rnd.Next(10) * 100),
                        AnchorPoint = CCPoint.AnchorMiddleBottom,
                        ScaleX = MainActivity.ConvertScreenSize(1.35f, "width"),
                        ScaleY = MainActivity.ConvertScreenSize(1.35f, "height")
                    };

                    // Planes share z 2 with kamikazes, below the clouds.
                    AddChild(stand, 2);
                    standardPlaneCollision.enemigos.Add(new Enemies()
                    {
                        Standard = stand
                    });
                    // Planes keep their column and move straight down to posYDest; 9 is the first
                    // argument of MoveTo.
                    Animations.SequenceAnimationSprite(stand, 1, false,
                    Animations.MoveTo(9, Convert.ToInt32(stand.PositionX), posYDest, "1.1"));
                }
                // Adding a repeated number does nothing, because the set ignores duplicates.
                numbers.Add(n);
            }
        }

        /// <summary>
        /// Spawns one kamikaze at 104 percent of screenTop and sends it diagonally to (posXDest,
        /// posYDest); the rotating value is added to a base of 180 degrees.
        /// </summary>
        void AddKamikaze(float posXInitial, int posXDest, int posYDest, float rotating)
        {
            // Opacity starts at 0 and is not changed in this method.
            Kamikaze kamikaze = new Kamikaze()
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                PositionX = posXInitial,
                PositionY = Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 104)),
                AnchorPoint = CCPoint.AnchorMiddle,
                Opacity = 0,
                ScaleX = MainActivity.ConvertScreenSize(0.9f, "width"),
                ScaleY = MainActivity.ConvertScreenSize(0.9f, "height"),
                Rotation = 180 + rotating
            };

            // Must be registered before the next KamikazeActivity so that hits against it are
            // tested.
            AddChild(kamikaze, 2);
            kamikazeCollision.enemigos.Add(new Enemies()
            {
                Kamikaze = kamikaze
            });

            CCCallFunc activate = new CCCallFunc(() =>
            {
                kamikaze.PlayKamikazeSound();
            });
            // Two separate sequences run on the sprite: this one waits 0.2 and then moves.
            Animations.SequenceAnimationSprite(kamikaze, 1, false,
                Animations.WaitAction(0.2f),
                Animations.MoveTo(4, posXDest, posYDest, "1.1"));

            // The second sequence plays the kamikaze sound after a wait of 1.
            Animations.SequenceAnimationSprite(kamikaze, 1, false,
                Animations.WaitAction(1),
                activate);

        }

        /// <summary>
        /// Alternates the spawn side on each call. The first call starts at 10 percent of
        /// screenRight, aims at 72 percent with rotation 145, and sets the flag. The next starts at
        /// 97 percent, aims at 33 percent with rotation 215, and clears it. Both end at y = -120.
        /// </summary>
        public void KamikazeLogic()
        {
            if (kamikazeFlip == true)
            {
                kamikazeFlip = false;
                AddKamikaze(Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 97)),
                    Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 33)), -120, 35);
            }
            else
            {
                kamikazeFlip = true;
                AddKamikaze(Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 10)),
                    Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 72)), -120, -35);
            }
        }

        /// <summary>
        /// Attaches the background at z 0 once the layer is part of a scene, beneath every child
        /// added in the constructor.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();
            // base.AddedToScene runs first, then the background is added.
            AddChild(background, 0);
        }
    }
}
