using System;
using System.IO;
using System.Linq;
using CocosSharp;
using Host;
using WingsSavior.Common;
using WingsSavior.Common.Layers;
using WingsSavior.Common.Layers.Boss;
using WingsSavior.PantallaRecords;
using Xunit;

namespace WingsSavior.Tests
{
    // The stages after the Beach one, their bosses, the stage clear, the map, the check screen and the ending.
    // Each test starts the app, pushes a stage scene with the arguments the stage before would give it and plays it.
    public class StageTests
    {
        /// <summary>
        /// The values each stage pushed below is given, as the stage before would pass them on.
        /// </summary>
        const int Score = 1000, Rank = 35, Efficiency = 90, Touches = 4;

        static Phone Start() => Play.ToMenu();

        static T Push<T>(Phone phone, T scene) where T : CCScene
        {
            phone.Scene.Director.PushScene(scene);
            phone.Wait(0.1f);
            return scene;
        }

        // The stage layer's public field (every stage layer has its 'background' and its 'boss').
        static T Field<T>(CCScene scene, string name) =>
            scene.Children.Select(c => c.GetType().GetField(name)?.GetValue(c)).OfType<T>().First();

        static CommonScene CommonOf(CCScene scene) =>
            (CommonScene)scene.GetType().GetField("commonScene").GetValue(scene);

        // An image name as the code builds it, with the language's suffix.
        static string L(string name) => name + MainActivity.language + ".webp";

        static bool Shows(Phone phone, string name) => phone.Screen().Contains(name);

        // A finger's tap a little off the node's middle (a shrunk node's box is only that middle point).
        static void TapOn(Phone phone, CCNode node)
        {
            var box = node.BoundingBoxTransformedToWorld;
            // Screen y is 1420 - world y. The 8 px offset keeps the tap off the exact middle.
            phone.Tap(box.X + box.Width / 2 + 8, 1420 - (box.Y + box.Height / 2) + 8);
        }

        // Plays on, 'seconds' at most, until 'done'; meanwhile keeps the plane under the boss, as a player would.
        static void PlayUntil(Phone phone, CCScene scene, Func<bool> done, float seconds, Action each = null)
        {
            var cs = CommonOf(scene);
            var bosses = Field<CollisionsBosses>(scene, "boss");
            // Steps of 0.25 s, so 'seconds' bounds the time played, not the number of steps.
            for (float t = 0; t < seconds && !done(); t += 0.25f)
            {
                phone.Wait(0.25f);
                each?.Invoke();
                var boss = bosses.boss;
                var p = cs.player;
                // Drags only while the plane is alive, on screen and more than 4 px off the boss.
                // The plane's x is relative to the centre (360), the boss's is not.
                if (boss != null && p.continueGame && p.PositionY > 0 && Math.Abs(360 + p.PositionX - boss.PositionX) > 4)
                {
                    float y = 1420 - p.PositionY + 57;
                    // The clamp keeps the finger between 40 and 680, inside the 720-wide screen.
                    phone.Drag(360 + p.PositionX, y, Math.Clamp(boss.PositionX, 40, 680), y);
                }
            }
        }

        // Once the boss is in play its bar is brought near its end; the plane's hits do the rest.
        static void KillBoss(Phone phone, CCScene scene)
        {
            var cs = CommonOf(scene);
            var bosses = Field<CollisionsBosses>(scene, "boss");
            PlayUntil(phone, scene, () => cs.bossInfo.bossBar.bossDied, 60, () =>
            {
                // Once the boss is below 78 % of screenTop, its bar is capped at 5 % on every
                // step.
                if (bosses.boss != null && bosses.boss.PositionY < MainActivity.screenTop * 0.78f)
                {
                    cs.bossInfo.bossBar.bossBar.ScaleX = Math.Min(cs.bossInfo.bossBar.bossBar.ScaleX, 0.05f);
                }
            });
            Assert.True(cs.bossInfo.bossBar.bossDied);
        }

