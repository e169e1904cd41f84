/*
 * A command with an empty execute body that carries the trial-expired "don't show again"
 * preference. MarkDontShowThisAgain stores true under that key, and IsDontShowThisAgain reads it
 * back, returning false when it was never set. CommandLimitations exempts this type from the
 * cancel handler it attaches to the trial-expired dialog's commands.
 */
namespace CalvaTia.Limitations.Commands
{
    using MelmeTor.Application.Preferences;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    public class CommandTrialExpiredPostpone : CommandCustomBase
    {
        #region Public Constructors

        public CommandTrialExpiredPostpone(Container container)
            : base(container)
        { }

        #endregion Public Constructors

        #region Public Methods

        public static void MarkDontShowThisAgain(AppPreferences preferences)
        {
            preferences.Set(PREFERENCE_TRIAL_EXPIRED_DONT_SHOW_AGAIN, true);
        }

        public static bool IsDontShowThisAgain(AppPreferences preferences)
        {
            return preferences.Get(PREFERENCE_TRIAL_EXPIRED_DONT_SHOW_AGAIN, false);
        }

        #endregion Public Methods

        #region Public Properties

        public static string PREFERENCE_TRIAL_EXPIRED_DONT_SHOW_AGAIN = Consts.APP_PREFERENCES_LIMITATION_TRIAL_EXPIRED_DONT_SHOW_AGAIN;

        /// <summary>
        /// Looked up from the container on every access rather than cached.
        /// </summary>
        public AppPreferences Preferences
        {
            get { return Container.ComponentByType<AppPreferences>(); }
        }

        #endregion Public Properties

        #region Protected Methods

        protected override void ExecuteCore(object parameter)
        {
        }

        #endregion Protected Methods
    }
}
