/*
 * When configured against a WindowContext, activates the ribbon named at construction on the
 * container's Ribbon component; unconfiguring does nothing, so that ribbon stays active.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Ribbon;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.Configuration.Configurators
{
	public class ActivateRibbonOnNewWindow : BaseConfigurator<WindowContext>
	{
    public string RibbonName { get; private set; }

    public ActivateRibbonOnNewWindow(string ribbonName)
		{
      RibbonName = ribbonName;
		}

		protected override void ConfigureImpl(Container container, WindowContext target)
		{
			container.ComponentByType<Ribbon.Ribbon>().ActivateRibbon(RibbonName);
		}

		protected override void UnconfigureImpl(Container container)
		{
		}
	}
}
