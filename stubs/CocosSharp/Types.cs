// Stand-in for the CocosSharp 2D engine (not rebuilt: it draws nothing).
// Value types: points, sizes, rectangles, colours, blend modes, label formats.
using System;

namespace CocosSharp
{
    public struct CCPoint
    {
        public float X;
        public float Y;

        public CCPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static readonly CCPoint AnchorLowerLeft = new CCPoint(0, 0);
        public static readonly CCPoint AnchorLowerRight = new CCPoint(1, 0);
        public static readonly CCPoint AnchorMiddle = new CCPoint(0.5f, 0.5f);
        public static readonly CCPoint AnchorMiddleBottom = new CCPoint(0.5f, 0);
        public static readonly CCPoint AnchorMiddleLeft = new CCPoint(0, 0.5f);
        public static readonly CCPoint AnchorMiddleRight = new CCPoint(1, 0.5f);
        public static readonly CCPoint AnchorMiddleTop = new CCPoint(0.5f, 1);
        public static readonly CCPoint AnchorUpperLeft = new CCPoint(0, 1);
        public static readonly CCPoint AnchorUpperRight = new CCPoint(1, 1);
    }

    public struct CCSize
    {
        public float Width;
        public float Height;

        internal CCSize(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }

    public struct CCSizeI
    {
        internal int Width;
        internal int Height;

        public CCSizeI(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public struct CCRect
    {
        internal float X, Y, Width, Height;

        public CCRect(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public bool ContainsPoint(CCPoint point)
        {
            return point.X >= X && point.X <= X + Width && point.Y >= Y && point.Y <= Y + Height;
        }

        public bool IntersectsRect(CCRect other)
        {
            return !(X + Width < other.X || other.X + other.Width < X || Y + Height < other.Y || other.Y + other.Height < Y);
        }
    }

    public struct CCColor3B
    {
        internal byte R, G, B;

        internal CCColor3B(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public static readonly CCColor3B Black = new CCColor3B(0, 0, 0);
        public static readonly CCColor3B Red = new CCColor3B(255, 0, 0);
        public static readonly CCColor3B White = new CCColor3B(255, 255, 255);
    }

    public struct CCBlendFunc
    {
        /// <summary>
        /// This value holds no source or destination factors, whereas CocosSharp's NonPremultiplied
        /// blends with source alpha and one minus source alpha.
        /// </summary>
        public static readonly CCBlendFunc NonPremultiplied = new CCBlendFunc();
    }

    public enum CCLabelFormat
    {
        SystemFont
    }
}
