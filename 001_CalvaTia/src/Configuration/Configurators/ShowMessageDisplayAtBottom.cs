using MelmeTor;
using MelmeTor.Application.Messages;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    /// <summary>
    /// Makes the MessageDisplay of the UiHub show its messages at the bottom of its window.
    /// </summary>
    public class ShowMessageDisplayAtBottom : BaseConfigurator<MessageDisplay>
    {
        public ShowMessageDisplayAtBottom() { }

        protected override void ConfigureImpl(Container container, MessageDisplay target)
        {
            target.ShowAtBottom.Value = true;
        }

        protected override void UnconfigureImpl(Container container)
        {
            // Reaches the MessageDisplay through the UiHub rather than through the target that was
            // configured.
            container.ComponentByType<UiHub.UiHub>().Display.ShowAtBottom.Value = false;
        }
    }
}
