/*
 * On configure, appends the modifiers given at construction to a Ribbon's Modifiers list;
 * unconfiguring leaves them there.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Ribbon;
using CalvaTia.Ribbon.Interfaces;

namespace CalvaTia.Configuration.Configurators
{
	public class AddRibbonModifier : BaseConfigurator<Ribbon.Ribbon>
	{
		public IRibbonModifier[] RibbonModifiers { get; private set; }
	 
    /// <summary>
    /// Because of params, callers can pass any number of modifiers, and passing none adds nothing.
    /// </summary>
    public AddRibbonModifier(params IRibbonModifier[] ribbonModifiers)
		{
			RibbonModifiers = ribbonModifiers;
		}

		protected override void ConfigureImpl(Container container, Ribbon.Ribbon target)
		{
			target.Modifiers.AddRange(RibbonModifiers);
		}

		protected override void UnconfigureImpl(Container container)
		{
		}
	}
}
