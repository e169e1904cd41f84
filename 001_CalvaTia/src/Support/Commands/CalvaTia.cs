using MelmeTor.Application.Preferences;

namespace CalvaTia.Support.Commands
{
  /// <summary>
  /// Names of the fields of a problem report: the query names of the report form, the preference
  /// keys that hold the environment, and the form's address.
  /// </summary>
  public static class CalvaTia
  {
    // Query names of the report form.
    public const string appVersion = "appVersion";
    public const string powerpointVersion = "powerpointVersion";
    public const string systemlanguage = "systemlanguage";
    public const string os = "os";
    public const string exception = "exception";

    // Separators: version and release tier; message and stack trace.
    public const string branchRelease = "-";
    public const string exception_stacktrace = "\n";

    // Preference keys that the start-up and the installer fill.
    public const string install_backend_name = "InstallBackendName";
    public const string system_language = "SystemLanguage";
    public const string system_os = "SystemOs";

    /// <summary>
    /// The built-in preference that holds the report form's address, up to where the query
    /// begins (for example ending in "?").
    /// </summary>
    public const string PREFERENCE_REPORT_A_PROBLEM_ADDRESS = "ReportAProblemAddress";

    /// <summary>
    /// The report form's address from the built-in preferences; empty when none is set.
    /// </summary>
    public static string emailMessage
    {
      get { return AppPreferences.CreatePreferencesBuiltIn().Get(PREFERENCE_REPORT_A_PROBLEM_ADDRESS, string.Empty); }
    }
  }
}
