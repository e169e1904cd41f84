namespace MelmeTor.UI.TaskbarNotifier
{
    /// <summary>
    /// Where a notifier is placed: at one of the four corners of the work area, at the user's own
    /// offsets (Custom), or next to the mouse pointer (Mouse).
    /// </summary>
    public enum ScreenCorner
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Custom,
        Mouse
    }

    public static class ScreenCornerUtils
    {
        public static ScreenCorner Create(bool left, bool top)
        {
            return top
                ? (left ? ScreenCorner.TopLeft : ScreenCorner.TopRight)
                : (left ? ScreenCorner.BottomLeft : ScreenCorner.BottomRight);
        }

        public static bool IsLeft(ScreenCorner corner)
        {
            return corner == ScreenCorner.TopLeft || corner == ScreenCorner.BottomLeft;
        }

        public static bool IsTop(ScreenCorner corner)
        {
            return corner == ScreenCorner.TopLeft || corner == ScreenCorner.TopRight;
        }
    }
}
