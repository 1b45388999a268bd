// Stand-in for the CocosSharp 2D engine (not rebuilt: it draws nothing).
// Actions: each run starts a state on its node that advances with the frame's time and ends.
// Easing wrappers pass time straight through.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CocosSharp
{
    internal abstract class CCActionState
    {
        internal bool IsDone;
        internal TaskCompletionSource<bool> Completion;

        // Advances by dt; returns the time left over once the action has ended.
        internal abstract float Step(float dt);
    }

    internal class IntervalState : CCActionState
    {
        readonly float duration;
        readonly Action<float> update;
        float elapsed;

        internal IntervalState(float duration, Action<float> update)
        {
            this.duration = duration;
            this.update = update;
        }

        internal override float Step(float dt)
        {
            elapsed += dt;
            update(duration <= 0 ? 1 : Math.Min(1, elapsed / duration));
            if (elapsed < duration)
            {
                return 0;
            }
            IsDone = true;
            return elapsed - duration;
        }
    }

    // Runs the actions one after the other, 'times' times over (or for ever).
    internal class SequenceState : CCActionState
    {
        readonly CCNode target;
        readonly CCFiniteTimeAction[] actions;
        readonly long times;
        long round;
        int index = -1;
        CCActionState current;

        internal SequenceState(CCNode target, CCFiniteTimeAction[] actions, long times)
        {
            this.target = target;
            this.actions = actions;
            this.times = times;
        }

        internal override float Step(float dt)
        {
            bool restarted = false;
            while (true)
            {
                if (current == null || current.IsDone)
                {
                    if (++index == actions.Length)
                    {
                        index = 0;
                        round++;
                        // For ever: one new round a frame at most, so that a round with no duration can't loop.
                        if (restarted && times < 0)
                        {
                            index = -1;
                            return 0;
                        }
                        restarted = true;
                    }
                    if (actions.Length == 0 || (times >= 0 && round >= times))
                    {
                        IsDone = true;
                        return dt;
                    }
                    current = actions[index].StartAction(target);
                }
                dt = current.Step(dt);
                if (!current.IsDone)
                {
                    return 0;
                }
            }
        }
    }

    internal class SpawnState : CCActionState
    {
        readonly CCActionState[] states;

        internal SpawnState(CCActionState[] states)
        {
            this.states = states;
        }

        internal override float Step(float dt)
        {
            float left = dt;
            foreach (var state in states)
            {
                if (!state.IsDone)
                {
                    left = Math.Min(left, state.Step(dt));
                }
            }
            IsDone = states.All(s => s.IsDone);
            return IsDone ? left : 0;
        }
    }

    public abstract class CCAction
    {
        internal abstract CCActionState StartAction(CCNode target);
    }

    public abstract class CCFiniteTimeAction : CCAction
    {
        internal float Duration;
        readonly CCFiniteTimeAction inner;

        internal CCFiniteTimeAction(float duration)
        {
            Duration = duration;
        }

        // An easing wrapper: runs the action it wraps, time passed straight through.
        internal CCFiniteTimeAction(CCFiniteTimeAction inner) : this(inner.Duration)
        {
            this.inner = inner;
        }

        internal override CCActionState StartAction(CCNode target)
        {
            return inner.StartAction(target);
        }

        // Applies the change between the last fraction and this one, so that relative actions add up.
        internal static IntervalState By(float duration, Action<float> delta)
        {
            float last = 0;
            return new IntervalState(duration, t => { delta(t - last); last = t; });
        }
    }

    public class CCDelayTime : CCFiniteTimeAction
    {
        public CCDelayTime(float duration) : base(duration) { }
        internal override CCActionState StartAction(CCNode target) => new IntervalState(Duration, t => { });
    }

    public class CCCallFunc : CCFiniteTimeAction
    {
        readonly Action function;
        public CCCallFunc(Action function) : base(0) { this.function = function; }
        internal override CCActionState StartAction(CCNode target) => new IntervalState(0, t => function());
    }

    public class CCFlipX : CCFiniteTimeAction
    {
        readonly bool flip;
        public CCFlipX(bool flip) : base(0) { this.flip = flip; }
        internal override CCActionState StartAction(CCNode target) => new IntervalState(0, t => ((CCSprite)target).FlipX = flip);
    }

    public class CCSequence : CCFiniteTimeAction
    {
        readonly CCFiniteTimeAction[] actions;
        public CCSequence(params CCFiniteTimeAction[] actions) : base(actions.Sum(a => a.Duration)) { this.actions = actions; }
        internal override CCActionState StartAction(CCNode target) => new SequenceState(target, actions, 1);
    }

    public class CCSpawn : CCFiniteTimeAction
    {
        readonly CCFiniteTimeAction[] actions;
        public CCSpawn(params CCFiniteTimeAction[] actions) : base(actions.Max(a => a.Duration)) { this.actions = actions; }
        internal override CCActionState StartAction(CCNode target) => new SpawnState(actions.Select(a => a.StartAction(target)).ToArray());
    }

    public class CCRepeat : CCFiniteTimeAction
    {
        readonly CCFiniteTimeAction action;
        readonly uint times;
        public CCRepeat(CCFiniteTimeAction action, uint times) : base(action.Duration * times) { this.action = action; this.times = times; }
        internal override CCActionState StartAction(CCNode target) => new SequenceState(target, new[] { action }, times);
    }

    public class CCRepeatForever : CCFiniteTimeAction
    {
        readonly CCFiniteTimeAction action;
        public CCRepeatForever(CCFiniteTimeAction action) : base(float.PositiveInfinity) { this.action = action; }
        internal override CCActionState StartAction(CCNode target) => new SequenceState(target, new[] { action }, -1);
    }

    public class CCMoveTo : CCFiniteTimeAction
    {
        readonly CCPoint end;
        public CCMoveTo(float duration, CCPoint position) : base(duration) { end = position; }
        internal override CCActionState StartAction(CCNode target)
        {
            var start = target.Position;
            return new IntervalState(Duration, t => target.Position = new CCPoint(start.X + (end.X - start.X) * t, start.Y + (end.Y - start.Y) * t));
        }
    }

    public class CCMoveBy : CCFiniteTimeAction
    {
        readonly CCPoint delta;
        public CCMoveBy(float duration, CCPoint delta) : base(duration) { this.delta = delta; }
        internal override CCActionState StartAction(CCNode target) => By(Duration, d => { target.PositionX += delta.X * d; target.PositionY += delta.Y * d; });
    }

    public class CCJumpBy : CCFiniteTimeAction
    {
        internal readonly CCPoint delta;
        readonly float height;
        readonly uint jumps;
        public CCJumpBy(float duration, CCPoint delta, float height, uint jumps) : base(duration) { this.delta = delta; this.height = height; this.jumps = jumps; }
        internal override CCActionState StartAction(CCNode target) => Jump(target, delta);

        internal CCActionState Jump(CCNode target, CCPoint move)
        {
            var start = target.Position;
            return new IntervalState(Duration, t =>
            {
                float hop = (t * jumps) % 1;
                float y = t >= 1 ? 0 : height * 4 * hop * (1 - hop);
                target.Position = new CCPoint(start.X + move.X * t, start.Y + move.Y * t + y);
            });
        }
    }

    public class CCJumpTo : CCJumpBy
    {
        public CCJumpTo(float duration, CCPoint position, float height, uint jumps) : base(duration, position, height, jumps) { }
        internal override CCActionState StartAction(CCNode target) => Jump(target, new CCPoint(delta.X - target.PositionX, delta.Y - target.PositionY));
    }

    public class CCBezierConfig
    {
        public CCPoint ControlPoint1 { get; set; }
        public CCPoint ControlPoint2 { get; set; }
        public CCPoint EndPosition { get; set; }
    }

    public class CCBezierTo : CCFiniteTimeAction
    {
        readonly CCBezierConfig config;
        public CCBezierTo(float duration, CCBezierConfig config) : base(duration) { this.config = config; }
        internal override CCActionState StartAction(CCNode target)
        {
            var p0 = target.Position;
            var c = config;
            return new IntervalState(Duration, t =>
            {
                float u = 1 - t;
                float a = u * u * u, b = 3 * u * u * t, d = 3 * u * t * t, e = t * t * t;
                target.Position = new CCPoint(
                    a * p0.X + b * c.ControlPoint1.X + d * c.ControlPoint2.X + e * c.EndPosition.X,
                    a * p0.Y + b * c.ControlPoint1.Y + d * c.ControlPoint2.Y + e * c.EndPosition.Y);
            });
        }
    }

    public class CCScaleTo : CCFiniteTimeAction
    {
        internal readonly float scaleX, scaleY;
        public CCScaleTo(float duration, float scaleX, float scaleY) : base(duration) { this.scaleX = scaleX; this.scaleY = scaleY; }
        internal override CCActionState StartAction(CCNode target) => Scale(target, scaleX, scaleY);

        internal CCActionState Scale(CCNode target, float endX, float endY)
        {
            float startX = target.ScaleX, startY = target.ScaleY;
            return new IntervalState(Duration, t => { target.ScaleX = startX + (endX - startX) * t; target.ScaleY = startY + (endY - startY) * t; });
        }
    }

    public class CCScaleBy : CCScaleTo
    {
        public CCScaleBy(float duration, float scaleX, float scaleY) : base(duration, scaleX, scaleY) { }
        internal override CCActionState StartAction(CCNode target) => Scale(target, target.ScaleX * scaleX, target.ScaleY * scaleY);
    }

    public class CCRotateTo : CCFiniteTimeAction
    {
        readonly float angle;
        public CCRotateTo(float duration, float angle) : base(duration) { this.angle = angle; }
        internal override CCActionState StartAction(CCNode target)
        {
            float start = target.Rotation % 360;
            float diff = (angle % 360) - start;
            diff = diff > 180 ? diff - 360 : diff < -180 ? diff + 360 : diff;
            return new IntervalState(Duration, t => target.Rotation = start + diff * t);
        }
    }

    public class CCRotateBy : CCFiniteTimeAction
    {
        readonly float angle;
        public CCRotateBy(float duration, float angle) : base(duration) { this.angle = angle; }
        internal override CCActionState StartAction(CCNode target) => By(Duration, d => target.Rotation += angle * d);
    }

    public class CCFadeTo : CCFiniteTimeAction
    {
        readonly byte opacity;
        public CCFadeTo(float duration, byte opacity) : base(duration) { this.opacity = opacity; }
        internal override CCActionState StartAction(CCNode target)
        {
            float start = target.Opacity;
            return new IntervalState(Duration, t => target.Opacity = (byte)Math.Round(start + (opacity - start) * t));
        }
    }

    public class CCTintTo : CCFiniteTimeAction
    {
        readonly short red, green, blue;
        readonly bool relative;
        public CCTintTo(float duration, byte red, byte green, byte blue) : this(duration, red, green, blue, false) { }

        internal CCTintTo(float duration, short red, short green, short blue, bool relative) : base(duration)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.relative = relative;
        }

        internal override CCActionState StartAction(CCNode target)
        {
            var s = target.Color;
            int r = relative ? s.R + red : red, g = relative ? s.G + green : green, b = relative ? s.B + blue : blue;
            return new IntervalState(Duration, t => target.Color = new CCColor3B(Mix(s.R, r, t), Mix(s.G, g, t), Mix(s.B, b, t)));
        }

        static byte Mix(int from, int to, float t) => (byte)Math.Clamp(Math.Round(from + (to - from) * t), 0, 255);
    }

    public class CCTintBy : CCTintTo
    {
        public CCTintBy(float duration, short red, short green, short blue) : base(duration, red, green, blue, true) { }
    }

    public class CCSkewTo : CCFiniteTimeAction
    {
        internal readonly float skew;
        public CCSkewTo(float duration, float skew) : base(duration) { this.skew = skew; }
        internal override CCActionState StartAction(CCNode target)
        {
            float startX = target.SkewX, startY = target.SkewY;
            return new IntervalState(Duration, t => { target.SkewX = startX + (skew - startX) * t; target.SkewY = startY + (skew - startY) * t; });
        }
    }

    public class CCSkewBy : CCSkewTo
    {
        public CCSkewBy(float duration, float skew) : base(duration, skew) { }
        internal override CCActionState StartAction(CCNode target) => By(Duration, d => { target.SkewX += skew * d; target.SkewY += skew * d; });
    }

    public class CCBlink : CCFiniteTimeAction
    {
        readonly uint times;
        public CCBlink(float duration, uint times) : base(duration) { this.times = times; }
        internal override CCActionState StartAction(CCNode target)
        {
            bool visible = target.Visible;
            return new IntervalState(Duration, t => target.Visible = t >= 1 ? visible : (t * times) % 1 >= 0.5f);
        }
    }

    // The engine's progress timer is not used by the game: these actions only take their time.
    public class CCProgressTo : CCDelayTime
    {
        /// <summary>
        /// The percent is ignored, unlike CocosSharp, where this action sets the Percentage of the
        /// CCProgressTimer it runs on.
        /// </summary>
        public CCProgressTo(float duration, float percent) : base(duration) { }
    }

    public class CCProgressFromTo : CCDelayTime
    {
        public CCProgressFromTo(float duration, float fromPercent, float toPercent) : base(duration) { }
    }

    public class CCAnimation
    {
        internal readonly List<CCSpriteFrame> Frames;
        internal readonly float Delay;

        public CCAnimation(List<CCSpriteFrame> frames, float delayPerUnit)
        {
            Frames = frames;
            Delay = delayPerUnit;
        }
    }

    public class CCAnimate : CCFiniteTimeAction
    {
        readonly CCAnimation animation;
        public CCAnimate(CCAnimation animation) : base(animation.Frames.Count * animation.Delay) { this.animation = animation; }
        internal override CCActionState StartAction(CCNode target)
        {
            var frames = animation.Frames;
            return new IntervalState(Duration, t => ((CCSprite)target).SpriteFrame = frames[Math.Min(frames.Count - 1, (int)(t * frames.Count))]);
        }
    }

    /// <summary>
    /// The rate is ignored, so the wrapped action runs at an even pace; CocosSharp's CCEaseInOut
    /// instead raises time to that power, giving a slow start and end.
    /// </summary>
    public class CCEaseInOut : CCFiniteTimeAction { public CCEaseInOut(CCFiniteTimeAction action, float rate) : base(action) { } }
    /// <summary>
    /// These wrappers keep progress linear, unlike CocosSharp, where each one maps it through its
    /// sine, exponential, elastic, bounce or back curve. In CocosSharp the elastic and back curves
    /// also go beyond the start or end value on the way.
    /// </summary>
    public class CCEaseSineIn : CCFiniteTimeAction { public CCEaseSineIn(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseSineOut : CCFiniteTimeAction { public CCEaseSineOut(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseSineInOut : CCFiniteTimeAction { public CCEaseSineInOut(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseExponentialIn : CCFiniteTimeAction { public CCEaseExponentialIn(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseExponentialOut : CCFiniteTimeAction { public CCEaseExponentialOut(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseExponentialInOut : CCFiniteTimeAction { public CCEaseExponentialInOut(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseElasticIn : CCFiniteTimeAction { public CCEaseElasticIn(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseElasticOut : CCFiniteTimeAction { public CCEaseElasticOut(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseElasticInOut : CCFiniteTimeAction { public CCEaseElasticInOut(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseBounceIn : CCFiniteTimeAction { public CCEaseBounceIn(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseBounceOut : CCFiniteTimeAction { public CCEaseBounceOut(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseBounceInOut : CCFiniteTimeAction { public CCEaseBounceInOut(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseBackIn : CCFiniteTimeAction { public CCEaseBackIn(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseBackOut : CCFiniteTimeAction { public CCEaseBackOut(CCFiniteTimeAction action) : base(action) { } }
    public class CCEaseBackInOut : CCFiniteTimeAction { public CCEaseBackInOut(CCFiniteTimeAction action) : base(action) { } }
}
