namespace MelmeTor.Application.Localization
{
    /// <summary>
    /// Texts of the framework itself; ToLocalizedText gives the id "LocalizedTextKey_" + name.
    /// </summary>
    public enum LocalizedTextKey
    {
        CommandClose
    }
}
