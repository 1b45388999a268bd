using System.IO;
using CocosSharp;
using Host;
using Xamarin.Essentials;

namespace WingsSavior.Tests
{
    // Starts the app as the host does and taps where the screen shows a node.
    static class Play
    {
        public static string NewDataDir() => Path.Combine(Path.GetTempPath(), "wings-test-" + Path.GetRandomFileName());

        // The menu is up after 9 s: its buttons have faded in.
        public static Phone ToMenu(string dataDir = null, bool offline = false)
        {
            var phone = new Phone(dataDir: dataDir ?? NewDataDir(), offline: offline);
            if (!offline)
            {
                Connectivity.Forced = NetworkAccess.Internet;
            }
            phone.Wait(9);
            return phone;
        }

        public static void Tap(this Phone phone, CCNode node)
        {
            var box = node.BoundingBoxTransformedToWorld;
            var point = phone.Scene.GameView.WorldToScreen(new CCPoint(box.X + box.Width / 2, box.Y + box.Height / 2));
            phone.Tap(point.X, point.Y);
        }
    }
}
