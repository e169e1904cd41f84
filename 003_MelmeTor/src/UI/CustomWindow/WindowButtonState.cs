namespace MelmeTor.UI.CustomWindow
{
    /// <summary>
    /// State of a title bar button: Normal is shown and enabled, Disabled shown and greyed,
    /// None collapsed.
    /// </summary>
    public enum WindowButtonState
    {
        Normal,
        Disabled,
        None
    }
}
