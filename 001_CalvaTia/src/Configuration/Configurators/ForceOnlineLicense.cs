/*
 * On configure, deactivates Limitations if its current serial is an offline license; unconfiguring
 * does nothing.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Limitations;

namespace CalvaTia.Configuration.Configurators
{
	public class ForceOnlineLicense : BaseConfigurator<Limitations.Limitations>
	{
    public ForceOnlineLicense()
    {
    }

    protected override void ConfigureImpl(Container container, Limitations.Limitations target)
    {
      // The null check comes first, so a missing serial skips deactivation; otherwise Deactivate
      // runs through the base Delay callback.
      if (MelmeTor.Utils.IsNotNull(target.Serial.Value) && target.Serial.Value.IsOfflineLicense)
        Delay(container, () => target.Deactivate());
    }

    protected override void UnconfigureImpl(Container container)
    {
    }
	}
}
