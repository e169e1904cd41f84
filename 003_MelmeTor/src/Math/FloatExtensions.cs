namespace MelmeTor.Math
{
    public static class FloatExtensions
    {
        /// <summary>
        /// True when a and b differ by no more than tolerance.
        /// </summary>
        public static bool AreEqual(this float a, float b, float tolerance)
        {
            return System.Math.Abs(a - b) <= tolerance;
        }
    }
}
