namespace MelmeTor.Extensions
{
    /// <summary>
    /// The null tests of Utils for code that imports MelmeTor.Extensions; being generic, they are
    /// chosen over the object forms of MelmeTor.ObjectExtensions when both are in scope.
    /// </summary>
    public static class NullTestExtensions
    {
        public static bool IsNull<T>(this T value)
        {
            return Utils.IsNull(value);
        }

        public static bool IsNotNull<T>(this T value)
        {
            return Utils.IsNotNull(value);
        }
    }
}
