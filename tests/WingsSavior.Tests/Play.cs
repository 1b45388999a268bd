using System;
using System.IO;
using CocosSharp;
using Host;
using Xamarin.Essentials;

namespace WingsSavior.Tests
{
    // Starts the app as the host does and taps where the screen shows a node.
    static class Play
    {
        /// <summary>
        /// A new path on each call (nothing is created here), so tests never share saved settings.
        /// </summary>
        public static string NewDataDir() => Path.Combine(Path.GetTempPath(), "wings-test-" + Path.GetRandomFileName());

        // The menu is up after 9 s: its buttons have faded in.
        public static Phone ToMenu(string dataDir = null, bool offline = false)
        {
            var phone = new Phone(dataDir: dataDir ?? NewDataDir(), offline: offline);
            if (!offline)
            {
                // Only online is forced here. Offline, the Phone's own offline argument decides.
                Connectivity.Forced = NetworkAccess.Internet;
            }
            phone.Wait(9);
            return phone;
        }

        // The stage as plane select starts it (plane 1 blue, 2 yellow, 3 red), pushed from the menu.
        public static BeachScene ToBeach(this Phone phone, int plane, int lives = 2, int touches = 4, int score = 0, int rank = 99, int efficiency = 100)
        {
            // lives and plane go by ref, so the scene may change these locals but never the
            // caller's values.
            phone.Scene.Director.PushScene(new BeachScene(phone.Scene.GameView, score, rank, efficiency, ref lives, ref plane, ref touches, 0));
            phone.Wait(0.1f);
            return (BeachScene)phone.Scene;
        }

        // A private field of a game object (the stage's own layer, its cabin).
        public static T Field<T>(this object owner, string name) =>
            (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);

        // What the stand-ins print (toasts, shown ads) while 'play' runs.
        public static string Output(Action play)
        {
            // The old output is restored even when 'play' throws, so later tests print as usual.
            var old = Console.Out;
            var text = new StringWriter();
            Console.SetOut(text);
            try
            {
                play();
            }
            finally
            {
                Console.SetOut(old);
            }
            return text.ToString();
        }

        public static void Tap(this Phone phone, CCNode node)
        {
            var box = node.BoundingBoxTransformedToWorld;
            // The node's world-space centre is turned into screen coordinates before the tap.
            var point = phone.Scene.GameView.WorldToScreen(new CCPoint(box.X + box.Width / 2, box.Y + box.Height / 2));
            phone.Tap(point.X, point.Y);
        }
    }
}
