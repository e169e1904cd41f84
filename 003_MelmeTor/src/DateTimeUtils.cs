using System;

namespace MelmeTor
{
    public static class DateTimeUtils
    {
        /// <summary>
        /// The unit below which two times count as equal.
        /// </summary>
        public enum Precision
        {
            Seconds
        }

        /// <summary>
        /// True when value is later than other once both are cut to the precision, so 10:00:00.9
        /// is not newer than 10:00:00.1 at Seconds.
        /// </summary>
        public static bool IsNewerThan(this DateTime value, DateTime other, Precision precision)
        {
            return Truncate(value, precision) > Truncate(other, precision);
        }

        static DateTime Truncate(DateTime value, Precision precision)
        {
            switch (precision)
            {
                case Precision.Seconds:
                    return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind);
                default:
                    throw new ArgumentOutOfRangeException("precision");
            }
        }
    }
}
