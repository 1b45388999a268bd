/*
 * Base sprite for the bosses: it owns a sound pool with a death clip and a laugh clip, two child
 * sprites that start invisible (a star and a looping eye animation), the damage tables for each
 * weapon, and the death and entrance animations. isBossTouched builds a six-entry damage list from
 * the weapon type and the player colour. DamageBoss then picks the entry for the current boss name
 * and passes it to the BossBar. AddExplosion plays the death sequence through ExplosionAnimation,
 * which spawns effects at random points around the boss, and then adds the kill score. Subclasses
 * build the visible body in their own constructors and fill basicSprite and spriteToque, and they
 * override the empty virtual methods as per-frame hooks.
 */
using Android.Media;
using CocosSharp;
using System;
using System.Collections.Generic;
using WingsSavior.Common.Layers;
using WingsSavior.Menu;

namespace WingsSavior.Common.Layers.Boss
{
    public class Boss : CCSprite
    {
        /// <summary>
        /// One pool per boss instance, built with room for 30 simultaneous streams. bossDeath and
        /// bossLaugh hold the sound IDs that Load returns for this pool, and PlayMySound is given
        /// both the pool and the ID.
        /// </summary>
        public SoundPool mySoundPool;
        public int bossDeath, bossLaugh;

        public bool animaEnter = true;
        /// <summary>
        /// AddExplosion compares this with "space_boss" to choose the longer death sequence. Any
        /// other value, including the empty default, gets the sequence of explosions only.
        /// </summary>
        public string bossType = "";
        public int numberTouches = 1;
        public bool reverseMode = false;
        public CCSprite star, picture, spriteToque;
        /// <summary>
        /// Shared generator for the random explosion offsets in ExplosionAnimation.
        /// </summary>
        public Random rnd = new Random();
        /// <summary>
        /// Not set here, because subclasses assign it. The space_boss finish step in AddExplosion
        /// sets its Opacity, so it must be assigned before that step runs.
        /// </summary>
        public CCSprite basicSprite;

        public Boss(string fileName) : base(fileName)
        {
            mySoundPool = new SoundPool.Builder()
                  .SetMaxStreams(30).Build();

            bossDeath = mySoundPool.Load(Android.App.Application.Context, Resource.Raw.bossdeath, 2);
            bossLaugh = mySoundPool.Load(Android.App.Application.Context, Resource.Raw.bosslaugh, 2);

            // The offsets are added to PositionX and PositionY as they stand during construction.
            // The star starts at Opacity 0 and only becomes visible in the finish step of the
            // space_boss death sequence.
            star = new CCSprite("Space/brillo_star")
            {
                BlendFunc = CCBlendFunc.NonPremultiplied,
                AnchorPoint = CCPoint.AnchorMiddle,
                PositionX = PositionX + 110,
                PositionY = PositionY + 170,
                ScaleX = 0.8f,
                ScaleY = 0.8f,
                Opacity = 0
            };
            AddChild(star, 2);

            var spriteSheetEye = new CCSpriteSheet("Space/eye.plist");
            // The eye starts on the first sheet frame with Opacity 0. The forever-repeating
            // animation below cycles every frame at 0.15 s each even while the eye is invisible,
            // and AddExplosion later fades it in.
            picture = new CCSprite()
            {
                ScaleX = 1.5f,
                ScaleY = 1.5f,
                PositionX = PositionX + 220,
                PositionY = PositionY + 177,
                AnchorPoint = CCPoint.AnchorMiddle,
                BlendFunc = CCBlendFunc.NonPremultiplied,
                SpriteFrame = spriteSheetEye.Frames[0],
                Opacity = 0
            };
            var pictureAnimation = new CCRepeatForever(new CCAnimate(new CCAnimation(spriteSheetEye.Frames, 0.15f)));

            picture.RunActions(pictureAnimation);
            AddChild(picture, 5);
        }

