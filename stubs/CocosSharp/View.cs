// Stand-in for the CocosSharp 2D engine (not rebuilt: it draws nothing).
// The game view and its director (scene stack, frames), touch dispatch, and the content folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CocosSharp
{
    public class CCGameView : Android.Views.View
    {
        internal readonly CCDirector Director;

        internal CCGameView()
        {
            Director = new CCDirector();
        }

        public CCSizeI DesignResolution { get; set; }

        public event EventHandler ViewCreated;

        internal CCSize DesignSize => new CCSize(DesignResolution.Width, DesignResolution.Height);

        public void RunWithScene(CCScene scene)
        {
            Director.Scenes.Clear();
            Director.Scenes.Add(scene);
        }

        // The view's surface is ready: the game may start.
        internal override void OnAttached()
        {
            ViewCreated?.Invoke(this, EventArgs.Empty);
        }

        // One frame: every scheduled callback and running action of the running scene's nodes.
        internal void Frame(float dt)
        {
            Director.StartPushed();
            var running = Director.RunningScene;
            if (running == null)
            {
                return;
            }
            foreach (var node in running.Subtree())
            {
                if (node.Scene == running)
                {
                    node.Step(dt, running);
                }
            }
        }

        internal CCPoint ScreenToWorld(CCPoint screen)
        {
            var display = Android.Content.Res.Resources.Display;
            return new CCPoint(screen.X * DesignResolution.Width / display.WidthPixels,
                (display.HeightPixels - screen.Y) * DesignResolution.Height / display.HeightPixels);
        }

        internal CCPoint WorldToScreen(CCPoint world)
        {
            var display = Android.Content.Res.Resources.Display;
            return new CCPoint(world.X * display.WidthPixels / DesignResolution.Width,
                display.HeightPixels - world.Y * display.HeightPixels / DesignResolution.Height);
        }

        // Nodes of the running scene, the one drawn on top first.
        internal List<CCNode> NodesTopFirst()
        {
            var nodes = new List<CCNode>();
            Director.RunningScene?.DrawOrder(nodes);
            nodes.Reverse();
            return nodes;
        }

        internal void TouchBegan(CCPoint screen)
        {
            var touch = new CCTouch(screen, ScreenToWorld(screen));
            foreach (var node in NodesTopFirst())
            {
                foreach (var listener in node.Listeners.OfType<CCEventListenerTouchOneByOne>().ToArray())
                {
                    if (node.Scene == Director.RunningScene && listener.OnTouchBegan != null
                        && listener.OnTouchBegan(touch, new CCEvent(node)) && listener.IsSwallowTouches)
                    {
                        return;
                    }
                }
            }
        }

        internal void TouchMoved(CCPoint screen) => AllAtOnce(screen, l => l.OnTouchesMoved);

        internal void TouchEnded(CCPoint screen) => AllAtOnce(screen, l => l.OnTouchesEnded);

        void AllAtOnce(CCPoint screen, Func<CCEventListenerTouchAllAtOnce, Action<List<CCTouch>, CCEvent>> handler)
        {
            // Each move or end event delivers a list of exactly one touch, whereas CocosSharp
            // gathers every touch that changed in that event into the list.
            var touches = new List<CCTouch> { new CCTouch(screen, ScreenToWorld(screen)) };
            foreach (var node in NodesTopFirst())
            {
                foreach (var listener in node.Listeners.OfType<CCEventListenerTouchAllAtOnce>().ToArray())
                {
                    if (node.Scene == Director.RunningScene)
                    {
                        handler(listener)?.Invoke(touches, new CCEvent(node));
                    }
                }
            }
        }
    }

    public class CCDirector
    {
        internal readonly List<CCScene> Scenes = new List<CCScene>();
        CCScene pushed;

        internal CCScene RunningScene => Scenes.LastOrDefault();

        // The pushed scene runs from the next frame; the one below stays on the stack, paused.
        public void PushScene(CCScene scene)
        {
            pushed = scene;
        }

        internal void StartPushed()
        {
            if (pushed != null)
            {
                Scenes.Add(pushed);
                pushed = null;
            }
        }
    }

    public class CCTouch
    {
        public CCPoint LocationOnScreen { get; }
        public CCPoint Location { get; }

        internal CCTouch(CCPoint onScreen, CCPoint location)
        {
            LocationOnScreen = onScreen;
            Location = location;
        }
    }

    public class CCEvent
    {
        public CCNode CurrentTarget { get; }

        internal CCEvent(CCNode target)
        {
            CurrentTarget = target;
        }
    }

    public abstract class CCEventListener
    {
    }

    public class CCEventListenerTouchOneByOne : CCEventListener
    {
        public bool IsSwallowTouches { get; set; }
        public Func<CCTouch, CCEvent, bool> OnTouchBegan { get; set; }
    }

    public class CCEventListenerTouchAllAtOnce : CCEventListener
    {
        public Action<List<CCTouch>, CCEvent> OnTouchesMoved { get; set; }
        public Action<List<CCTouch>, CCEvent> OnTouchesEnded { get; set; }
    }

    // The content folder (the app's Assets/Content, beside the program): image sizes and sprite-sheet frames.
    internal static class Content
    {
        internal static string Root = Path.Combine(AppContext.BaseDirectory, "Assets", "Content");
        static readonly HashSet<string> missing = new HashSet<string>();
        static readonly Dictionary<string, CCSize> sizes = new Dictionary<string, CCSize>();
        static readonly Dictionary<string, List<CCSpriteFrame>> sheets = new Dictionary<string, List<CCSpriteFrame>>();

        // Each file is read once: later sprites and sheets of the same name reuse what it gave.
        internal static CCSize ImageSize(string name) =>
            sizes.TryGetValue(name, out var size) ? size : sizes[name] = ReadImageSize(name);

        internal static List<CCSpriteFrame> SheetFrames(string name) =>
            new List<CCSpriteFrame>(sheets.TryGetValue(name, out var frames) ? frames : sheets[name] = ReadSheetFrames(name));

        // An image named without its extension, or by its sheet's plist, is looked for as .webp and .png.
        static string Find(string name, bool image)
        {
            var extension = Path.GetExtension(name);
            var candidates = !image || extension == ".webp" || extension == ".png" ? new[] { name }
                : new[] { Path.ChangeExtension(name, ".webp"), Path.ChangeExtension(name, ".png") };
            foreach (var candidate in candidates)
            {
                var path = Path.Combine(Root, candidate);
                if (File.Exists(path))
                {
                    return path;
                }
            }
            if (missing.Add(name))
            {
                Console.WriteLine("missing content: " + name);
            }
            return null;
        }

        // An empty name is no file (a sprite made with no texture): size zero, nothing printed.
        static CCSize ReadImageSize(string name)
        {
            var path = name.Length == 0 ? null : Find(name, true);
            if (path == null)
            {
                return new CCSize(0, 0);
            }
            var b = File.ReadAllBytes(path);
            if (b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                return new CCSize(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
            }
            string chunk = b.Length > 30 ? System.Text.Encoding.ASCII.GetString(b, 12, 4) : "";
            switch (chunk)
            {
                case "VP8L":
                    int bits = b[21] | b[22] << 8 | b[23] << 16 | b[24] << 24;
                    return new CCSize((bits & 0x3FFF) + 1, ((bits >> 14) & 0x3FFF) + 1);
                case "VP8X":
                    return new CCSize((b[24] | b[25] << 8 | b[26] << 16) + 1, (b[27] | b[28] << 8 | b[29] << 16) + 1);
                case "VP8 ":
                    return new CCSize((b[26] | b[27] << 8) & 0x3FFF, (b[28] | b[29] << 8) & 0x3FFF);
            }
            throw new InvalidDataException("not an image: " + name);
        }

        // The frames of a sprite-sheet plist, in their order: each frame's key and its size.
        static List<CCSpriteFrame> ReadSheetFrames(string name)
        {
            var frames = new List<CCSpriteFrame>();
            var path = Find(name, false);
            if (path == null)
            {
                return frames;
            }
            var root = XDocument.Load(path).Root.Element("dict");
            var framesDict = Value(root, "frames");
            foreach (var key in framesDict.Elements("key"))
            {
                var rect = Value((XElement)key.NextNode, "frame") ?? Value((XElement)key.NextNode, "textureRect");
                var numbers = rect.Value.Split(new[] { '{', '}', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                frames.Add(new CCSpriteFrame(name + "#" + key.Value, new CCSize(numbers[2], numbers[3])));
            }
            return frames;
        }

        static XElement Value(XElement dict, string key)
        {
            return dict.Elements("key").FirstOrDefault(k => k.Value == key)?.NextNode as XElement;
        }
    }
}
