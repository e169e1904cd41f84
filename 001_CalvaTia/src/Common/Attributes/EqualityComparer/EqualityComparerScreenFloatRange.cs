/*
 * Treats two floats as equal when the difference of their screen-float rounded values falls inside
 * a settable range, so it matches values that differ by a moderate amount rather than identical
 * ones.
 */
using System;
using MelmeTor.Math;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
    public class EqualityComparerScreenFloatRange : System.Collections.Generic.IEqualityComparer<object>
    {
        public EqualityComparerScreenFloatRange()
        {
            Range = DEFAULT;
        }


        /// <summary>
        /// The default range runs from 0.2 to 3, so identical values, whose difference is 0, do not
        /// match.
        /// </summary>
        public static readonly Range<float> DEFAULT = Range<float>.CreateStartEnd(0.2f, 3f);
        private Range<float> _range;


        public bool Equals(object x, object y)
        {
            var a = (float)x;
            var b = (float)y;

            var aRounded = EqualityComparerScreenFloat.RoundForEquality(a);
            var bRounded = EqualityComparerScreenFloat.RoundForEquality(b);
            var diff = Math.Abs(aRounded - bRounded);
            return Range.Contains(diff);
        }

        public int GetHashCode(object obj)
        { throw new NotSupportedException(); }

        public Range<float> Range
        {
            get { return _range; }
            set { _range = value; }
        }
    }
}
