/*
 * Holds four margins in left, top, right, bottom order, fixed at construction because the setters
 * are private. ToString writes the four numbers separated by slashes in that order, and Parse
 * reads four slash-separated numbers in the same order. There are three comparisons: the
 * IEquatable Equals using MathUtils.AreEqual's default form, a static Equals with caller-chosen
 * decimals that also accepts two nulls, and AreAllEqual, which checks that all sides agree to 2
 * decimals.
 */
using System;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Math;

namespace CalvaTia.Common.Models
{
    public class Margins : IEquatable<Margins>
    {
        private float left, top, right, bottom;

        public Margins()
        {
        }

        public Margins(float left, float top, float right, float bottom)
        {
            SetLeft(left);
            SetTop(top);
            SetRight(right);
            SetBottom(bottom);
        }

        /// <summary>
        /// Fewer than four parts makes the array index throw IndexOutOfRangeException, and any
        /// parts after the fourth are ignored.
        /// </summary>
        public static Margins Parse(string text)
        {
            string[] parts = text.SplitBySlash().ToArray();
            return new Margins(MathUtils.ParseFloatUS(parts[0]), MathUtils.ParseFloatUS(parts[1]), MathUtils.ParseFloatUS(parts[2]), MathUtils.ParseFloatUS(parts[3]));
        }

        /// <summary>
        /// Compares each other side against Left, rounded to 2 decimals.
        /// </summary>
        public bool AreAllEqual()
        {
            return MathUtils.AreEqual(Left, Top, 2)
                && MathUtils.AreEqual(Left, Right, 2)
                && MathUtils.AreEqual(Left, Bottom, 2);
        }

        public float Left { get => left; }

        private void SetLeft(float value)
        {
            this.left = value;
        }

        public float Top { get => top; }

        private void SetTop(float value)
        {
            this.top = value;
        }

        public float Right { get => right; }

        private void SetRight(float value)
        {
            this.right = value;
        }

        public float Bottom { get => bottom; }

        private void SetBottom(float bottom)
        {
            this.bottom = bottom;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Margins);
        }

        public bool Equals(Margins other)
        {
            // Margins does not overload ==, so this is a reference null check.
            return other != null
                && MathUtils.AreEqual(Left, other.Left)
                && MathUtils.AreEqual(Top, other.Top)
                && MathUtils.AreEqual(Right, other.Right)
                && MathUtils.AreEqual(Bottom, other.Bottom);
        }

        public override int GetHashCode()
        {
            // XOR ignores order, so margins with their sides permuted hash the same.
            return Left.GetHashCode() ^ Top.GetHashCode() ^ Right.GetHashCode() ^ Bottom.GetHashCode();
        }

        public override string ToString()
        {
            // Reads the fields directly, in the same order that Parse expects.
            return string.Format("{0} / {1} / {2} / {3}",
                MathUtils.ToStringUS(left), MathUtils.ToStringUS(top), MathUtils.ToStringUS(right), MathUtils.ToStringUS(bottom));
        }

        /// <summary>
        /// Two nulls give true and one null gives false; otherwise all four sides must match to the
        /// given decimals.
        /// </summary>
        public static bool Equals(Margins m0, Margins m1, int decimals)
        {
            return (MelmeTor.Utils.IsNull(m0) && MelmeTor.Utils.IsNull(m1)) ||
                (MelmeTor.Utils.IsNotNull(m0) && MelmeTor.Utils.IsNotNull(m1)
                    && MathUtils.AreEqual(m0.Left, m1.Left, decimals)
                    && MathUtils.AreEqual(m0.Top, m1.Top, decimals)
                    && MathUtils.AreEqual(m0.Right, m1.Right, decimals)
                    && MathUtils.AreEqual(m0.Bottom, m1.Bottom, decimals));
        }
    }
}
