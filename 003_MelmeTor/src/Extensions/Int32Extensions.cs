namespace MelmeTor.Extensions
{
    public static class Int32Extensions
    {
        /// <summary>
        /// The value when it is a valid index or position (0 or more), else null; -1 from
        /// IndexOf and the like becomes null.
        /// </summary>
        public static int? IfValid(this int value)
        {
            return value >= 0 ? (int?)value : null;
        }

        /// <summary>
        /// The remainder of value divided by divisor, wrapped into 0 .. divisor - 1 also for a
        /// negative value: -1 mod 3 gives 2.
        /// </summary>
        public static int Mod(this int value, int divisor)
        {
            var remainder = value % divisor;
            return remainder < 0 ? remainder + divisor : remainder;
        }
    }
}
