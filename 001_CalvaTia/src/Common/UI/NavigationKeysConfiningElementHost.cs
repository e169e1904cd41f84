using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace CalvaTia.Common.UI
{
    /// <summary>
    /// Hosts the WPF pane in the task pane and keeps the navigation keys (arrows, Tab, Home, End,
    /// Page Up and Page Down) for the pane, so the host window does not take them.
    /// </summary>
    public class NavigationKeysConfiningElementHost : ElementHost
    {
        protected override bool IsInputKey(Keys keyData)
        {
            return IsNavigationKey(keyData & Keys.KeyCode) || base.IsInputKey(keyData);
        }

        internal static bool IsNavigationKey(Keys key)
        {
            switch (key)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Tab:
                case Keys.Home:
                case Keys.End:
                case Keys.PageUp:
                case Keys.PageDown:
                    return true;
                default:
                    return false;
            }
        }
    }
}
