namespace MelmeTor
{
    /// <summary>
    /// Named string values.
    /// </summary>
    public static class StringUtils
    {
        public const string EMPTY_STRING = "";
    }
}
