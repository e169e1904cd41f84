using CalvaTia.Limitations;
using CalvaTia.Limitations.Models;

using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    /// <summary>
    /// Removes the trial message "Continue?", which is displayed at the end of the trial period. 
    /// This means that SlideProof will go into the UnlimitedState after the trial period.
    /// </summary>
    public class RemoveTrialInfoMessage : BaseConfigurator<Limitations.Limitations>
    {
        public RemoveTrialInfoMessage() { }

        /// <summary>
        /// Starts the unlocked state right away, then switches to the next state only after the
        /// delay.
        /// </summary>
        protected override void ConfigureImpl(Container container, Limitations.Limitations target)
        {
            container.Factory.Create<StateUnlocked>(target).Start();

            Delay(container, () =>
                target.SwitchToNextState());
        }

        protected override void UnconfigureImpl(Container container)
        {
            // Unconfigure only asks the component to move to its next state again; it does not
            // stop the unlocked state.
            container.ComponentByType<Limitations.Limitations>().SwitchToNextState();
        }
    }
}
