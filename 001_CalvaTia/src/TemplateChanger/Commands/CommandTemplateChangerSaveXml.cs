/*
 * Lets the user pick a target file and writes the document's processor tree there as XML. The
 * current version is appended to the document before saving, and an empty path skips writing.
 */
using System.IO;
using CalvaTia.Common.Xml;
using CalvaTia.TemplateChanger.Models;
using CalvaTia.TemplateChanger.Processors;
using MelmeTor.Model;
using MelmeTor.UI;

namespace CalvaTia.TemplateChanger.Commands
{
    public class CommandTemplateChangerSaveXml : CommandTemplateChangerXmlBase
    {
        public CommandTemplateChangerSaveXml(Container container) : base(container)
        {
        }

        protected override void ExecuteCore(object value)
        {
            string str = Container.Factory.Create<FileDialogChooser>().ChooseWriteXML();
            if (!string.IsNullOrEmpty(str))
            {
                var xmlDoc= ProcessorNode.ProcessorSerialize(Container, DocumentProcessorRoot);
                XDocumentExtensions.AppendCurrentVersion(xmlDoc);
                xmlDoc.Save(str);
            }
        }
    }
}
