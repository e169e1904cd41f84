using System;
using System.Globalization;
using System.Linq;

namespace MelmeTor.Math
{
    /// <summary>
    /// Number helpers: clipping, safe division, tolerant comparison and US-format text.
    /// </summary>
    public static class MathUtils
    {
        public static readonly CultureInfo US = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// Decimals used by AreEqual when none are given.
        /// </summary>
        public const int DEFAULT_DECIMALS = 4;

        #region Ranges

        public static T Clip<T>(T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0) return min;
            if (value.CompareTo(max) > 0) return max;
            return value;
        }

        /// <summary>
        /// min &lt;= value &lt;= max.
        /// </summary>
        public static bool IsInRange<T>(T value, T min, T max) where T : IComparable<T>
        {
            return value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;
        }

        public static T Min<T>(params T[] values) where T : IComparable<T>
        {
            return values.Aggregate((a, b) => b.CompareTo(a) < 0 ? b : a);
        }

        public static T Max<T>(params T[] values) where T : IComparable<T>
        {
            return values.Aggregate((a, b) => b.CompareTo(a) > 0 ? b : a);
        }

        /// <summary>
        /// Modulo that is never negative for a positive n, so Mod(-1, 3) is 2.
        /// </summary>
        public static int Mod(int value, int n)
        {
            int r = value % n;
            return r < 0 ? r + n : r;
        }

        #endregion

        #region Arithmetic

        /// <summary>
        /// a / b, or 0 when b is 0.
        /// </summary>
        public static double DivideSafe(double a, double b)
        {
            return b == 0 ? 0 : a / b;
        }

        public static float DivideSafe(float a, float b)
        {
            return b == 0 ? 0f : a / b;
        }

        public static double DegreeToRadian(double degrees)
        {
            return degrees * System.Math.PI / 180.0;
        }

        public static float DegreeToRadian(float degrees)
        {
            return (float)(degrees * System.Math.PI / 180.0);
        }

        /// <summary>
        /// Number of decimals the value shows once trailing zeros are dropped: 0.25 gives 2.
        /// </summary>
        public static int DecimalsCount(decimal value)
        {
            // Dividing by 1.000...0 strips trailing zeros from the decimal's scale.
            value = value / 1.000000000000000000000000000000000m;
            return (decimal.GetBits(value)[3] >> 16) & 0xFF;
        }

        /// <summary>
        /// Fewest decimals (at most maxDecimals) that show both values unchanged.
        /// </summary>
        public static int NumSignificantDecimals(float a, float b, int maxDecimals)
        {
            for (int decimals = 0; decimals < maxDecimals; decimals++)
            {
                if (AreEqual(a, System.Math.Round(a, decimals), maxDecimals) && AreEqual(b, System.Math.Round(b, decimals), maxDecimals))
                    return decimals;
            }
            return maxDecimals;
        }

        #endregion

        #region Comparison

        public static bool AreEqual(double a, double b)
        {
            return AreEqual(a, b, DEFAULT_DECIMALS);
        }

        /// <summary>
        /// True when a and b differ by less than half a unit of the given decimal.
        /// </summary>
        public static bool AreEqual(double a, double b, int decimals)
        {
            return System.Math.Abs(a - b) < 0.5 * System.Math.Pow(10, -decimals);
        }

        #endregion

        #region Text

        public static string ToStringUS(double value)
        {
            return value.ToString(US);
        }

        public static string ToStringUS(float value)
        {
            return value.ToString(US);
        }

        /// <summary>
        /// Rounded to at most the given decimals, trailing zeros dropped: (1.50, 2) gives "1.5".
        /// </summary>
        public static string ToStringUS(double value, int decimals)
        {
            return System.Math.Round(value, decimals).ToString(decimals > 0 ? "0." + new string('#', decimals) : "0", US);
        }

        public static float ParseFloatUS(string text)
        {
            return float.Parse(text.Trim(), NumberStyles.Float, US);
        }

        public static float ParseFloatUS(string text, float defaultValue)
        {
            float result;
            return text != null && float.TryParse(text.Trim(), NumberStyles.Float, US, out result) ? result : defaultValue;
        }

        public static int ParseInt(string text, int defaultValue)
        {
            int result;
            return text != null && int.TryParse(text.Trim(), NumberStyles.Integer, US, out result) ? result : defaultValue;
        }

        #endregion
    }
}
