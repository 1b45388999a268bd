/*
 * Builds and runs a city stage on a CocosSharp layer. The constructor lays out a background, three
 * police cars, three police men and six spotlights, registers the police men with a Collisions
 * tracker, and starts staggered spotlight rotations. AddedToScene then attaches those sprites
 * above the background. The caller drives each frame through separate methods: ElementsActivity
 * scrolls the scenery down, EnemiesDestroyedActivity scrolls and culls destroyed sprites, and
 * PoliceActivity, HelicopterActivity and FanHelicopterActivity each run one Collisions tracker
 * against the player's shots. Helicopters and fan helicopters are created on timers, attached at
 * z-order 2 and appended to their tracker's enemigos list, which is how collision checks find
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CocosSharp;

namespace WingsSavior
{
    class CityLayer : CCLayer
    {
    /// <summary>
    /// Seconds accumulated by FanHelicopterActivity toward the second fan-helicopter pattern; it is
    /// reset to 0 each time it passes 5.
    /// </summary>
    public float tiempoBig1 = 0f;
    /// <summary>
    /// One shared generator for the spawn methods, so successive calls draw from the same sequence
    /// and do not repeat each other's values.
    /// </summary>
    public System.Random rnd = new System.Random();
    public CCSprite background;
    /// <summary>
    /// Police cars are moved down by ElementsActivity on every call, so their starting Y decides
    /// how long they take to reach the visible area.
    /// </summary>
    public WingsSavior.City.Police police2;
    public WingsSavior.City.Police police3;
    public WingsSavior.City.Police police4;
    /// <summary>
    /// Police men are registered in policeManCollision by the constructor, so PoliceActivity checks
    /// them from its first call.
    /// </summary>
    public WingsSavior.City.PoliceMan policeMan2;
    public WingsSavior.City.PoliceMan policeMan3;
    public WingsSavior.City.PoliceMan policeMan4;
    /// <summary>
    /// Spotlights are anchored at middle-bottom, so their rotation sequences swing them around
    /// their base.
    /// </summary>
    public CCSprite foco1;
    public CCSprite foco2;
    public CCSprite foco3;
    public CCSprite foco4;
    public CCSprite foco5;
    public CCSprite foco6;
    public WingsSavior.Common.Layers.CollisionsBosses boss;
    /// <summary>
    /// Each tracker owns its own enemigos list. HelicopterActivity, PoliceActivity and
    /// FanHelicopterActivity each work on exactly one of them, so an enemy must be added to the
    /// tracker whose Activity method is called for it.
    /// </summary>
    public WingsSavior.Common.Layers.Collisions helicopterCollision;
    public WingsSavior.Common.Layers.Collisions policeManCollision;
    public WingsSavior.Common.Layers.Collisions fanHelicopterCollision;
        public CityLayer(WingsSavior.Common.Layers.HudPlayerInfo layer)
        {
            helicopterCollision=new WingsSavior.Common.Layers.Collisions();
            policeManCollision=new WingsSavior.Common.Layers.Collisions();
            fanHelicopterCollision=new WingsSavior.Common.Layers.Collisions();

            // A negative X of 3 on the screenRight scale, with a lower-left anchor at Y 0, shifts
            // the background slightly left. The scales above 1.5 stretch it past the screen edges.
            background = new CCSprite("City/background.webp"){BlendFunc=CCBlendFunc.NonPremultiplied, PositionX = -MainActivity.GiveMePercentage(MainActivity.screenRight, 3), PositionY = 0, AnchorPoint = CCPoint.AnchorLowerLeft, Opacity = 255, ScaleX = MainActivity.ConvertScreenSize(1.55f, "width"), ScaleY = MainActivity.ConvertScreenSize(1.5f, "height")};
            // Each police car and its police man share the same X argument (51 here), with the
            // man's Y a little lower (79.57 against 81.7), so the pair is drawn together. The man
            // is rotated 0 and the car is rotated 140.
            police2 = new City.Police() { BlendFunc = CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddle, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 51f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 81.7f), ScaleX = MainActivity.ConvertScreenSize(0.08f, "width"), ScaleY = MainActivity.ConvertScreenSize(0.08f, "height"), Opacity = 255, Rotation = 140}; ;
            // Each police man is wrapped in an Enemies entry and added to
            // policeManCollision.enemigos here, before the layer is attached.
            policeMan2 = new City.PoliceMan("police1.webp") { BlendFunc = CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddle, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 51f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 79.57f), ScaleX = MainActivity.ConvertScreenSize(0.2f, "width"), ScaleY = MainActivity.ConvertScreenSize(0.2f, "height"), Opacity = 255, Rotation = 0}; ; ; ;policeManCollision.enemigos.Add(new WingsSavior.Common.Layers.Enemies() { PoliceMan = policeMan2});
            // Y arguments of 181 and 221 are larger than the first pair's 81.7. Because
            // ElementsActivity subtracts the same step from every car each call, these cars reach
            // any given height later than police2.
            police3 = new City.Police() { BlendFunc = CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddle, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 44f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 181f), ScaleX = MainActivity.ConvertScreenSize(0.08f, "width"), ScaleY = MainActivity.ConvertScreenSize(0.08f, "height"), Opacity = 255, Rotation = 160}; ;
            policeMan3 = new City.PoliceMan("police1.webp") { BlendFunc = CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddle, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 44f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 179f), ScaleX = MainActivity.ConvertScreenSize(0.2f, "width"), ScaleY = MainActivity.ConvertScreenSize(0.2f, "height"), Opacity = 255, Rotation = 0}; ; ; ;policeManCollision.enemigos.Add(new WingsSavior.Common.Layers.Enemies() { PoliceMan = policeMan3});
            police4 = new City.Police() { BlendFunc = CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddle, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 35f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 221f), ScaleX = MainActivity.ConvertScreenSize(0.08f, "width"), ScaleY = MainActivity.ConvertScreenSize(0.08f, "height"), Opacity = 255, Rotation = 20}; ;
            policeMan4 = new City.PoliceMan("police1.webp") { BlendFunc = CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddle, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 35f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 219f), ScaleX = MainActivity.ConvertScreenSize(0.2f, "width"), ScaleY = MainActivity.ConvertScreenSize(0.2f, "height"), Opacity = 255, Rotation = 0}; ; ; ;
            // The third police man is registered the same way as the first two.
            policeManCollision.enemigos.Add(new WingsSavior.Common.Layers.Enemies() { PoliceMan = policeMan4});
            foco1 = new CCSprite("City/foco"){BlendFunc=CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddleBottom, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 43f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 85.4f), ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"), ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"), Opacity = 255};
            // The callback defers the start of the two-step RotateTo sequence until the one-second
            // wait has run. Spotlights foco1, foco3, foco4, foco5 and foco6 use waits of 1, 1,
            // 0.5, 0.8 and 0.3, so their swings are out of step.
            CCCallFunc callfunc1 = new CCCallFunc(() => {WingsSavior.Common.Animations.SequenceAnimationSprite(foco1, 0, true, WingsSavior.Common.Animations.RotateTo(2, 20, "1.2"), WingsSavior.Common.Animations.RotateTo(2, -50, "1.2"));});
            WingsSavior.Common.Animations.SequenceAnimationSprite(foco1, 1, false, WingsSavior.Common.Animations.WaitAction(1), callfunc1);
            foco2 = new CCSprite("City/foco"){BlendFunc=CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddleBottom, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 18f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 80.63f), ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"), ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"), Opacity = 255};
            // foco2 starts its RotateTo sequence immediately without a wait, which offsets it from
            // foco1 even though both share the 20 and -50 angles.
            WingsSavior.Common.Animations.SequenceAnimationSprite(foco2, 0, true, WingsSavior.Common.Animations.RotateTo(2, 20, "1.2"), WingsSavior.Common.Animations.RotateTo(2, -50, "1.2"));
            foco3 = new CCSprite("City/foco"){BlendFunc=CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddleBottom, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 57f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 204.22f), ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"), ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"), Opacity = 255};
            // The lower spotlights from foco3 onward swing between 10 and -10 instead of 20 and
            // -50.
            CCCallFunc callfunc3 = new CCCallFunc(() => {WingsSavior.Common.Animations.SequenceAnimationSprite(foco3, 0, true, WingsSavior.Common.Animations.RotateTo(2, 10, "1.2"), WingsSavior.Common.Animations.RotateTo(2, -10, "1.2"));});
            WingsSavior.Common.Animations.SequenceAnimationSprite(foco3, 1, false, WingsSavior.Common.Animations.WaitAction(1), callfunc3);
            foco4 = new CCSprite("City/foco"){BlendFunc=CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddleBottom, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 54f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 195.77f), ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"), ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"), Opacity = 255};
            CCCallFunc callfunc4 = new CCCallFunc(() => {WingsSavior.Common.Animations.SequenceAnimationSprite(foco4, 0, true, WingsSavior.Common.Animations.RotateTo(2, 10, "1.2"), WingsSavior.Common.Animations.RotateTo(2, -10, "1.2"));});
            WingsSavior.Common.Animations.SequenceAnimationSprite(foco4, 1, false, WingsSavior.Common.Animations.WaitAction(0.5f), callfunc4);
            foco5 = new CCSprite("City/foco"){BlendFunc=CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddleBottom, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 70f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 188f), ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"), ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"), Opacity = 255};
            CCCallFunc callfunc5 = new CCCallFunc(() => {WingsSavior.Common.Animations.SequenceAnimationSprite(foco5, 0, true, WingsSavior.Common.Animations.RotateTo(2, 10, "1.2"), WingsSavior.Common.Animations.RotateTo(2, -10, "1.2"));});
            WingsSavior.Common.Animations.SequenceAnimationSprite(foco5, 1, false, WingsSavior.Common.Animations.WaitAction(0.8f), callfunc5);
            foco6 = new CCSprite("City/foco"){BlendFunc=CCBlendFunc.NonPremultiplied, AnchorPoint = CCPoint.AnchorMiddleBottom, PositionX = MainActivity.GiveMePercentage(MainActivity.screenRight, 90f), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 190.84f), ScaleX = MainActivity.ConvertScreenSize(2.5f, "width"), ScaleY = MainActivity.ConvertScreenSize(2.5f, "height"), Opacity = 255};
            CCCallFunc callfunc6 = new CCCallFunc(() => {WingsSavior.Common.Animations.SequenceAnimationSprite(foco6, 0, true, WingsSavior.Common.Animations.RotateTo(2, 10, "1.2"), WingsSavior.Common.Animations.RotateTo(2, -10, "1.2"));});
            WingsSavior.Common.Animations.SequenceAnimationSprite(foco6, 1, false, WingsSavior.Common.Animations.WaitAction(0.3f), callfunc6);
            boss = new WingsSavior.Common.Layers.CollisionsBosses();
        }
        /// <summary>
        /// Scrolls the police cars and spotlights down by one fixed step per call. The step does
        /// not use frame time, so the scroll speed follows the call rate.
        /// </summary>
        public void ElementsActivity()
        {
            // This is the same step that EnemiesDestroyedActivity subtracts, so destroyed sprites
            // stay in place relative to the scenery.
            float rutaImagenes = MainActivity.GiveMePercentage(MainActivity.screenTop, 0.1f);
            police2.PositionY -= rutaImagenes;police3.PositionY -= rutaImagenes;police4.PositionY -= rutaImagenes;
            foco1.PositionY -= rutaImagenes;foco2.PositionY -= rutaImagenes;foco3.PositionY -= rutaImagenes;foco4.PositionY -= rutaImagenes;foco5.PositionY -= rutaImagenes;foco6.PositionY -= rutaImagenes;
        }
        /// <summary>
        /// Runs one frame for the fixed police men. They are created in the constructor, so this
        /// method has no spawn timer.
        /// </summary>
        public void PoliceActivity(float frameTimeInSeconds, WingsSavior.Common.Layers.Player.Player player, WingsSavior.Common.Layers.Player.Bullets bullets, WingsSavior.Common.Layers.Player.HudLevelBar levelBar, WingsSavior.Common.Layers.HudEffects effects, WingsSavior.Common.Layers.HudPlayerInfo playerInfo, WingsSavior.Common.Layers.BulletsEnemy bulletsEnemy, WingsSavior.Common.Layers.Cabin cabin,WingsSavior.Common.Layers.HudTexts hudTexts)
        {
            // Enemy behaviour is advanced first, and the five Collision calls then test the
            // result, one call per player projectile kind. The number argument is 70 for balas and
            // additional_bombs and 35 for the other three, and "City/police_dead" is passed for
            // every kind.
            policeManCollision.ActivityControlRotating(frameTimeInSeconds, "police_man", bulletsEnemy, bullets);
            policeManCollision.Collision(this, "balas", "police_man", player, bullets, playerInfo, effects, levelBar, hudTexts, 70, "City/police_dead", 1, cabin);
            policeManCollision.Collision(this, "rays", "police_man", player, bullets, playerInfo, effects, levelBar, hudTexts, 35, "City/police_dead", 1, cabin);
            policeManCollision.Collision(this, "bombs", "police_man", player, bullets, playerInfo, effects, levelBar, hudTexts, 35, "City/police_dead", 1, cabin);
            policeManCollision.Collision(this, "additional_bombs", "police_man", player, bullets, playerInfo, effects, levelBar, hudTexts, 70, "City/police_dead", 1, cabin);
            policeManCollision.Collision(this, "magic_spheres", "police_man", player, bullets, playerInfo, effects, levelBar, hudTexts, 35, "City/police_dead", 1, cabin);
            // Combo effects and enemy-bullet interaction run after all collisions, so they see
            // this frame's kills. The same tail ends all three Activity methods.
            effects.LogicaCombo(frameTimeInSeconds);
            player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
        }
        /// <summary>
        /// Runs one frame for fan helicopters. Two independent spawners run here: EnemyTiming with
        /// 3f drives the first pattern, and the tiempoBig1 accumulator drives the mirrored second
        /// pattern.
        /// </summary>
        public void FanHelicopterActivity(float frameTimeInSeconds, WingsSavior.Common.Layers.Player.Player player, WingsSavior.Common.Layers.Player.Bullets bullets, WingsSavior.Common.Layers.Player.HudLevelBar levelBar, WingsSavior.Common.Layers.HudEffects effects, WingsSavior.Common.Layers.HudPlayerInfo playerInfo, WingsSavior.Common.Layers.BulletsEnemy bulletsEnemy, WingsSavior.Common.Layers.Cabin cabin,WingsSavior.Common.Layers.HudTexts hudTexts)
        {
            fanHelicopterCollision.ActivityControlRotating(frameTimeInSeconds, "fan_helicopter", bulletsEnemy, bullets);
            fanHelicopterCollision.EnemyTiming(frameTimeInSeconds, 3f, () => { AddFanHelicopterLayer(); });
            tiempoBig1 += frameTimeInSeconds;
            // 5 - tiempoBig1 < 0 holds once tiempoBig1 exceeds 5. For example, at 0.016 s per
            // frame that happens on frame 313 (5.008 s). The leftover 0.008 s is then dropped by
            // the reset to 0 rather than carried over.
            if (5 - tiempoBig1 < 0)
            {
                tiempoBig1 = 0;
                AddFanHelicopterLayer2();
            }
            // The number argument follows the same 2:1 pattern as the police calls: 30 for balas
            // and additional_bombs and 15 for the rest.
            fanHelicopterCollision.Collision(this, "balas", "fan_helicopter", player, bullets, playerInfo, effects, levelBar, hudTexts, 30, "", 1, cabin);
            fanHelicopterCollision.Collision(this, "rays", "fan_helicopter", player, bullets, playerInfo, effects, levelBar, hudTexts, 15, null, 1, cabin);
            fanHelicopterCollision.Collision(this, "bombs", "fan_helicopter", player, bullets, playerInfo, effects, levelBar, hudTexts, 15, null, 1, cabin);
            fanHelicopterCollision.Collision(this, "additional_bombs", "fan_helicopter", player, bullets, playerInfo, effects, levelBar, hudTexts, 30, null, 1, cabin);
            fanHelicopterCollision.Collision(this, "magic_spheres", "fan_helicopter", player, bullets, playerInfo, effects, levelBar, hudTexts, 15, null, 1, cabin);
            effects.LogicaCombo(frameTimeInSeconds);
            player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
        }
        /// <summary>
        /// Runs one frame for straight-flying helicopters. Unlike the other two trackers, it calls
        /// ActivityControl, which takes no player bullets argument.
        /// </summary>
        public void HelicopterActivity(float frameTimeInSeconds, WingsSavior.Common.Layers.Player.Player player, WingsSavior.Common.Layers.Player.Bullets bullets, WingsSavior.Common.Layers.Player.HudLevelBar levelBar, WingsSavior.Common.Layers.HudEffects effects, WingsSavior.Common.Layers.HudPlayerInfo playerInfo, WingsSavior.Common.Layers.BulletsEnemy bulletsEnemy, WingsSavior.Common.Layers.Cabin cabin,WingsSavior.Common.Layers.HudTexts hudTexts)
        {
            helicopterCollision.ActivityControl(frameTimeInSeconds, "helicopter", bulletsEnemy);
            // Passes -100 as the destination Y, so each helicopter spawned by this timer moves
            // toward Y = -100.
            helicopterCollision.EnemyTiming(frameTimeInSeconds, 3f, () => { AddHelicopterLayer(-100); });
            // The number arguments here are 50 and 25, again in the 2:1 pattern between projectile
            // kinds.
            helicopterCollision.Collision(this, "balas", "helicopter", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, "", 1, cabin);
            helicopterCollision.Collision(this, "rays", "helicopter", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, null, 1, cabin);
            helicopterCollision.Collision(this, "bombs", "helicopter", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, null, 1, cabin);
            helicopterCollision.Collision(this, "additional_bombs", "helicopter", player, bullets, playerInfo, effects, levelBar, hudTexts, 50, null, 1, cabin);
            helicopterCollision.Collision(this, "magic_spheres", "helicopter", player, bullets, playerInfo, effects, levelBar, hudTexts, 25, null, 1, cabin);
            effects.LogicaCombo(frameTimeInSeconds);
            player.playerCharacteristics.InteractionBulletPlayer(bulletsEnemy, bullets, player, playerInfo, levelBar, ref frameTimeInSeconds, effects, cabin);
        }
        /// <summary>
        /// Moves each sprite in policeManCollision.destroyedEnemies down by the scenery step, and
        /// discards it once it has left the bottom of the layer.
        /// </summary>
        public void EnemiesDestroyedActivity()
        {
            // Iterating from the last index down lets Remove shrink the list without shifting
            // entries that have not been visited yet.
            for (int i = policeManCollision.destroyedEnemies.Count-1; i>-1; i--)
            {
                CCSprite enemy = policeManCollision.destroyedEnemies[i];
                enemy.PositionY = enemy.PositionY - MainActivity.GiveMePercentage(MainActivity.screenTop, 0.1f);
                // Once Y drops below 0, the sprite is detached from the layer and taken out of
                // destroyedEnemies, so it is neither drawn nor moved again.
                if(enemy.PositionY<0)
                {
                    enemy.RemoveFromParent();
                    policeManCollision.destroyedEnemies.Remove(enemy);
                }
            }
        }
        /// <summary>
        /// Spawns one helicopter in one of three columns and sends it straight down to posYDest.
        /// </summary>
        public void AddHelicopterLayer(int posYDest)
        {
            var serial = new HashSet<int>();
            // The HashSet receives one value at the end of the first pass, so the loop body runs
            // exactly once per call.
            while (serial.Count < 1)
            {
                // Next(1, 4) returns 1, 2 or 3, which picks the first, second or third quarter
                // mark of screenRight. For example, if screenRight were 1080, the positions would
                // be 270, 540 or 810.
                int randomPos = rnd.Next(1, 4);
                if (!serial.Contains(randomPos))
                {
                    // The helicopter starts at Y argument 110 and is attached at z-order 2, above
                    // the background (0) and the scenery (1).
                    WingsSavior.City.Helicopter helicopter = new WingsSavior.City.Helicopter("helicopter", "helicopter_sombra", "helicopter_helice", "helicopter_helice_sombra") { BlendFunc = CCBlendFunc.NonPremultiplied, PositionX = randomPos * (MainActivity.screenRight / 4), PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 110), AnchorPoint = CCPoint.AnchorMiddleBottom, Scale = MainActivity.ConvertScreenSize(0.5f, "width") }; AddChild(helicopter, 2);
                    helicopterCollision.enemigos.Add(new WingsSavior.Common.Layers.Enemies() { Helicopter = helicopter });
                    // The target X is the helicopter's own X rounded by Convert.ToInt32, so it
                    // only moves vertically, over the MoveTo duration argument of 8.
                    WingsSavior.Common.Animations.SequenceAnimationSprite(helicopter, 1, false, WingsSavior.Common.Animations.MoveTo(8, Convert.ToInt32(helicopter.PositionX), posYDest, "1.1"));
                }
                serial.Add(randomPos);
            }
        }
        /// <summary>
        /// Creates one fan helicopter at startX and Y argument 110, and registers it with
        /// fanHelicopterCollision. It then flies along a cubic Bezier to the end point while
        /// turning to the given rotation, and is detached after the same time.
        /// </summary>
        public void AddFanHelicopterBezier(float time, int startX, int point1X, int point1Y, int point2X, int point2Y, int endPointX, int endPointY, int rotation)
        {
            WingsSavior.City.FanHelicopter enemyBig = new WingsSavior.City.FanHelicopter() { BlendFunc = CCBlendFunc.NonPremultiplied, PositionX = startX, PositionY = MainActivity.GiveMePercentage(MainActivity.screenTop, 110), AnchorPoint = CCPoint.AnchorMiddleBottom, Rotation = 0, ScaleX = MainActivity.ConvertScreenSize(1.3f, "width"), ScaleY = MainActivity.ConvertScreenSize(1.3f, "width") };
            // Sets the shadow sprite's opacity to 75 out of 255. The bullet type, bulletFrequency
            // of 1 and vida of 30 are set before the helicopter is attached and registered, so the
            // tracker sees them from its first update.
            enemyBig.SombraEnemigoSprite.Opacity = 75;
            enemyBig.typeBullet = "bullet_police";
            enemyBig.bulletFrequency = 1;
            enemyBig.vida = 30;
            AddChild(enemyBig, 2);
            fanHelicopterCollision.enemigos.Add(new WingsSavior.Common.Layers.Enemies() { FanHelicopter = enemyBig });
            float timedestino = time;
            // RunActionAsync is not awaited, so the Bezier move and the CCRotateTo run at the same
            // time over timedestino seconds.
            enemyBig.RunActionAsync(new CCBezierTo(timedestino, new CCBezierConfig() { ControlPoint1 = new CCPoint(point1X, point1Y), ControlPoint2 = new CCPoint(point2X, point2Y), EndPosition = new CCPoint(endPointX, endPointY) }));
            enemyBig.RunActionAsync(new CCRotateTo(timedestino, rotation));
            // The removal callback runs after a wait equal to the flight time, so the sprite is
            // detached where the Bezier ends.
            CCCallFunc callfuncfin = new CCCallFunc(() => { enemyBig.RemoveFromParent(); });
            WingsSavior.Common.Animations.SequenceAnimationSprite(enemyBig, 1, false, WingsSavior.Common.Animations.WaitAction(timedestino), callfuncfin);
        }
        /// <summary>
        /// First fan-helicopter pattern: a 10-second flight from the left edge (X argument 1) that
        /// curves through (25, 70) and (55, 42) to leave past the right edge at (118, 6), ending at
        /// rotation -80.
        /// </summary>
        public void AddFanHelicopterLayer()
        {
            var serial = new HashSet<int>();
            while (serial.Count < 1)
            {
                // Next(1, 2) can only return 1, so the check always passes on the single pass
                // through the loop.
                int randomPos = rnd.Next(1, 2);
                if (!serial.Contains(randomPos))
                {
                    AddFanHelicopterBezier(10, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 1)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 25)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 70)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 55)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 42)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 118)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 6)), -80);
                }
                serial.Add(randomPos);
            }
        }
        /// <summary>
        /// Second fan-helicopter pattern: the mirror of the first. It is a 12-second flight from X
        /// argument 118 through (65, 80) and (35, 52) to (-38, 26), also ending at rotation -80.
        /// </summary>
        public void AddFanHelicopterLayer2()
        {
            var serial = new HashSet<int>();
            while (serial.Count < 1)
            {
                int randomPos = rnd.Next(1, 2);
                if (!serial.Contains(randomPos))
                {
                    // The spawn is wrapped in a CCCallFunc rather than called directly, so it
                    // happens when the action sequence runs on background.
                    CCCallFunc helicopterAdd2 = new CCCallFunc(() => { AddFanHelicopterBezier(12, Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 118)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 65)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 80)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, 35)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 52)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenRight, -38)), Convert.ToInt32(MainActivity.GiveMePercentage(MainActivity.screenTop, 26)), -80); });
                    // The sequence runs on the background sprite, which stays attached for the
                    // whole stage, so the spawn does not depend on any enemy sprite still
                    // existing.
                    WingsSavior.Common.Animations.SequenceAnimationSprite(background, 1, false, helicopterAdd2);
                }
                serial.Add(randomPos);
            }
        }
        /// <summary>
        /// Attaches the constructor-built sprites once the layer enters a scene. The background
        /// goes at z-order 0 and the cars, police men and spotlights at 1, so spawned helicopters
        /// at 2 draw over all of them.
        /// </summary>
        protected override void AddedToScene()
        {
            base.AddedToScene();
            AddChild(background, 0);
            AddChild(police2, 1);
            AddChild(police3, 1);
            AddChild(police4, 1);
            AddChild(policeMan2, 1);
            AddChild(policeMan3, 1);
            AddChild(policeMan4, 1);
            AddChild(foco1, 1);
            AddChild(foco2, 1);
            AddChild(foco3, 1);
            AddChild(foco4, 1);
            AddChild(foco5, 1);
            AddChild(foco6, 1);
        }
    }
}
