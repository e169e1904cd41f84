/*
 * RectF stores an axis-aligned rectangle as two mutable PointF objects, Position for the top-left
 * corner and Size for width and height. Its edges, center and area are computed from those two
 * points on every read. Its static helpers build, intersect, unite, move, grow and round
 * rectangles, and most of them finish through CreateLTRB or the float constructor. ToStringUS and
 * Parse round-trip the rectangle through comma-separated US-format text by way of MathUtils.
 */
using System;
using System.Globalization;

namespace MelmeTor.Math
{
    /// <summary>
    /// Axis-aligned rectangle given by its top-left Position and its Size.
    /// </summary>
    public class RectF : IEquatable<RectF>
    {
        public RectF() : this(0f, 0f, 0f, 0f)
        {
        }

        public RectF(float x, float y, float width, float height)
        {
            Position = new PointF(x, y);
            Size = new PointF(width, height);
        }

        public RectF(double x, double y, double width, double height)
            : this((float)x, (float)y, (float)width, (float)height)
        {
        }

        public RectF(PointF position, PointF size)
        {
            // Copies both points, so a caller who later changes its own PointF objects does not
            // move or resize this rectangle.
            Position = new PointF(position.X, position.Y);
            Size = new PointF(size.X, size.Y);
        }

        /// <summary>
        /// Both setters are public and PointF is mutable, so Left, Right, Center and the other
        /// derived values follow any such change at once.
        /// </summary>
        public PointF Position { get; set; }
        public PointF Size { get; set; }

        public float Left { get { return Position.X; } }
        public float Top { get { return Position.Y; } }
        public float Width { get { return Size.X; } }
        public float Height { get { return Size.Y; } }
        public float Right { get { return Position.X + Size.X; } }
        public float Bottom { get { return Position.Y + Size.Y; } }
        public PointF Center { get { return new PointF(Left + Width / 2, Top + Height / 2); } }
        public float Area { get { return Width * Height; } }

        public static RectF CreateLTRB(float left, float top, float right, float bottom)
        {
            // Width and height are plain differences: if right is less than left, the width comes
            // out negative instead of the edges being swapped.
            return new RectF(left, top, right - left, bottom - top);
        }

        public static RectF CreateLTRB(double left, double top, double right, double bottom)
        {
            return CreateLTRB((float)left, (float)top, (float)right, (float)bottom);
        }

        public bool Contains(PointF p)
        {
            // All four edges count as inside, so in a rectangle at (0, 0) with size 10 by 10 the
            // point (10, 5) is contained.
            return p.X >= Left && p.X <= Right && p.Y >= Top && p.Y <= Bottom;
        }

        /// <summary>
        /// True when the rectangles share an area; touching edges do not count.
        /// </summary>
        public static bool AreOverlapping(RectF a, RectF b)
        {
            return a.Left < b.Right && b.Left < a.Right && a.Top < b.Bottom && b.Top < a.Bottom;
        }

        public static float IntersectionArea(RectF a, RectF b)
        {
            var width = System.Math.Min(a.Right, b.Right) - System.Math.Max(a.Left, b.Left);
            var height = System.Math.Min(a.Bottom, b.Bottom) - System.Math.Max(a.Top, b.Top);
            // A negative width or height means there is a gap on that axis. Both must be checked,
            // because two gaps would multiply to a positive area: a rectangle spanning 0..10 and
            // one spanning 12..20 give width -2.
            return width > 0 && height > 0 ? width * height : 0f;
        }

        public static RectF Union(RectF a, RectF b)
        {
            return CreateLTRB(System.Math.Min(a.Left, b.Left), System.Math.Min(a.Top, b.Top),
                              System.Math.Max(a.Right, b.Right), System.Math.Max(a.Bottom, b.Bottom));
        }

        public static RectF Translate(RectF r, PointF offset)
        {
            return new RectF(r.Position + offset, r.Size);
        }

        /// <summary>
        /// Grows the rectangle about its center so that each side is at least minimum long.
        /// </summary>
        public static RectF EnsureMinimumSize(RectF r, PointF minimum)
        {
            var width = System.Math.Max(r.Width, minimum.X);
            var height = System.Math.Max(r.Height, minimum.Y);
            // Half of the growth goes to each side, which keeps the center fixed. For example,
            // Left 0 with Width 4 and a minimum of 10 gives Left -3, and the center stays at 2.
            return new RectF(r.Left - (width - r.Width) / 2, r.Top - (height - r.Height) / 2, width, height);
        }

        /// <summary>
        /// Position and size rounded to whole units.
        /// </summary>
        public RectF Round()
        {
            // Math.Round rounds halves to even, so 2.5 becomes 2. Each value is rounded on its
            // own: Left 0.4 and Width 0.4 both become 0, even though Right was 0.8.
            return new RectF(System.Math.Round(Left), System.Math.Round(Top), System.Math.Round(Width), System.Math.Round(Height));
        }

        /// <summary>
        /// "x,y,width,height" in US number format; Parse reads it back.
        /// </summary>
        public string ToStringUS()
        {
            return string.Join(",", MathUtils.ToStringUS(Left), MathUtils.ToStringUS(Top),
                                    MathUtils.ToStringUS(Width), MathUtils.ToStringUS(Height));
        }

        public static RectF Parse(string text)
        {
            var parts = text.Split(',');
            if (parts.Length != 4) throw new FormatException("RectF needs four comma-separated values: " + text);
            // ParseFloatUS trims each part, so "1, 2, 3, 4" is also accepted.
            return new RectF(MathUtils.ParseFloatUS(parts[0]), MathUtils.ParseFloatUS(parts[1]),
                             MathUtils.ParseFloatUS(parts[2]), MathUtils.ParseFloatUS(parts[3]));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RectF);
        }

        public bool Equals(RectF other)
        {
            // Floats are compared exactly, so rectangles that differ only by rounding noise are
            // not equal.
            return other != null && Position.Equals(other.Position) && Size.Equals(other.Size);
        }

        public override int GetHashCode()
        {
            return Position.GetHashCode() ^ (Size.GetHashCode() * 397);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0}, {1}, {2}, {3}]", Left, Top, Width, Height);
        }
    }
}