        /// <summary>
        /// Applies one hit to the boss bar. For a player type that matches none of the three
        /// colours, the bullet defaults stay unscaled: 0.02 for the first five bosses and 0.25 for
        /// the sixth. type must be one of the five listed strings, because any other value matches
        /// no arm and the switch expression throws.
        /// </summary>
        public void isBossTouched(Player.Player player,BossBar bossBar, string type)
        {
            float bullet1screenValue = 0.02f;
            float bullet2screenValue = 0.02f;
            float bullet2screenValue3 = 0.02f;
            float bullet2screenValue4 = 0.02f;
            float bullet2screenValue5 = 0.02f;
            float bullet2screenValue6 = 0.25f;

            if (player.playerType.tipoPlayer == "blue_player")
            {
                bullet1screenValue = MainActivity.ConvertScreenSize(0.048f, "width");
                bullet2screenValue = MainActivity.ConvertScreenSize(0.012f, "width");
                bullet2screenValue3 = MainActivity.ConvertScreenSize(0.012f, "width");
                bullet2screenValue4 = MainActivity.ConvertScreenSize(0.015f, "width");
                bullet2screenValue5 = MainActivity.ConvertScreenSize(0.01f, "width");
                bullet2screenValue6 = MainActivity.ConvertScreenSize(0.03f, "width");

            }
            else if (player.playerType.tipoPlayer == "yellow_player")
            {
                bullet1screenValue = MainActivity.ConvertScreenSize(0.048f, "width");
                bullet2screenValue = MainActivity.ConvertScreenSize(0.012f, "width");
                bullet2screenValue3 = MainActivity.ConvertScreenSize(0.014f, "width");
                bullet2screenValue4 = MainActivity.ConvertScreenSize(0.006f, "width");
                bullet2screenValue5 = MainActivity.ConvertScreenSize(0.004f, "width");
                bullet2screenValue6 = MainActivity.ConvertScreenSize(0.015f, "width");
            }
            else if (player.playerType.tipoPlayer == "red_player")
            {
                bullet1screenValue = MainActivity.ConvertScreenSize(0.05f, "width");
                bullet2screenValue = MainActivity.ConvertScreenSize(0.012f, "width");
                bullet2screenValue3 = MainActivity.ConvertScreenSize(0.014f, "width");
                bullet2screenValue4 = MainActivity.ConvertScreenSize(0.01f, "width");
                bullet2screenValue5 = MainActivity.ConvertScreenSize(0.01f, "width");
                bullet2screenValue6 = MainActivity.ConvertScreenSize(0.015f, "width");
            }
            
            // Each list holds one damage value per boss, ordered boss1 to boss6 as DamageBoss
            // indexes them. The arms call DamageBoss for its side effect, and its constant true
            // only gives the switch expression a value to discard. Entries not wrapped in
            // ConvertScreenSize, such as 0.005f and 5.34f for bomb_standard, are passed unscaled.
            // Example: a ray hitting boss3_name reduces the bar by ConvertScreenSize(0.004f,
            // "width").
            _ = type switch
            {
                "bomb_standard" =>
                    DamageBoss(bossBar, bossBar.nameBoss, new List<float>() { 0.005f, -0.00005f, MainActivity.ConvertScreenSize(0.0001f, "width"), MainActivity.ConvertScreenSize(0.0001f, "width"), MainActivity.ConvertScreenSize(0.0001f, "width"), 5.34f }),
                "bomb_special" =>
                    DamageBoss(bossBar, bossBar.nameBoss, new List<float>() { MainActivity.ConvertScreenSize(0.03f, "width"), MainActivity.ConvertScreenSize(0.01f, "width"), MainActivity.ConvertScreenSize(0.01f, "width"), MainActivity.ConvertScreenSize(0.01f, "width"), -0.0005f, 0.018f }),
                "ray" =>
                    DamageBoss(bossBar, bossBar.nameBoss, new List<float>() { MainActivity.ConvertScreenSize(0.01f, "width"), MainActivity.ConvertScreenSize(0.004f, "width"), MainActivity.ConvertScreenSize(0.004f, "width"), MainActivity.ConvertScreenSize(0.0035f, "width"), 0.042f, 0.042f }),
                "magic_sphere" =>
                    DamageBoss(bossBar, bossBar.nameBoss, new List<float>() { MainActivity.ConvertScreenSize(0.006f, "width"), MainActivity.ConvertScreenSize(0.0035f, "width"), MainActivity.ConvertScreenSize(0.002f, "width"), MainActivity.ConvertScreenSize(0.0015f, "width"), 0.028f, -0.0005f }),
                "bullet" =>
                    DamageBoss(bossBar, bossBar.nameBoss, new List<float>() { bullet1screenValue, bullet2screenValue, bullet2screenValue3, bullet2screenValue4, bullet2screenValue5, bullet2screenValue6 }),
            };
        }

