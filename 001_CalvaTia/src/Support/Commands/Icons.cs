namespace CalvaTia.Support.Commands
{
  /// <summary>
  /// Ids of the icons of the support commands.
  /// </summary>
  public static class Icons
  {
    public const string BookHelp = "BookHelp";
    public const string BookSearch = "BookSearch";
    public const string Earth = "Earth";
    public const string EmailEdit = "EmailEdit";
    public const string VideoClip = "VideoClip";
  }
}
