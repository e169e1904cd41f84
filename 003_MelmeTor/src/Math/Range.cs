using System;
using System.Globalization;
using System.Linq.Expressions;

namespace MelmeTor.Math
{
    /// <summary>
    /// Half-open numeric interval [Start, End) given by Start and Length (End = Start + Length),
    /// for T int, float, double, decimal, ... A reference type: callers pass null for "no range".
    /// </summary>
    public class Range<T> : IEquatable<Range<T>> where T : struct, IComparable<T>
    {
        private static readonly Func<T, T, T> add = Operator(Expression.Add);
        private static readonly Func<T, T, T> subtract = Operator(Expression.Subtract);

        public Range()
        {
        }

        public Range(T start, T length)
        {
            Start = start;
            Length = length;
        }

        public T Start { get; set; }
        public T Length { get; set; }

        public T End
        {
            get { return add(Start, Length); }
        }

        public bool IsEmpty
        {
            get { return Length.CompareTo(default(T)) <= 0; }
        }

        public static Range<T> Create(T start, T length)
        {
            return new Range<T>(start, length);
        }

        public static Range<T> CreateStartEnd(T start, T end)
        {
            return new Range<T>(start, subtract(end, start));
        }

        /// <summary>
        /// Start &lt;= value &lt; End.
        /// </summary>
        public bool Contains(T value)
        {
            return Start.CompareTo(value) <= 0 && value.CompareTo(End) < 0;
        }

        /// <summary>
        /// The value moved into [Start, End].
        /// </summary>
        public T Clip(T value)
        {
            return MathUtils.Clip(value, Start, End);
        }

        public bool Contains(Range<T> other)
        {
            return other != null && Start.CompareTo(other.Start) <= 0 && other.End.CompareTo(End) <= 0;
        }

        /// <summary>
        /// True when the ranges cross: they overlap and neither holds the other (see Overlaps for
        /// any shared part). A hyphenated match that runs over a line end crosses that line.
        /// </summary>
        public bool Intersects(Range<T> other)
        {
            return Overlaps(this, other, false) && !Contains(other) && !other.Contains(this);
        }

        /// <summary>
        /// True when the ranges share a part; with touching, ranges that only meet at an end
        /// count too.
        /// </summary>
        public static bool Overlaps(Range<T> a, Range<T> b, bool touching)
        {
            if (a == null || b == null) return false;
            return touching
                ? a.Start.CompareTo(b.End) <= 0 && b.Start.CompareTo(a.End) <= 0
                : a.Start.CompareTo(b.End) < 0 && b.Start.CompareTo(a.End) < 0;
        }

        /// <summary>
        /// The common part; an empty range at the later start when they do not overlap.
        /// </summary>
        public static Range<T> Intersection(Range<T> a, Range<T> b)
        {
            var start = Max(a.Start, b.Start);
            var end = Min(a.End, b.End);
            return CreateStartEnd(start, Max(start, end));
        }

        public static T IntersectionLength(Range<T> a, Range<T> b)
        {
            return Intersection(a, b).Length;
        }

        /// <summary>
        /// The smallest range that holds both.
        /// </summary>
        public static Range<T> Union(Range<T> a, Range<T> b)
        {
            return CreateStartEnd(Min(a.Start, b.Start), Max(a.End, b.End));
        }

        public Range<T> Offset(T offset)
        {
            return new Range<T>(add(Start, offset), Length);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Range<T>);
        }

        public bool Equals(Range<T> other)
        {
            return other != null && Start.Equals(other.Start) && Length.Equals(other.Length);
        }

        public override int GetHashCode()
        {
            return Start.GetHashCode() ^ (Length.GetHashCode() * 397);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0}, {1})", Start, End);
        }

        private static T Min(T a, T b)
        {
            return a.CompareTo(b) <= 0 ? a : b;
        }

        private static T Max(T a, T b)
        {
            return a.CompareTo(b) >= 0 ? a : b;
        }

        private static Func<T, T, T> Operator(Func<Expression, Expression, BinaryExpression> op)
        {
            var a = Expression.Parameter(typeof(T), "a");
            var b = Expression.Parameter(typeof(T), "b");
            return Expression.Lambda<Func<T, T, T>>(op(a, b), a, b).Compile();
        }
    }
}
