/*
 * Shared base for the XML commands, giving them the document's processor root and a way to swap
 * its contents.
 */
using CalvaTia.TemplateChanger.Models;
using CalvaTia.TemplateChanger.Processors;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.TemplateChanger.Commands
{
    public abstract class CommandTemplateChangerXmlBase : CommandCustomBase
    {
        public CommandTemplateChangerXmlBase(Container container) : base(container)
        {
        }

        /// <summary>
        /// The root instance is kept and refilled rather than replaced, so anything holding
        /// ProcessorRoot sees the new tree. Whatever ClearNode returns from the incoming node is
        /// what gets added.
        /// </summary>
        public void UpdateProcessorRoot(ProcessorNode node)
        {
            ProcessorNode documentProcessorRoot = DocumentProcessorRoot;
            documentProcessorRoot.ClearNode();
            documentProcessorRoot.AddNodeRange(node.ClearNode());
        }

        public ProcessorNode DocumentProcessorRoot
        {
            get { return Container.ComponentByType<TemplateChangerDocument>().ProcessorRoot; }
        }
    }
}
