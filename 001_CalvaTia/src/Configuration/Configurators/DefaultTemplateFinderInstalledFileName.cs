/*
 * Sets a TemplateFinder's InstalledFileName to the file name passed at construction. Unconfiguring
 * does not restore the earlier value.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Common.Models;

namespace CalvaTia.Configuration.Configurators
{
	public class DefaultTemplateFinderInstalledFileName : BaseConfigurator<TemplateFinder>
	{
    public string FileName { get; set; }

    public DefaultTemplateFinderInstalledFileName(string filename)
    {
      FileName = filename;
    }

    protected override void ConfigureImpl(Container container, TemplateFinder target)
    {
      target.InstalledFileName = FileName;
    }

    protected override void UnconfigureImpl(Container container)
    {
    }
	}
}
