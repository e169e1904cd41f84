namespace MelmeTor.UI.ViewManager
{
    /// <summary>
    /// Where WindowBase.Align puts a window vertically; None leaves it where it is.
    /// </summary>
    public enum WindowAlignmentVertical
    {
        None,
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// Where WindowBase.Align puts a window horizontally; None leaves it where it is.
    /// </summary>
    public enum WindowAlignmentHorizontal
    {
        None,
        Left,
        Center,
        Right
    }
}
