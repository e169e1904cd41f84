/*
 * Lets the user pick an XML file and replaces the document's processor tree with the nodes parsed
 * from its whole text. An empty path, as from a cancelled dialog, does nothing.
 */
using System.IO;
using CalvaTia.TemplateChanger.Models;
using CalvaTia.TemplateChanger.Processors;
using MelmeTor.Model;
using MelmeTor.UI;

namespace CalvaTia.TemplateChanger.Commands
{
    public class CommandTemplateChangerLoadXml : CommandTemplateChangerXmlBase
    {
        public CommandTemplateChangerLoadXml(Container container) : base(container)
        {
        }

        protected override void ExecuteCore(object value)
        {
            string str = Container.Factory.Create<FileDialogChooser>().ChooseReadXML();
            if (!string.IsNullOrEmpty(str))
            {
                UpdateProcessorRoot(ProcessorNode.ProcessorDeserialize(Container, File.ReadAllText(str)));
            }
        }
    }
}