        /// <summary>
        /// Maps the boss name to an index into the list and passes that entry to ReduceBossBar. A
        /// name other than boss1_name to boss6_name gets -0.01f instead. The list needs six entries
        /// for boss6_name to work. The method always returns true.
        /// </summary>
        bool DamageBoss(BossBar bossBar, string nameBoss, List<float> list)
        {
            float finalDamage = 0f;
            switch(nameBoss)
            {
                case "boss1_name":
                    finalDamage = list[0];
                    break;
                case "boss2_name":
                    finalDamage = list[1];
                    break;
                case "boss3_name":
                    finalDamage = list[2];
                    break;
                case "boss4_name":
                    finalDamage = list[3];
                    break;
                case "boss5_name":
                    finalDamage = list[4];
                    break;
                case "boss6_name":
                    finalDamage = list[5];
                    break;
                default:
                    finalDamage = -0.01f;
                    break;
            }
            bossBar.ReduceBossBar(finalDamage);
            return true;
        }

        /// <summary>
        /// Plays the death sound, schedules the death animation and adds score to the HUD. The
        /// explosions use the boss parameter, while the mouth, move-out and finish steps act on
        /// this instance's own picture, star, basicSprite and position.
        /// </summary>
        public void AddExplosion(Boss boss, HudEffects effects, HudTexts hudTexts, int score)
        {
            TextMenuLayer.PlayMySound(mySoundPool, bossDeath, 0.4f, 0.4f);
            // space_boss sequence: four explosions spaced by 0.75, 0.5 and 0.25 s of waiting.
            // After a further 0.75 s the eye fades in with a laugh. After 2 s the boss flies along
            // a Bezier curve over 1 s while zooming to zero. After 2 more s the star flashes in
            // its place.
            if (boss.bossType == "space_boss")
            {
                var explode = new CCCallFunc(() =>
                {
                    boss.ExplosionAnimation(boss, effects);
                });
                var animateMouth = new CCCallFunc(() =>
                {
                    Animations.SequenceAnimationSprite(picture, 1, false,
                    Animations.OpacityTo(0.1f, 255, "1.1")
                    );
                    TextMenuLayer.PlayMySound(mySoundPool, bossLaugh, 0.4f, 0.4f);
                });
                var moveOut = new CCCallFunc(() =>
                {

                    RunActionAsync(
                        new CCBezierTo(1.0f, new CCBezierConfig
                        {
                            ControlPoint1 = new CCPoint(MainActivity.GiveMePercentage(MainActivity.screenRight, 50), MainActivity.GiveMePercentage(MainActivity.screenTop, 56.34f)),
                            ControlPoint2 = new CCPoint(MainActivity.GiveMePercentage(MainActivity.screenRight, 62.5f), MainActivity.GiveMePercentage(MainActivity.screenTop, 28.17f)),
                            EndPosition = new CCPoint(MainActivity.GiveMePercentage(MainActivity.screenRight, 90.27f), MainActivity.GiveMePercentage(MainActivity.screenTop, 59.86f))
                        }));

                    Animations.SequenceAnimationSprite(this, 1, false,
                    Animations.ZoomTo(1f, 0f, 0f, "1.1")
                    );

                    picture.Opacity = 0;
                });
                var finish = new CCCallFunc(() =>
                {
                    // The boss is hidden here, given a screen-scaled size and has its body hidden.
                    // The star is reset to scale 0 and full opacity so that it grows from nothing.
                    Opacity = 0;
                    Scale = MainActivity.ConvertScreenSize(0.45f, "width");
                    star.Scale = 0;
                    basicSprite.Opacity = 0;
                    star.Opacity = 255;
                    // Both sequences run on star side by side: it zooms up to
                    // ConvertScreenSize(0.75f) and back to 0 while it rotates to -360.
                    Animations.SequenceAnimationSprite(star, 1, false,
                    Animations.ZoomTo(1f, MainActivity.ConvertScreenSize(0.75f, "width"), MainActivity.ConvertScreenSize(0.75f, "width"), "1.1"),
                    Animations.ZoomTo(1f, 0f, 0f, "1.1")
                    );
                    Animations.SequenceAnimationSprite(star, 1, false,
                    Animations.RotateTo(0.5f, -360, "1.1")
                    );

                });

                Animations.SequenceAnimationSprite(boss, 1, false,
                       explode,
                       Animations.WaitAction(0.75f),
                       explode,
                       Animations.WaitAction(0.50f),
                       explode,
                       Animations.WaitAction(0.25f),
                       explode,
                       Animations.WaitAction(0.75f),
                       animateMouth,
                       Animations.WaitAction(2.0f),
                       moveOut,
                       Animations.WaitAction(2.0f),
                       finish
                   );
            }
            else
            {
                // Other boss types get twelve explosions, with waits shrinking from 0.75 s down to
                // 0.0665 s (about 2.39 s of waiting in all), and no move-out.
                var explode = new CCCallFunc(() =>
                {
                    boss.ExplosionAnimation(boss, effects);
                });
                Animations.SequenceAnimationSprite(boss, 1, false,
                       explode,
                       Animations.WaitAction(0.75f),
                       explode,
                       Animations.WaitAction(0.50f),
                       explode,
                       Animations.WaitAction(0.25f),
                       explode,
                       Animations.WaitAction(0.25f),
                       explode,
                       Animations.WaitAction(0.125f),
                       explode,
                       Animations.WaitAction(0.125f),
                       explode,
                       Animations.WaitAction(0.125f),
                       explode,
                       Animations.WaitAction(0.0665f),
                       explode,
                       Animations.WaitAction(0.0665f),
                       explode,
                       Animations.WaitAction(0.0665f),
                       explode,
                       Animations.WaitAction(0.0665f),
                       explode
                );
            }
            // SUMA SCORE     
            hudTexts.score = hudTexts.score + score;
            // UpdateScore takes the field by ref, so it works on hudTexts.score itself after the
            // kill score has been added.
            hudTexts.UpdateScore(ref hudTexts.score);
        }

