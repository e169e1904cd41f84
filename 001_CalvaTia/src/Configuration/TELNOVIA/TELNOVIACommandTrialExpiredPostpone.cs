/*
 * Postpones the expired-trial notice the way its base command does, and before each execution it
 * marks that notice in app preferences as not to be shown again.
 */
using CalvaTia.Limitations.Commands;
using MelmeTor.Model;

namespace CalvaTia.Configuration.TELNOVIA
{
    public class TELNOVIACommandTrialExpiredPostpone : CommandTrialExpiredPostpone
    {
        public TELNOVIACommandTrialExpiredPostpone(Container container) : base(container)
        {
            BeforeCommandExecuted += (sender, args) => CommandTrialExpiredPostpone.MarkDontShowThisAgain(Container.ComponentByType<MelmeTor.Application.Preferences.AppPreferences>());
        }
    }
}
