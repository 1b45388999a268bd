// The phone's part: the screen size, the network, the data folder, the launcher activity, frames at 60 a second,
// touches and tilts, and what the screen shows.
using System;
using System.Linq;
using System.Text;
using Android.App;
using CocosSharp;
using Xamarin.Essentials;

namespace Host
{
    public class Phone
    {
        /// <summary>
        /// Frame always passes this fixed step to the view, so Wait(1) runs 60 frames of 1/60 s
        /// each.
        /// </summary>
        public const float FrameTime = 1 / 60f;

        readonly Activity activity;
        readonly CCGameView view;

        /// <summary>
        /// Screen size, data folder and network are all set before Activity.Launch, because Launch
        /// already runs the activity's OnCreate and OnResume. The default size matches the default
        /// that Resources.Display starts with.
        /// </summary>
        public Phone(int width = 720, int height = 1420, string dataDir = null, bool offline = false)
        {
            Android.Content.Res.Resources.Display = new Android.Util.DisplayMetrics(width, height);
            // A null dataDir leaves the static Context.DataDir as it is, so a second Phone made
            // without one reuses the previous folder and any preferences saved there.
            if (dataDir != null)
            {
                Android.Content.Context.DataDir = dataDir;
            }
            // offline forces NetworkAccess.None; otherwise Forced is set back to null.
            Connectivity.Forced = offline ? NetworkAccess.None : null;
            // The launcher is the one class in the game's assembly whose ActivityAttribute has
            // MainLauncher set; Launch throws unless there is exactly one.
            activity = Activity.Launch(typeof(WingsSavior.MainActivity).Assembly);
            // FindViewById gives null if the inflated layout had no view with this id.
            view = activity.FindViewById<CCGameView>(WingsSavior.Resource.Id.GameView);
        }

        /// <summary>
        /// RunningScene may be null, which is why Screen reads it with ?.
        /// </summary>
        public CCScene Scene => view.Director.RunningScene;

        public void Wait(float seconds)
        {
            // Seconds are rounded to whole frames: 0.5 s gives 30 frames, and 0.01 s gives
            // round(0.6) = 1 frame. Anything under half a frame, such as 0.008 s (0.48), runs no
            // frame at all.
            for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; frame--)
            {
                Frame();
            }
        }

        void Frame()
        {
            // Posted work runs before the view's frame, so its effects show in that same frame.
            // RunPending only runs what was queued before this call, so anything that work posts
            // waits for the next frame.
            MainThread.RunPending();
            view.Frame(FrameTime);
        }

        public void Tap(float x, float y)
        {
            // Began and ended come at the same point, with no frame run between them.
            view.TouchBegan(new CCPoint(x, y));
            view.TouchEnded(new CCPoint(x, y));
        }

        // Down, ten moves a frame apart, up.
        public void Drag(float x1, float y1, float x2, float y2)
        {
            view.TouchBegan(new CCPoint(x1, y1));
            for (int step = 1; step <= 10; step++)
            {
                // Each step goes a further tenth of the way. Dragging from (0, 0) to (100, 50),
                // step 3 touches (30, 15) and step 10 lands on the end point, so TouchEnded
                // repeats that point with no frame after it.
                view.TouchMoved(new CCPoint(x1 + (x2 - x1) * step / 10, y1 + (y2 - y1) * step / 10));
                Frame();
            }
            view.TouchEnded(new CCPoint(x2, y2));
        }

        public void Tilt(float x, float y, float z) => Accelerometer.Reading(x, y, z);

        public void Pause() => activity.Pause();

        public void Resume() => activity.Resume();

        public void Quit() => activity.Destroy();

        // The running scene's class, then each node that shows: its image or text and its box on screen.
        public string Screen()
        {
            var display = Android.Content.Res.Resources.Display;
            // With no running scene, StringBuilder starts empty, so the first line is blank.
            var text = new StringBuilder(Scene?.GetType().Name).AppendLine();
            // Nodes are listed in the reverse of the order NodesTopFirst returns.
            foreach (var node in view.NodesTopFirst().AsEnumerable().Reverse())
            {
                // Labels show their text in quotes and other nodes their ContentName; a node whose
                // name is null is skipped.
                string name = node is CCLabel label ? "\"" + label.Text + "\"" : node.ContentName;
                var box = node.BoundingBoxTransformedToWorld;
                // a is taken from the box's top-left world corner and b from its bottom-right, and
                // the test below treats a as the smaller screen corner.
                var a = view.WorldToScreen(new CCPoint(box.X, box.Y + box.Height));
                var b = view.WorldToScreen(new CCPoint(box.X + box.Width, box.Y));
                // A partly visible box counts as on screen. On a 720-wide screen, a box from x =
                // -50 to 30 passes, since 30 > max(-50, 0) and -50 < 720. A box of zero width or
                // height never passes.
                bool onScreen = b.X > Math.Max(a.X, 0) && a.X < display.WidthPixels && b.Y > Math.Max(a.Y, 0) && a.Y < display.HeightPixels;
                if (name != null && node.Opacity > 0 && node.Visible && onScreen)
                {
                    // An example line is "Play" (100, 200, 300x80): left, top, width and height,
                    // each rounded to whole pixels.
                    text.AppendLine($"  {name} ({a.X:0}, {a.Y:0}, {b.X - a.X:0}x{b.Y - a.Y:0})");
                }
            }
            return text.ToString();
        }
    }
}