        /// <summary>
        /// Spawns one explosion at a random point near the boss. rndX and rndY are uniform in [0,
        /// 200), and the point is shifted by -100 and -150 and by half of a third of the content
        /// size. Example: a width of 300 gives spriteWidth 100, so x falls in [PositionX - 150,
        /// PositionX + 50).
        /// </summary>
        public void ExplosionAnimation(Boss boss, HudEffects effects)
        {
            float spriteWidth = boss.ContentSize.Width / 3;
            float spriteHeight = boss.ContentSize.Height / 3;

            float rndX = ((float)rnd.NextDouble() * 200) - 0;
            float rndY = ((float)rnd.NextDouble() * 200) - 0;

            effects.ExplosionAndScore(boss.PositionX - 100 + rndX - spriteWidth / 2, boss.PositionY - 150 + rndY - spriteHeight / 2, "", "normal");
        }

        /// <summary>
        /// One-shot entrance: the first call clears animaEnter and starts MoveTo towards
        /// (finalPosX, finalPosY) with speed as its first argument. Later calls do nothing while
        /// the flag stays false.
        /// </summary>
        public void EnterAnimation(Boss boss, float speed, int finalPosX, int finalPosY)
        {
            if (animaEnter)
            {
                animaEnter = false;
                Animations.SequenceAnimationSprite(boss, 1, false,
                       Animations.MoveTo(speed, finalPosX, finalPosY, "1.1")
                   );
            }
        }

        public void RecuadroAnimation()
        {

        }

        /// <summary>
        /// Per-frame hooks with empty defaults. A boss type overrides the ones it uses, as
        /// BossPanzer does with Activity2.
        /// </summary>
        public virtual void LogicBullet()
        {

        }

        public virtual void Activity(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {

        }

        public virtual void Activity2(float frameTimeInSeconds, BulletsEnemy bullets, float destinationX, float destinationY)
        {

        }
    }
}
