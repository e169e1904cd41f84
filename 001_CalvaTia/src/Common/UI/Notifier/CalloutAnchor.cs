/*
 * The side of its target a callout attaches to; Center is the zero default.
 */
namespace CalvaTia.Common.UI.Notifier
{
    public enum CalloutAnchor
	{
        Center,
        Left,
        Top,
        Right,
        Bottom
    }
}
