namespace MelmeTor.Math
{
    public static class FloatEqualityExtensions
    {
        /// <summary>
        /// True when a and b agree to MathUtils' default number of decimals.
        /// </summary>
        public static bool AreEqual(this float a, float b)
        {
            return MathUtils.AreEqual(a, b);
        }
    }
}
