/*
 * Turns off a DefaultContent target by setting its IsEnabled to false; unconfiguring leaves it
 * disabled.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Library.Models;

namespace CalvaTia.Configuration.Configurators
{
	public class DisableLibraryDefaultContent : BaseConfigurator<DefaultContent>
	{
    public DisableLibraryDefaultContent()
    {
    }

    protected override void ConfigureImpl(Container container, DefaultContent target)
    {
      target.IsEnabled.Value = false;
    }

    protected override void UnconfigureImpl(Container container)
    {
    }
	}
}
