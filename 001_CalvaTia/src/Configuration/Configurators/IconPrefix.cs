/*
 * Sets an IconLoader's Prefix to the string given at construction. The value stays after
 * unconfiguring because UnconfigureImpl is empty.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Ribbon.Models;

namespace CalvaTia.Configuration.Configurators
{
	public class IconPrefix : BaseConfigurator<IconLoader>
	{
	  public string Prefix { get; private set; }

    public IconPrefix(string prefix)
    {
      this.Prefix = prefix;
    }

    protected override void ConfigureImpl(Container container, IconLoader target)
    {
      target.Prefix = Prefix;
    }

    protected override void UnconfigureImpl(Container container)
    {
    }
	}
}
