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
    }
}
