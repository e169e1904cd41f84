/*
 * Does nothing when configured against a SlideProof. Its only effect comes on unconfigure, where
 * it calls RestartTrial on the container's Limitations component.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Limitations;

namespace CalvaTia.Configuration.Configurators
{
	public class CreateTrialSerialOnUnconfigure : BaseConfigurator<SlideProof>
	{
    public CreateTrialSerialOnUnconfigure()
    {
    }

    protected override void ConfigureImpl(Container container, SlideProof target)
    {
    }

    protected override void UnconfigureImpl(Container container)
    {
      container.ComponentByType<Limitations.Limitations>().RestartTrial();
    }
	}
}