        // Job 1: at the end of the Beach scroll the warning, the boss with its bar and timer; hits shrink the bar; the kill
        // gives 1200 and rank steps; the statistics; OK on the ad offer plays the rewarded video (one more coin); the map;
        // Next pushes the Forest stage with everything carried over.
        [Fact]
        public void BeachBossKillLeadsThroughStatisticsAdAndMapToTheForest()
        {
            var phone = Start();
            var beach = phone.ToBeach(plane: 1, lives: 9, touches: Touches, score: Score, rank: Rank, efficiency: Efficiency);
            var cs = CommonOf(beach);
            var bosses = Field<CollisionsBosses>(beach, "boss");
            phone.Wait(6);
            // Jumps the scroll near its end, so the boss comes without playing the whole stage.
            Field<CCSprite>(beach, "background").PositionY = -MainActivity.screenTop * 2.2f;
            bool warned = false;
            // The condition stores its result, so the assert below sees whether the warning ever
            // showed.
            PlayUntil(phone, beach, () => warned = Shows(phone, L("Hud/EndLevel/danger")), 10);
            Assert.True(warned);
            PlayUntil(phone, beach, () => bosses.boss?.PositionY < MainActivity.screenTop * 0.78f, 20);
            Assert.Contains("Hud/InfoEnemy/boss_bar", phone.Screen());
            Assert.Contains("Hud/InfoEnemy/timer_decorator1", phone.Screen());
            float full = cs.bossInfo.bossBar.bossBar.ScaleX;
            PlayUntil(phone, beach, () => cs.bossInfo.bossBar.bossBar.ScaleX < full, 20);
            Assert.True(cs.bossInfo.bossBar.bossBar.ScaleX < full);

            int score = cs.hudTexts.score;
            KillBoss(phone, beach);
            // The kill gives 1200 points and improves the rank by 7: 35 becomes 28.
            Assert.Equal(score + 1200, cs.hudTexts.score);
            Assert.Equal(Rank - 7, cs.playerInfo.rank);
            phone.Wait(5);
            Assert.Contains(L("Hud/EndLevel/rank"), phone.Screen());
            Assert.Contains(L("Hud/EndLevel/score"), phone.Screen());
            Assert.Contains(L("Hud/EndLevel/efficiency"), phone.Screen());
            phone.Wait(5);
            Assert.Contains(L("AdReward/okButton"), phone.Screen());

            int coins = MainActivity.coins;
            var shown = Play.Output(() => { TapOn(phone, cs.rewardLayer.buttonOk); phone.Wait(0.1f); });
            Assert.Contains("ad: rewarded video shown", shown);
            Assert.Contains("toast: YOU GOT 1 COIN", shown);
            Assert.Equal(coins + 1, MainActivity.coins);
            phone.Wait(11);
            Assert.Contains("Hud/Map/forest.webp", phone.Screen());
            Assert.Contains(L("Hud/Map/next_stage"), phone.Screen());

            TapOn(phone, cs.map.nextButton);
            phone.Wait(3);
            var forest = Assert.IsType<ForestScene>(phone.Scene);
            var next = forest.commonScene;
            // Score, rank 28, efficiency, lives, plane 1, one rank star and the coins all carry
            // over to the Forest.
            Assert.Equal((cs.hudTexts.score, Rank - 7, cs.hudTexts.efficiency, cs.playerInfo.lives, 1, 1, MainActivity.coins),
                (next.hudTexts.score, next.playerInfo.rank, next.hudTexts.efficiency, next.playerInfo.lives, forest.numeroPlayer,
                 next.player.playerCommon.rankStars.Count, next.hudTexts.coins));
        }

