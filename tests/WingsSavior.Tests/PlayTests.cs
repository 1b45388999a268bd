/*
 * Plays the stage through the simulated phone: plane select from the menu, then the beach stage,
 * which Play.ToBeach pushes with chosen lives, touches, score, rank and efficiency. Drags are in
 * screen pixels measured from the top, so a drag meant to start on the ship begins at its world x
 * plus 360 and 1420 minus its world y. Private layers and the cabin are reached by reflection
 * through Play.Field. Some tests call the game's own methods to reach a state quickly, such as
 * empty ammo or a high level.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Host;
using WingsSavior.Common.Layers;
using WingsSavior.PantallaRecords;
using Xunit;

namespace WingsSavior.Tests
{
    public class PlayTests
    {
        [Fact]
        public void TheArrowCyclesThePlanesGoStartsTheBeachWithTheChosenOneAndIdlingStartsItToo()
        {
            var phone = Play.ToMenu();
            var menu = (MenuScene)phone.Scene;
            phone.Tap(menu.textLayer.introOn);
            phone.Tap(menu.textLayer.startButton);
            phone.Wait(3);
            var select = (SelectScene)phone.Scene;
            // The plane starts at blue and each arrow tap steps blue, yellow, red, blue, so the
            // fourth tap is back on yellow and Go starts the stage with it.
            foreach (var (plane, name) in new[] { ("yellow_player", "yellow_name"), ("red_player", "red_name"), ("blue_player", "blue_name"), ("yellow_player", "yellow_name") })
            {
                phone.Tap(select.textLayer.buttonArrow);
                phone.Wait(1);
                Assert.Equal(plane, select.tipoJugador);
                Assert.Contains($"PantallaSeleccion/{name}", phone.Screen());
            }
            phone.Tap(select.textLayer.buttonGo);
            phone.Wait(3);
            Assert.Equal("yellow_player", ((BeachScene)phone.Scene).commonScene.player.playerType.tipoPlayer);

            // On a landscape screen the speech bubbles start on it too.
            phone = new Phone(1420, 720, Play.NewDataDir());
            phone.Wait(5);
            phone.Scene.Director.PushScene(select = new SelectScene(phone.Scene.GameView));
            phone.Wait(0.1f);
            Assert.All(new[] { select.imageLayer.vineta2, select.imageLayer.vineta3 }, v => Assert.InRange(v.PositionY, 0, 720));

            phone = Play.ToMenu();
            phone.Tap(((MenuScene)phone.Scene).textLayer.introOn);
            phone.Tap(((MenuScene)phone.Scene).textLayer.startButton);
            // With the intro off and no tap on plane select, 27 seconds are enough for it to start
            // the stage on its own with the first plane, blue.
            phone.Wait(27);
            Assert.Equal("blue_player", ((BeachScene)phone.Scene).commonScene.player.playerType.tipoPlayer);
        }

        [Fact]
        public void TheShipFollowsADragFiresByItselfAndItsShotsCountInTheHud()
        {
            var phone = Play.ToMenu();
            var game = phone.ToBeach(plane: 1, lives: 9).commonScene;
            phone.Wait(5);
            Assert.True(game.player.continueGame);
            Assert.NotEmpty(game.bullets.balas);
            // The ship follows the finger's movement: a drag from x 360 to 200 leaves it at -160.
            phone.Drag(360, 1420 - game.player.PositionY, 200, 994);
            Assert.Equal(-160, game.player.PositionX, 1);
            // Still for a while, then moving the same way again, the ship banks again.
            phone.Wait(0.5f);
            phone.Drag(200, 994, 150, 994);
            var poses = game.player.playerMovement.listNormal[0];
            Assert.Equal((0, 255), (poses[0].Sprite.Opacity, poses[1].Sprite.Opacity));

            // Hopping between the enemies' three columns shoots them down.
            int maxLevel = 1, minAmmo = 6;
            // The middle column is visited twice in each cycle of four, so every hop is one column
            // wide; 22 hops of 0.8 s give about 18 s of play.
            var columns = new float[] { 200, 360, 520, 360 };
            for (int k = 0; k < 22; k++)
            {
                var ship = game.player;
                phone.Drag(ship.PositionX + 360, 1420 - ship.PositionY, columns[k % 4], 994);
                phone.Wait(0.8f);
                maxLevel = Math.Max(maxLevel, game.levelBar.levelNumber);
                minAmmo = Math.Min(minAmmo, game.playerInfo.numberRecargas.Count);
            }
            Assert.True(game.hudTexts.score > 0);
            Assert.True(game.playerInfo.rank < 99);
            Assert.True(maxLevel > 1);
            Assert.True(minAmmo < 6);
        }

        [Fact]
        public void SittingStillTheEnemiesShotsTakeTheTouchesThenALife()
        {
            var phone = Play.ToMenu();
            var game = phone.ToBeach(plane: 1, lives: 9, touches: 2).commonScene;
            phone.Wait(4);
            // Waits up to 30 seconds, one at a time, until a life is lost, keeping the fewest
            // touches seen on the way.
            int lives = game.playerInfo.lives, minTouches = 2;
            for (int s = 0; s < 30 && game.playerInfo.lives == lives; s++)
            {
                phone.Wait(1);
                minTouches = Math.Min(minTouches, game.playerInfo.listaTouches.Count);
            }
            Assert.Equal(lives - 1, game.playerInfo.lives);
            Assert.True(minTouches < 2);
        }

        [Fact]
        public void TheStageCoinIsPickedUpWhereItCrossesTheShip()
        {
            var phone = Play.ToMenu();
            var beach = phone.ToBeach(plane: 1);
            phone.Wait(4.5f);
            // The coin's last leg crosses the resting height at x = 254.
            phone.Drag(360, 1420 - beach.commonScene.player.PositionY, 254, 994);
            var background = beach.Field<BeachLayer>("beachLayer").background;
            // The background is set straight to minus 106 percent of screenTop instead of being
            // scrolled there.
            background.PositionY = -MainActivity.GiveMePercentage(MainActivity.screenTop, 106);
            phone.Wait(9);
            // The coin is counted both in the static MainActivity.coins and on the HUD, and its
            // node leaves its layer.
            Assert.Equal(1, MainActivity.coins);
            Assert.Equal(1, beach.commonScene.hudTexts.coins);
            Assert.Null(beach.commonScene.coin.Layer);
        }

        [Fact]
        public void WithNoAmmoATiltOpensTheCabinAndReloadRefills()
        {
            var phone = Play.ToMenu();
            var beach = phone.ToBeach(plane: 1);
            var game = beach.commonScene;
            var cabin = beach.Field<Cabin>("cabin");
            phone.Wait(6);
            // Six RemoveBulletRecarga calls empty the six reloads without any firing; half a
            // second later the reload text shows and the ship can no longer fire.
            for (int shot = 0; shot < 6; shot++)
            {
                game.playerInfo.RemoveBulletRecarga();
            }
            phone.Wait(0.5f);
            Assert.Equal(255, game.effects.reloadText.Opacity);
            Assert.False(game.player.canFire);

            // The tilt only reaches the game because the stage has started the accelerometer;
            // readings are dropped otherwise.
            phone.Tilt(0, 0.5f, 9.8f);
            phone.Wait(2);
            Assert.Equal(255, cabin.buttonReload.Opacity);
            phone.Tap(cabin.buttonReload);
            phone.Wait(3);
            Assert.Equal(6, game.playerInfo.numberBullets);
            Assert.Equal(6, game.playerInfo.numberRecargas.Count);
            Assert.True(game.player.canFire);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void WithALevelTierATiltAndSpecialFireThePlanesSpecialForOnePointOfEfficiency(int plane)
        {
            var phone = Play.ToMenu();
            var beach = phone.ToBeach(plane);
            var game = beach.commonScene;
            phone.Wait(6);
            // Each step raises the number and then lets AddLevel apply it, up to level 5.
            while (game.levelBar.levelNumber < 5)
            {
                game.levelBar.levelNumber++;
                game.levelBar.AddLevel(ref game.levelBar.levelNumber, game.player);
            }
            phone.Wait(0.5f);
            phone.Tilt(0, 0.5f, 9.8f);
            phone.Wait(2);
            phone.Tap(beach.Field<Cabin>("cabin").buttonSpecial);
            phone.Wait(1.5f);

            // One special costs one point: efficiency 100 becomes 99, and the level bar's counter
            // is spent to 0.
            Assert.Equal(99, game.hudTexts.efficiency);
            Assert.Equal(0, game.levelBar.counterBar);
            var bullets = game.bullets;
            switch (plane)
            {
                case 1: Assert.NotEmpty(bullets.bombs); break;
                // The yellow plane's special is still running after 1.5 s: spheres are out and the
                // shield is visible.
                case 2: Assert.NotEmpty(bullets.magicSpheres); Assert.True(bullets.protection1.Opacity > 0); Assert.False(game.player.playerCharacteristics.finishedSpecialYellow); break;
                case 3: Assert.NotEmpty(bullets.rays); break;
            }
        }

        [Fact]
        public void WithNoLivesLeftGameOverShowsTheAdThenTheRecordsAndABetterResultIsKept()
        {
            var data = Play.NewDataDir();
            var phone = Play.ToMenu(data);
            // One life and two touches end the game fast; score 5000 and rank 50 give a result
            // good enough to enter the table.
            var game = phone.ToBeach(plane: 3, lives: 1, touches: 2, score: 5000, rank: 50).commonScene;
            string screen = "";
            var printed = Play.Output(() =>
            {
                for (int s = 0; s < 60 && !game.isGameOver; s++)
                {
                    phone.Wait(1);
                }
                // One second after game over the gameover image is on screen; three more bring the
                // ad and then the records.
                phone.Wait(1);
                screen = phone.Screen();
                phone.Wait(3);
            });
            Assert.Contains("Hud/gameover", screen);
            Assert.Contains("ad: interstitial shown", printed);
            var records = (RecordScene)phone.Scene;

            var prefs = Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
            Assert.Equal(game.hudTexts.score, prefs.GetInt("Score", 0));
            Assert.Equal(game.playerInfo.rank, prefs.GetInt("Rank", 0));
            Assert.Equal(game.hudTexts.efficiency, prefs.GetInt("Efficiency", 0));
            // The saved calculation is score times efficiency divided by rank in whole numbers:
            // for instance 5000 × 100 / 50 = 10000.
            Assert.Equal(game.hudTexts.score * game.hudTexts.efficiency / game.playerInfo.rank, prefs.GetInt("myCalculation", 0));
            Assert.Contains("name=\"myCalculation\"", File.ReadAllText(Path.Combine(data, "shared_prefs", "UserInfo.xml")));

            phone.Tap(records.textLayer.buttonExit);
            phone.Wait(1);
            phone.Tap(((MenuScene)phone.Scene).textLayer.highScores);
            phone.Wait(3);
            var table = phone.Screen().Split('\n');
            // The new result appears under the name ME, and the Moon Captain row drops out of the
            // table.
            Assert.Contains(table, line => line.Contains("\"ME\""));
            Assert.DoesNotContain(table, line => line.Contains("\"Moon Captain\""));
        }
    }
}
