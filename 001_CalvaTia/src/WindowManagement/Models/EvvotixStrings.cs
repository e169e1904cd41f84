/*
 * Constant texts for the window management: the pane titles, taken from WindowContext's defaults,
 * and its message and step texts.
 */
namespace CalvaTia.WindowManagement.Models
{
    /// <summary>
    /// Pane titles and the names of the window management's logged steps.
    /// </summary>
    public static class EvvotixStrings
    {
        /// <summary>
        /// Bound at compile time to WindowContext's constants, so changing those changes these
        /// titles; the small pane gets the default without a title.
        /// </summary>
        public const string WM_SMALL_PANE_TITLE = WindowContext.DEFAULT_NO_TITLE;
        public const string WM_BIG_PANE_TITLE = WindowContext.DEFAULT_TITLE;

        /// <summary>
        /// {0} takes the size of the pane that was asked for.
        /// </summary>
        public const string MESSAGE_WM_PANE_NOT_FOUND = "No pane of size {0}.";
        public const string MESSAGE_WC_INIT = "WindowContext.Init";
        public const string MESSAGE_WC_EXIT = "WindowContext.Exit";
        public const string MESSAGE_WC_INITVIEWHISTORY = "WindowContext.InitActiveViewHistory";
        public const string MESSAGE_WP_INIT = " WindowPane.Init";
        public const string MESSAGE_WP_EXIT = " WindowPane.Exit";
        public const string MESSAGE_WP_INITVIEW = " WindowPane.InitView";
        public const string MESSAGE_WP_TASKPANE_DELETED = "The task pane has been closed.";
        public const string MESSAGE_WP_HBACK_CANNOT_EXEC = "There is no earlier view to go back to.";
    }
}