        // Job 1: the boss timer running out ends in game over, then the records.
        [Fact]
        public void BossTimerRunningOutEndsInGameOver()
        {
            var phone = Start();
            var beach = phone.ToBeach(plane: 1, lives: 99, touches: Touches, score: Score, rank: Rank, efficiency: Efficiency);
            var cs = CommonOf(beach);
            var bosses = Field<CollisionsBosses>(beach, "boss");
            phone.Wait(6);
            Field<CCSprite>(beach, "background").PositionY = -MainActivity.screenTop * 2.2f;
            // The boss roams the right half: the plane keeps to the left edge, out of its way.
            bool burst = false, burstEnded = false;
            // Ends once the stage scene is left, or after 60 s.
            for (int s = 0; s < 60 && phone.Scene == beach; s++)
            {
                // Its super turret fires a burst, then stops till the next.
                bool firing = (bosses.boss as BossBeach)?.canFireSuperTorreta == true;
                // Set only when a burst has begun and then stopped.
                burstEnded |= burst && !firing;
                burst |= firing;
                var p = cs.player;
                // Steps the plane 90 px left each second until it reaches x -200.
                if (p.continueGame && p.PositionX > -200)
                {
                    float y = 1420 - p.PositionY + 57;
                    phone.Drag(360 + p.PositionX, y, 360 + p.PositionX - 90, y);
                }
                phone.Wait(1);
            }
            Assert.False(cs.bossInfo.bossBar.bossDied);
            Assert.True(burstEnded);
            // A counter of 0 means the boss timer ran out.
            Assert.Equal(0, cs.bossInfo.bossBar.counter);
            Assert.True(cs.playerInfo.lives > 0);
            Assert.IsType<RecordScene>(phone.Scene);
        }

        static CCScene Stage(Phone phone, string name, int lives, int coins = 0)
        {
            // Plane 1 is the blue one. lives and plane go by ref, so they must be locals.
            int plane = 1;
            // Set before the scene is built, since the check screen reads the coins.
            MainActivity.coins = coins;
            var view = phone.Scene.GameView;
            return Push<CCScene>(phone, name switch
            {
                "Forest" => new ForestScene(view, Score, Rank, Efficiency, ref lives, ref plane, Touches, 0),
                "Mountain" => new MountainScene(view, Score, Rank, Efficiency, ref lives, ref plane, Touches, 0),
                "City" => new CityScene(view, Score, Rank, Efficiency, ref lives, ref plane, Touches, 0),
                "Space" => new SpaceScene(view, Score, Rank, Efficiency, ref lives, ref plane, Touches, 0),
                _ => new PlanetScene(view, Score, Rank, Efficiency, ref lives, ref plane, Touches, 0),
            });
        }

        // Plays the stage from its start to its boss's death; returns the kinds of node that came on screen meanwhile.
        static string[] PlayStage(Phone phone, CCScene scene)
        {
            var seen = new System.Collections.Generic.HashSet<string>();
            // The whole 720 × 1420 screen, in world coordinates.
            var screen = new CCRect(0, 0, 720, 1420);
            // Samples the kinds on screen every step until the boss appears, for at most 150 s.
            PlayUntil(phone, scene, () => Field<CollisionsBosses>(scene, "boss").boss != null, 150, () =>
                seen.UnionWith(scene.Subtree().Where(n => screen.IntersectsRect(n.BoundingBoxTransformedToWorld)).Select(n => n.GetType().Name)));
            // The boss's type is added too, even if it came on screen after the last sample.
            seen.Add(Field<CollisionsBosses>(scene, "boss").boss.GetType().Name);
            KillBoss(phone, scene);
            return seen.ToArray();
        }

        // Job 2: each stage runs with its own layer and enemies, its boss comes and its kill moves on: here the ad offer's
        // close button skips the ad, the map shows and Next pushes the next stage.
        [Theory]
        [InlineData("Forest", "ForestLayer PlaneForest Apache BossPanzer", "Hud/Map/mountains.webp", typeof(MountainScene))]
        [InlineData("Mountain", "MountainLayer Plane TorretaMountain TorretaTrain Rambo BossPerforator", "Hud/Map/city.webp", typeof(CityScene))]
        [InlineData("City", "CityLayer PoliceMan Police Helicopter FanHelicopter BossCity", "Hud/Map/space.webp", typeof(SpaceScene))]
        public void StageRunsToItsBossAndItsKillLeadsToTheNextStage(string stage, string kinds, string map, Type next)
        {
            var phone = Start();
            var scene = Stage(phone, stage, 99);
            var cs = CommonOf(scene);
            // Empty means every expected kind was seen on screen.
            Assert.Empty(kinds.Split(' ').Except(PlayStage(phone, scene)));
            // Before the offer and the map show, their buttons (shrunk to nothing, or not yet live) do nothing.
            var early = Play.Output(() => { TapOn(phone, cs.rewardLayer.buttonOk); TapOn(phone, cs.map.nextButton); phone.Wait(5); });
            Assert.DoesNotContain("rewarded video", early);
            Assert.Same(scene, phone.Scene);
            phone.Wait(5);
            var shown = Play.Output(() => { TapOn(phone, cs.rewardLayer.buttonClose); phone.Wait(6); });
            Assert.DoesNotContain("rewarded video", shown);
            Assert.Contains(map, phone.Screen());
            TapOn(phone, cs.map.nextButton);
            phone.Wait(3);
            Assert.IsType(next, phone.Scene);
        }

