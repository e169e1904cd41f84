namespace MelmeTor.Application.Localization
{
    /// <summary>
    /// Text ids of the framework used from code; each id is its constant's name.
    /// </summary>
    public static class Localizations
    {
        public const string TheSerial0IsNotAValidProduct_104 = "TheSerial0IsNotAValidProduct_104";
    }
}
