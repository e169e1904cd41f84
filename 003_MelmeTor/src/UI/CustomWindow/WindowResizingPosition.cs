using System;

namespace MelmeTor.UI.CustomWindow
{
    /// <summary>
    /// The window edges a resizing thumb moves; a corner combines two, e.g. Left | Top.
    /// </summary>
    [Flags]
    public enum WindowResizingPosition
    {
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8
    }
}
