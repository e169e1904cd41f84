/*
 * A nameless design entry whose command comes from the container factory; selecting it runs that
 * command instead of rebuilding slides.
 */
using CalvaTia.TemplateChanger.Commands;
using MelmeTor.Model;

namespace CalvaTia.TemplateChanger.Models
{
	public class MasterFromFile : Master
	{
		public MasterFromFile()
		{
		}

		public MasterFromFile(Container container, TemplateChangerDocument md)
		{
			CommandSelectTemplate = container.Factory.Create<CommandChooseTemplateFromFile>(container, md);
		}
	}
}
