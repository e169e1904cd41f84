using System;
using System.Globalization;

namespace MelmeTor.Math
{
    /// <summary>
    /// A point or a size in slide or screen units. A reference type: callers test it for null.
    /// </summary>
    public class PointF : IEquatable<PointF>
    {
        public static readonly PointF ZERO = new PointF(0f, 0f);

        public PointF()
        {
        }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public PointF(double x, double y) : this((float)x, (float)y)
        {
        }

        public float X { get; set; }
        public float Y { get; set; }

        public float Length
        {
            get { return (float)System.Math.Sqrt(X * X + Y * Y); }
        }

        /// <summary>
        /// X * Y, the area when the point is a size.
        /// </summary>
        public float Size
        {
            get { return X * Y; }
        }

        public static PointF operator +(PointF a, PointF b) { return new PointF(a.X + b.X, a.Y + b.Y); }
        public static PointF operator -(PointF a, PointF b) { return new PointF(a.X - b.X, a.Y - b.Y); }
        public static PointF operator -(PointF a) { return new PointF(-a.X, -a.Y); }
        public static PointF operator *(PointF a, float f) { return new PointF(a.X * f, a.Y * f); }
        public static PointF operator *(float f, PointF a) { return a * f; }
        public static PointF operator /(PointF a, float f) { return new PointF(a.X / f, a.Y / f); }
        public static PointF operator *(PointF a, PointF b) { return new PointF(a.X * b.X, a.Y * b.Y); }
        public static PointF operator /(PointF a, PointF b) { return new PointF(a.X / b.X, a.Y / b.Y); }

        public static float Distance(PointF a, PointF b)
        {
            return (a - b).Length;
        }

        /// <summary>
        /// Rotates p about the origin by radians.
        /// </summary>
        public static PointF Rotate(PointF p, double radians)
        {
            var cos = System.Math.Cos(radians);
            var sin = System.Math.Sin(radians);
            return new PointF(p.X * cos - p.Y * sin, p.X * sin + p.Y * cos);
        }

        /// <summary>
        /// Divides component by component; a zero divisor gives 0 for that component.
        /// </summary>
        public static PointF SafeDivide(PointF a, PointF b)
        {
            return new PointF(MathUtils.DivideSafe(a.X, b.X), MathUtils.DivideSafe(a.Y, b.Y));
        }

        /// <summary>
        /// "x, y" with at most two decimals in US format; null for a null point.
        /// </summary>
        public static string ToStringPosition(PointF p)
        {
            return p == null ? null : MathUtils.ToStringUS(p.X, 2) + ", " + MathUtils.ToStringUS(p.Y, 2);
        }

        public string ToStringUS()
        {
            return MathUtils.ToStringUS(X) + "," + MathUtils.ToStringUS(Y);
        }

        public static PointF Parse(string text)
        {
            var parts = text.Split(',');
            if (parts.Length != 2) throw new FormatException("PointF needs two comma-separated values: " + text);
            return new PointF(MathUtils.ParseFloatUS(parts[0]), MathUtils.ParseFloatUS(parts[1]));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PointF);
        }

        public bool Equals(PointF other)
        {
            return other != null && X.Equals(other.X) && Y.Equals(other.Y);
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", X, Y);
        }
    }
}
