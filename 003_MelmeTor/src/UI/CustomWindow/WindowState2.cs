namespace MelmeTor.UI.CustomWindow
{
    /// <summary>
    /// WindowState extended by the snapped states, in which a normal window fills the left or
    /// right half of the work area. Normal is the default value.
    /// </summary>
    public enum WindowState2
    {
        Normal,
        Minimized,
        Maximized,
        SnappedLeft,
        SnappedRight
    }
}
