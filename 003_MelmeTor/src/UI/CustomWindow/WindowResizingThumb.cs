/*
 * Reads and writes the WindowResizingPosition that a resizing thumb keeps in its
 * m_resizingPosition field; the setter replaces it without any check.
 */
namespace MelmeTor.UI.CustomWindow
{
    public partial class WindowResizingPanel
    {
        private sealed partial class WindowResizingThumb
        {
            public void setResizingPosition(WindowResizingPosition position)
            {
                m_resizingPosition = position;
            }

            public WindowResizingPosition getResizingPosition()
            {
                return m_resizingPosition;
            }
        }
    }
}
