/*
 * Shows the document's processor tree as editable XML in a dialog. When the user confirms with
 * Yes, it replaces the tree with the parsed edit. The tree is serialized to an XDocument and
 * wrapped for editing, and the edited text is read back from that same wrapper.
 */
using System.Xml.Linq;
using CalvaTia.TemplateChanger.Models;
using CalvaTia.TemplateChanger.Processors;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Model;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.TemplateChanger.Commands
{
    public class CommandTemplateChangerEditXml : CommandTemplateChangerXmlBase
    {
        public CommandTemplateChangerEditXml(Container container) : base(container)
        {
        }

        protected override void ExecuteCore(object value)
        {
            XDocument result = ProcessorNode.ProcessorSerialize(Container, DocumentProcessorRoot);
            XDocumentString docStr = new XDocumentString(Container, result);

            MessageBoxModel model = CreateXmlEditorMessageBox(docStr);
            Container.ComponentByType<ViewRegistry>().Show(model, WindowShowMode.Dialog);
            // Pressed is read once Show returns; any other answer leaves the tree unchanged.
            if (model.Pressed == MessageBoxModel.Button.Yes)
            {
                ProcessorNode node = ProcessorNode.ProcessorDeserialize(Container, docStr.Xml.Value);
                UpdateProcessorRoot(node);
            }
        }

        public MessageBoxModel CreateXmlEditorMessageBox(XDocumentString xml)
        {
            // Yes and No are the only buttons, and the width is capped at 800.
            MessageBoxModel messageBox = new MessageBoxModel(Container, new LocalizedText("Xml Processors"), new LocalizedText(string.Empty), xml, MessageBoxModel.Button.Yes, MessageBoxModel.Button.No)
            {
                IgnoreCommands = { Value = true },
                MaxWidth = { Value = 800 }
            };
            return messageBox;
        }
    }
}
