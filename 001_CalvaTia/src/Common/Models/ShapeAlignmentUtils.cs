/*
 * Tolerance helpers for comparing shape positions and margins. A point or a set of margins counts
 * as similar only when every component is within maxDiff.
 */
using System;
using MelmeTor.Math;

namespace CalvaTia.Common.Models
{
    public static class ShapeAlignmentUtils
    {
        public static readonly float MAX_DIFF_HEURISTIC = 10f;
        public static readonly int FLOAT_EQUALITY_DECIMALS = 2;

        public static bool IsSimilar(Margins m0, Margins m1, float maxDiff) => IsSimilar(m0.Left, m1.Left, maxDiff) && IsSimilar(m0.Top, m1.Top, maxDiff) && IsSimilar(m0.Right, m1.Right, maxDiff) && IsSimilar(m0.Bottom, m1.Bottom, maxDiff);
        public static bool IsSimilar(PointF p0, PointF p1, float maxDiff) => IsSimilar(p0.X, p1.X, maxDiff) && IsSimilar(p0.Y, p1.Y, maxDiff);
        /// <summary>
        /// The test is strict less-than, so with maxDiff 10 the values 3 and 13 are not similar,
        /// while 3 and 12.9 are.
        /// </summary>
        public static bool IsSimilar(float f0, float f1, float maxDiff) => Math.Abs(f0 - f1) < maxDiff;

        /// <summary>
        /// Rounds to FLOAT_EQUALITY_DECIMALS places, so 1.23456f becomes about 1.23. Math.Round's
        /// default rule rounds midpoints to even.
        /// </summary>
        public static float Round(this float f) => (float) Math.Round(f, FLOAT_EQUALITY_DECIMALS);
    }
}