        // Job 2: the City boss's beam phase ends each time it comes (its timer and bar held meanwhile).
        [Fact]
        public void CityBossBeamPhaseEndsEachTime()
        {
            var phone = Start();
            var scene = Stage(phone, "City", 99);
            var cs = CommonOf(scene);
            var bosses = Field<CollisionsBosses>(scene, "boss");
            PlayUntil(phone, scene, () => bosses.boss != null, 150);
            var boss = (BossCity)bosses.boss;
            float full = cs.bossInfo.bossBar.bossBar.ScaleX;
            int phases = 0;
            bool beam = false;
            for (int step = 0; step < 200; step++)
            {
                // The timer and the bar are reset on every step, so the boss neither times out nor
                // dies while its phases are counted.
                cs.bossInfo.bossBar.counter = 12;
                cs.bossInfo.bossBar.bossBar.ScaleX = full;
                phone.Wait(0.25f);
                // Counts each time the beam switches from on to off.
                phases += beam && !boss.canRayo ? 1 : 0;
                beam = boss.canRayo;
            }
            Assert.True(phases >= 2);
        }

        // Job 3: after the Space boss the check screen: rank 32 or better and 4 coins let Next push the Planet stage;
        // with fewer coins Back shows the interstitial and the records.
        [Theory]
        [InlineData(4, "Hud/Map/passed", typeof(PlanetScene))]
        [InlineData(3, "Hud/Map/failed", typeof(RecordScene))]
        public void SpaceBossThenCheckScreenOpensThePlanetOrEnds(int coins, string verdict, Type next)
        {
            var phone = Start();
            // Three lives and the coins under test, so the check screen decides on coins alone.
            var scene = Stage(phone, "Space", 3, coins);
            var cs = CommonOf(scene);
            Assert.Contains("BossSpace", PlayStage(phone, scene));
            // The check screen needs a rank of 32 or better.
            Assert.True(cs.playerInfo.rank <= 32);
            phone.Wait(18);
            Assert.Contains(L("Hud/Map/check_coins_screen"), phone.Screen());
            Assert.Contains(L(verdict), phone.Screen());
            // Next when the coins pass, Back otherwise.
            var shown = Play.Output(() => { TapOn(phone, coins >= 4 ? cs.map.nextButton : cs.map.backButton); phone.Wait(4); });
            Assert.IsType(next, phone.Scene);
            // The interstitial shows only on the failed path.
            Assert.Equal(coins < 4, shown.Contains("ad: interstitial shown"));
        }

        // Job 4: the Planet stage: the flight, the surface, the boss; its kill plays the ending, then the records.
        [Fact]
        public void PlanetRunsToItsBossAndItsKillPlaysTheEndingThenTheRecords()
        {
            var phone = Start();
            var scene = Stage(phone, "Planet", 99);
            // The stage starts with the rank stars it is given (none here).
            Assert.Empty(CommonOf(scene).player.playerCommon.rankStars);
            Assert.Empty("PlanetLayer SpacePlane Asteroid Eye Conos FlyingSaucer BossPlanet".Split(' ').Except(PlayStage(phone, scene)));
            phone.Wait(12);
            Assert.Contains(L("Ending/congrat_text"), phone.Screen());
            Assert.IsType<PlanetScene>(phone.Scene);
            phone.Wait(6);
            Assert.IsType<RecordScene>(phone.Scene);

            // Paused and resumed over the planet, its music plays on.
            scene = Stage(phone, "Planet", 99);
            // Plays on until the planet music is the one set, for at most 150 s.
            PlayUntil(phone, scene, () => MainActivity.myMusicString == "planet", 150);
            phone.Wait(4);
            phone.Pause();
            phone.Resume();
            Assert.True(Constants.suenaBackgroundPlanet.Playing);
        }
    }
}
