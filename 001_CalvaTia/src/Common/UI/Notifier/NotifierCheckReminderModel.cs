using MelmeTor.Application.Localization;
using MelmeTor.Application.Preferences;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;

namespace CalvaTia.Common.UI.Notifier
{
    /// <summary>
    /// Reminds to check the presentation, e.g. before it is printed or saved. It offers to run the
    /// check and to never remind again.
    /// </summary>
    public class NotifierCheckReminderModel : WindowModelBase
    {
        /// <summary>
        /// Preference that, once true, keeps every reminder from showing.
        /// </summary>
        public const string PREFERENCE_DONT_SHOW_THIS_AGAIN = "NotifierCheckReminder.DontShowThisAgain";

        public NotifierCheckReminderModel(Container container, CommandBase commandCheck, string name) : base(container)
        {
            Name = name;
            Message = new LocalizedText("NotifierCheckReminder." + name);
            CommandCheck = container.Factory.CreateCallback(container, () =>
            {
                IsVisible.Value = false;
                commandCheck.Execute(null);
            }, commandCheck.Title);
            CommandDontShowAgain = container.Factory.CreateCallback(container, () =>
            {
                container.ComponentByType<AppPreferences>().Set(PREFERENCE_DONT_SHOW_THIS_AGAIN, true);
                IsVisible.Value = false;
            }, new LocalizedText("NotifierCheckReminder.DontShowThisAgain"));
        }

        /// <summary>
        /// The occasion of the reminder, e.g. print or save.
        /// </summary>
        public string Name { get; private set; }

        public LocalizedText Message { get; private set; }

        public CommandBase CommandCheck { get; private set; }

        public CommandBase CommandDontShowAgain { get; private set; }
    }
}
