/*
 * With an online license, rebuilds the commands of the trial-expired model: a request-license
 * command first, then a postpone command only if a license has already been requested. Without an
 * online license the commands are left as they were, and unconfiguring only logs.
 */
using CalvaTia.Limitations.Models;
using MelmeTor;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.TELNOVIA
{
    public class TELNOVIAModelTrialExpiredConfigurator: BaseConfigurator<ModelTrialExpired>
    {
        public TELNOVIAModelTrialExpiredConfigurator()
        {
        }

        protected override void ConfigureImpl(Container container, ModelTrialExpired target)
        {
            Logger.Debug(Utils.CurrentMethod());
            var limitations = CalvaTia.Configuration.TELNOVIA.TELNOVIA.HasOnlineLicense(container);
            if (limitations)
            {
                target.Commands.Clear();
                // The list was just cleared, so inserting at 0 places the request command first,
                // ahead of the optional postpone command.
                target.Commands.Insert(0, container.Factory.Create<TELNOVIACommandRequestLicense>(container));
                if (container.ComponentByType<CalvaTia.Limitations.Limitations>().LicenseState.Requested.Value)
                {
                    target.Commands.Add(container.Factory.Create<TELNOVIACommandTrialExpiredPostpone>(container));
                }
            }
        }

        protected override void UnconfigureImpl(Container container)
        {
            Logger.Debug(Utils.CurrentMethod());
        }
    }
}
