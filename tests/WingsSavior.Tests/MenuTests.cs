/*
 * Checks the main menu through the host's simulated phone. Play.ToMenu starts the app and waits
 * until the buttons are in; each test then taps the nodes on screen, moves the clock with Wait and
 * reads back opacities, the current scene, the static music players' Playing flags and the
 * preferences file. Only the toggle test reuses a data directory, for a second run; the others
 * start on a fresh one.
 */
using System.IO;
using System.Linq;
using CocosSharp;
using Host;
using WingsSavior.Common;
using WingsSavior.PantallaHow;
using WingsSavior.PantallaRecords;
using Xamarin.Essentials;
using Xunit;

namespace WingsSavior.Tests
{
    public class MenuTests
    {
        [Fact]
        public void TogglesFlipTheirIconAndAreSavedForTheNextRun()
        {
            var data = Play.NewDataDir();
            var phone = Play.ToMenu(data);
            var menu = (MenuScene)phone.Scene;
            // On a fresh directory the menu music already plays, so the later false shows that the
            // music toggle stopped it.
            Assert.True(Constants.suenaBackgroundMenu.Playing);

            // Each tap hits the icon that is showing, the on one, and turns that setting off.
            phone.Tap(menu.textLayer.musicOn);
            phone.Tap(menu.textLayer.soundOn);
            phone.Tap(menu.textLayer.vibrationOn);
            phone.Tap(menu.textLayer.introOn);

            // A toggle swaps which of its two icons is opaque: off goes to 255 and on to 0.
            Assert.Equal(255, menu.textLayer.musicOff.Opacity);
            Assert.Equal(0, menu.textLayer.musicOn.Opacity);
            Assert.False(Constants.suenaBackgroundMenu.Playing);
            // Every setting is already written to shared_prefs/UserInfo.xml in the data directory,
            // each as a 0 entry, while the menu is still up.
            var saved = File.ReadAllText(Path.Combine(data, "shared_prefs", "UserInfo.xml"));
            foreach (var key in new[] { "Music", "Sound", "Vib", "Intro" })
            {
                Assert.Contains($"name=\"{key}\" value=\"0\"", saved);
            }

            // A second run on the same directory reads that file back, so the off icons start
            // opaque without any tap.
            var again = (MenuScene)Play.ToMenu(data).Scene;
            Assert.Equal(255, again.textLayer.soundOff.Opacity);
            Assert.Equal(255, again.textLayer.introOff.Opacity);
            Assert.Equal(0, again.textLayer.vibrationOn.Opacity);
        }

        [Fact]
        public void OfflineTheButtonsShowTheCheckConnectionImageAndStay()
        {
            // With offline set, ToMenu does not force the network to Internet, so every menu
            // button meets the no-connection case.
            var phone = Play.ToMenu(offline: true);
            var menu = (MenuScene)phone.Scene;
            foreach (var button in new[] { menu.textLayer.startButton, menu.textLayer.howToPlay, menu.textLayer.highScores })
            {
                phone.Tap(button);
            }
            // After three seconds the menu is still the scene and its message image is fully
            // shown.
            phone.Wait(3);
            Assert.Same(menu, phone.Scene);
            Assert.Equal(255, menu.message.Opacity);

            // Connectivity.Forced is static, so setting it here brings the network back on the
            // same phone, and the same tap now leaves the menu.
            Connectivity.Forced = NetworkAccess.Internet;
            phone.Tap(menu.textLayer.howToPlay);
            phone.Wait(2);
            Assert.IsType<HowScene>(phone.Scene);
        }

        [Fact]
        public void HowToPlayWalksItsPagesAndExitsToTheMenu()
        {
            var phone = Play.ToMenu();
            phone.Tap(((MenuScene)phone.Scene).textLayer.howToPlay);
            phone.Wait(4);
            var how = (HowScene)phone.Scene;
            var pages = how.imageLayer.listInstructions;
            Assert.Equal(255, pages[0].Opacity);

            phone.Tap(how.imageLayer.buttonNext);
            Assert.Equal(new byte[] { 0, 255, 0 }, pages.Select(p => p.Opacity));
            phone.Tap(how.imageLayer.buttonNext);
            Assert.Equal(new byte[] { 0, 0, 255 }, pages.Select(p => p.Opacity));
            Assert.Equal(255, how.imageLayer.buttonBack.Opacity);

            // Back from the third page goes to the first, 255 0 0, and not to the second.
            phone.Tap(how.imageLayer.buttonBack);
            Assert.Equal(new byte[] { 255, 0, 0 }, pages.Select(p => p.Opacity));

            phone.Tap(how.textLayer.buttonExit);
            phone.Wait(1);
            Assert.IsType<MenuScene>(phone.Scene);
        }

        [Fact]
        public void StartPlaysTheIntroWhenItIsOnAndGoesStraightToSelectWhenOff()
        {
            var phone = Play.ToMenu();
            // The intro is on by default, so start shows it first; it gives way to plane select
            // within 40 seconds.
            phone.Tap(((MenuScene)phone.Scene).textLayer.startButton);
            phone.Wait(2);
            Assert.IsType<IntroScene>(phone.Scene);
            phone.Wait(40);
            Assert.IsType<SelectScene>(phone.Scene);

            phone = Play.ToMenu();
            var menu = (MenuScene)phone.Scene;
            phone.Tap(menu.textLayer.introOn);
            phone.Tap(menu.textLayer.startButton);
            phone.Wait(2);
            Assert.IsType<SelectScene>(phone.Scene);
        }

        [Fact]
        public void HighScoresShowTheTableAndExitGoesBack()
        {
            var phone = Play.ToMenu();
            phone.Tap(((MenuScene)phone.Scene).textLayer.highScores);
            phone.Wait(4);
            var records = (RecordScene)phone.Scene;
            var screen = phone.Screen();
            // The screen dump is searched for the table's quoted labels and for the names of the
            // position and medal images.
            foreach (var name in new[] { "King of the Universe", "Earth Explorer", "New score", "Old score" })
            {
                Assert.Contains($"\"{name}\"", screen);
            }
            Assert.Contains("PantallaRecords/Positions/6", screen);
            Assert.Contains("PantallaRecords/medal_universe", screen);

            // A second tap while the button shrinks is no second exit.
            phone.Tap(records.textLayer.buttonExit);
            phone.Wait(0.2f);
            phone.Tap(records.textLayer.buttonExit);
            phone.Wait(1);
            Assert.IsType<MenuScene>(phone.Scene);
        }

        [Fact]
        public void PauseStopsTheMusicOfTheScreenShownAndResumeStartsIt()
        {
            var phone = Play.ToMenu();
            // Pause and Resume act on the music of the scene on screen: after moving to how to
            // play, that scene's player stops and starts.
            phone.Pause();
            Assert.False(Constants.suenaBackgroundMenu.Playing);
            phone.Resume();
            Assert.True(Constants.suenaBackgroundMenu.Playing);

            phone.Tap(((MenuScene)phone.Scene).textLayer.howToPlay);
            phone.Wait(2);
            phone.Pause();
            Assert.False(Constants.suenaBackgroundHowToPlay.Playing);
            phone.Resume();
            Assert.True(Constants.suenaBackgroundHowToPlay.Playing);
        }
    }
}
