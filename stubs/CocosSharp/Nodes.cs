// Stand-in for the CocosSharp 2D engine (not rebuilt: it draws nothing).
// The node tree: position, anchor, scale, rotation, opacity (not cascaded), z-order, bounding boxes through the
// parents' transforms (rotation left out), AddedToScene, scheduled callbacks and running actions.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CocosSharp
{
    public class CCNode
    {
        static long arrivals;

        internal CCNode Parent;
        internal readonly List<CCNode> Children = new List<CCNode>();
        internal readonly List<CCEventListener> Listeners = new List<CCEventListener>();
        internal readonly List<Action<float>> Schedules = new List<Action<float>>();
        internal readonly List<CCActionState> Actions = new List<CCActionState>();
        internal CCScene Scene;
        internal long Arrival;
        internal bool Visible = true;
        internal bool IgnoreAnchorPointForPosition;
        internal float SkewX, SkewY;
        int zOrder;
        CCSize contentSize;

        public float PositionX { get; set; }
        public float PositionY { get; set; }
        public CCPoint AnchorPoint { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float RotationX { get; set; }
        public float RotationY { get; set; }
        public byte Opacity { get; set; } = 255;
        public CCColor3B Color { get; set; } = CCColor3B.White;

        public CCPoint Position
        {
            get { return new CCPoint(PositionX, PositionY); }
            set { PositionX = value.X; PositionY = value.Y; }
        }

        public float Scale
        {
            get { return ScaleX; }
            set { ScaleX = value; ScaleY = value; }
        }

        public float Rotation
        {
            get { return RotationX; }
            set { RotationX = value; RotationY = value; }
        }

        public virtual CCSize ContentSize
        {
            get { return contentSize; }
            internal set { contentSize = value; }
        }

        public int ZOrder
        {
            get { return zOrder; }
            set { zOrder = value; Parent?.SortChildren(); }
        }

        public CCDirector Director => Scene?.Director;
        public CCGameView GameView => Scene?.GameView;

        public CCLayer Layer
        {
            get
            {
                for (CCNode node = this; node != null; node = node.Parent)
                {
                    if (node is CCLayer layer)
                    {
                        return layer;
                    }
                }
                return null;
            }
        }

        public void AddChild(CCNode child, int zOrder = 0)
        {
            child.Parent?.Children.Remove(child);
            child.Parent = this;
            child.zOrder = zOrder;
            child.Arrival = ++arrivals;
            Children.Add(child);
            SortChildren();
            if (Scene != null)
            {
                child.EnterScene(Scene);
            }
        }

        public void RemoveFromParent(bool cleanup = true)
        {
            if (Parent == null)
            {
                return;
            }
            Parent.Children.Remove(this);
            Parent = null;
            foreach (var node in Subtree())
            {
                node.Scene = null;
                if (cleanup)
                {
                    node.Actions.Clear();
                    node.Schedules.Clear();
                }
            }
        }

        protected virtual void AddedToScene()
        {
        }

        public void AddEventListener(CCEventListener listener, CCNode node = null)
        {
            (node ?? this).Listeners.Add(listener);
        }

        public void Schedule(Action<float> selector)
        {
            Schedules.Add(selector);
        }

        public void RunAction(CCAction action)
        {
            Actions.Add(action.StartAction(this));
        }

        public void RunActions(params CCFiniteTimeAction[] actions)
        {
            RunAction(actions.Length == 1 ? actions[0] : new CCSequence(actions));
        }

        public Task RunActionAsync(CCFiniteTimeAction action)
        {
            var state = action.StartAction(this);
            state.Completion = new TaskCompletionSource<bool>();
            Actions.Add(state);
            return state.Completion.Task;
        }

        public void RepeatForever(CCFiniteTimeAction action)
        {
            RunAction(new CCRepeatForever(action));
        }

        public CCRect BoundingBoxTransformedToParent => Box(null);

        public CCRect BoundingBoxTransformedToWorld => Box(Scene);

        internal string ContentName { get; set; }

        CCRect Box(CCNode upTo)
        {
            var size = ContentSize;
            var a = ToParent(new CCPoint(0, 0));
            var b = ToParent(new CCPoint(size.Width, size.Height));
            if (upTo != null)
            {
                for (var node = Parent; node != null && node != upTo; node = node.Parent)
                {
                    a = node.ToParent(a);
                    b = node.ToParent(b);
                }
            }
            return new CCRect(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
        }

        CCPoint ToParent(CCPoint point)
        {
            float anchorX = AnchorPoint.X * ContentSize.Width;
            float anchorY = AnchorPoint.Y * ContentSize.Height;
            float originX = PositionX + (IgnoreAnchorPointForPosition ? anchorX : 0);
            float originY = PositionY + (IgnoreAnchorPointForPosition ? anchorY : 0);
            return new CCPoint(originX + (point.X - anchorX) * ScaleX, originY + (point.Y - anchorY) * ScaleY);
        }

        void SortChildren()
        {
            Children.Sort((x, y) => x.zOrder != y.zOrder ? x.zOrder.CompareTo(y.zOrder) : x.Arrival.CompareTo(y.Arrival));
        }

        internal void EnterScene(CCScene scene)
        {
            var entered = new List<CCNode>();
            foreach (var node in Subtree())
            {
                if (node.Scene != scene)
                {
                    node.Scene = scene;
                    entered.Add(node);
                }
            }
            foreach (var node in entered)
            {
                if (node.Scene == scene)
                {
                    node.AddedToScene();
                }
            }
        }

        internal List<CCNode> Subtree()
        {
            var nodes = new List<CCNode> { this };
            for (int i = 0; i < nodes.Count; i++)
            {
                nodes.AddRange(nodes[i].Children);
            }
            return nodes;
        }

        // Draw order: children below zero, the node, then the other children.
        internal void DrawOrder(List<CCNode> nodes)
        {
            foreach (var child in Children.ToArray())
            {
                if (child.zOrder < 0)
                {
                    child.DrawOrder(nodes);
                }
            }
            nodes.Add(this);
            foreach (var child in Children.ToArray())
            {
                if (child.zOrder >= 0)
                {
                    child.DrawOrder(nodes);
                }
            }
        }

        internal void Step(float dt, CCScene running)
        {
            foreach (var callback in Schedules.ToArray())
            {
                if (Scene != running)
                {
                    return;
                }
                callback(dt);
            }
            foreach (var state in Actions.ToArray())
            {
                if (Scene != running)
                {
                    return;
                }
                if (!Actions.Contains(state))
                {
                    continue;
                }
                state.Step(dt);
                if (state.IsDone)
                {
                    Actions.Remove(state);
                    state.Completion?.TrySetResult(true);
                }
            }
        }
    }

    public class CCLayer : CCNode
    {
        public CCLayer()
        {
            AnchorPoint = CCPoint.AnchorMiddle;
            IgnoreAnchorPointForPosition = true;
        }

        public override CCSize ContentSize => GameView?.DesignSize ?? base.ContentSize;

        public CCPoint ScreenToWorldspace(CCPoint point)
        {
            return GameView.ScreenToWorld(point);
        }
    }

    public class CCScene : CCNode
    {
        readonly CCGameView gameView;

        public CCScene(CCGameView gameView)
        {
            this.gameView = gameView;
            Scene = this;
            IgnoreAnchorPointForPosition = true;
        }

        public new CCGameView GameView => gameView;
        public new CCDirector Director => gameView.Director;

        public override CCSize ContentSize => gameView.DesignSize;

        /// <summary>
        /// The tag argument is ignored and the layer is only added as a child at the given z-order,
        /// whereas CocosSharp also gives the layer that tag.
        /// </summary>
        public void AddLayer(CCLayer layer, int zOrder = 0, int tag = 0)
        {
            AddChild(layer, zOrder);
        }
    }

    public class CCSpriteFrame
    {
        internal readonly string Name;
        internal readonly CCSize Size;

        internal CCSpriteFrame(string name, CCSize size)
        {
            Name = name;
            Size = size;
        }
    }

    public class CCSprite : CCNode
    {
        CCSpriteFrame spriteFrame;

        public CCSprite()
        {
            AnchorPoint = CCPoint.AnchorMiddle;
        }

        /// <summary>
        /// The texture rectangle is ignored, so the content size is always that of the whole image,
        /// whereas CocosSharp sizes the sprite to the rectangle when one is given.
        /// </summary>
        public CCSprite(string fileName, CCRect? texRect = null) : this()
        {
            ContentName = fileName;
            ContentSize = Content.ImageSize(fileName);
        }

        public CCBlendFunc BlendFunc { get; set; }

        internal bool FlipX;

        public CCSpriteFrame SpriteFrame
        {
            get { return spriteFrame; }
            set
            {
                spriteFrame = value;
                ContentName = value.Name;
                ContentSize = value.Size;
            }
        }
    }

    public class CCSpriteSheet
    {
        public List<CCSpriteFrame> Frames { get; }

        public CCSpriteSheet(string fileName)
        {
            Frames = Content.SheetFrames(fileName);
        }
    }

    public class CCLabel : CCNode
    {
        internal readonly string Text;

        public CCLabel(string text, string fontName, float fontSize, CCLabelFormat format)
        {
            Text = text;
            AnchorPoint = CCPoint.AnchorMiddle;
            // The font name and format are ignored, and the size is estimated from the character
            // count rather than measured from drawn text as CocosSharp does: "Score" at font size
            // 20 gives 5 × 20 × 0.6 = 60 wide and 20 × 1.2 = 24 high.
            ContentSize = new CCSize(text.Length * fontSize * 0.6f, fontSize * 1.2f);
        }
    }
}
