/*
 * Marks Limitations as registered when configured. On unconfigure, IsRegistered is reset to
 * whatever IsRegisteredDefault returns, not to the value it held before configuring.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Limitations;

namespace CalvaTia.Configuration.Configurators
{
	public class DisableEmailRegistration : BaseConfigurator<Limitations.Limitations>
	{
    public DisableEmailRegistration()
    {
    }

    protected override void ConfigureImpl(Container container, Limitations.Limitations target)
    {
      target.IsRegistered.Value = true;
    }

    protected override void UnconfigureImpl(Container container)
    {
      var limitations = container.ComponentByType<Limitations.Limitations>();
      limitations.IsRegistered.Value = limitations.IsRegisteredDefault();
    }
	}
}
