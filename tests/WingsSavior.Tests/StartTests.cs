using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WingsSavior.Tests
{
    public class StartTests
    {
        // The app launched as Android launches it: splash, then the menu after its 4 s.
        [Fact]
        public void LaunchShowsTheSplashThenTheMenu()
        {
            // A fresh random data directory, so data saved by earlier runs can't change launch.
            var phone = new Phone(dataDir: Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            phone.Wait(1);
            Assert.IsType<EmpresaScene>(phone.Scene);
            // Five seconds in total, past the splash's four.
            phone.Wait(4);
            Assert.IsType<MenuScene>(phone.Scene);
        }
    }
}
