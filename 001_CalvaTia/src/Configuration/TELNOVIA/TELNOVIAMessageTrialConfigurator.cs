/*
 * For an online license, replaces all of the trial message's commands with a single
 * request-license command. Otherwise the message keeps the commands it already has. Unconfiguring
 * only logs.
 */
using CalvaTia.Limitations.Messages;
using MelmeTor;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.TELNOVIA
{
    public class TELNOVIAMessageTrialConfigurator: BaseConfigurator<MessageTrial>
    {
        public TELNOVIAMessageTrialConfigurator()
        {
        }

        protected override void ConfigureImpl(Container container, MessageTrial target)
        {
            Logger.Debug(Utils.CurrentMethod());
            var limitations = CalvaTia.Configuration.TELNOVIA.TELNOVIA.HasOnlineLicense(container);
            if (limitations)
            {
                // Cleared first so that the request command ends up as the only entry.
                target.Commands.Clear();
                target.Commands.Add(container.Factory.Create<TELNOVIACommandRequestLicense>(container));
            }
        }

        protected override void UnconfigureImpl(Container container)
        {
            Logger.Debug(Utils.CurrentMethod());
        }
    }
}
