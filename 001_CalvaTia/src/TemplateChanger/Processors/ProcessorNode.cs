using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MelmeTor.Application.Resources;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.TemplateChanger.Processors
{
    /// <summary>
    /// Ein ProcessorNode bündelt mehrere Prozessoren, sodass ein einziger Prozessor einen Transformationsablauf abbilden kann.
    /// </summary>
    /// <example>Ausgehend von einer Menge von Standards/Templates, zum Beispiel
    /// "Der Standard Projektinhalte soll in die Menge Inhalte integriert werden. Anschließend soll der Standard Projektinhalte,
    /// der Standard Didaktikkonzept und der Standard Coaching verändert werden, sodass sie der Eigenschaft Work/MorphModel entsprechen.",
    /// lassen sich die einzelnen Schritte als Prozessoren definieren. Ein Prozessornode fasst diese dann zusammen zu einer Menge an Prozessoren,
    /// die das Gesamtverhalten der Standardsetzung abbildet.
    /// </example>
    public class ProcessorNode : ProcessorBase
    {
        /// <summary>
        /// Child processors run in a fixed order: ProcessBefore in list order, ProcessAfter in
        /// reverse.
        /// </summary>
        public ProcessorNode(Container container)
            : base(container)
        {
        }

        public static IEnumerable<TreeNode> LoadProcessors(Container container, string name)
        {
            // The resource name is given without its extension; ".xml" is appended.
            var root = container.ComponentByType<Resources>().LoadXML(name + ".xml").Root;
            return XmlSerializer.FromXml<ProcessorNode>(container, root).ClearNode();
        }

        /// <summary>
        /// A child that the incoming processor says it replaces is removed first, so each kind of
        /// setting appears at most once.
        /// </summary>
        public void AddOrReplaceNodeRange(IEnumerable<TreeNode> processors)
        {
            foreach (var node in processors.ToEnumerable<ProcessorBase>(false))
            {
                var processor = ChildrenOfType<ProcessorBase>().FirstOrDefault(a => a.IsReplaceable(node));

                if (processor.IsNotNull())
                {
                    RemoveNode(processor);
                }

                // The new processor is always appended to the end, so it becomes the last child
                // and runs first in ProcessAfter.
                base.AddNode(node);
            }
        }

        public override void ProcessBeforeCore(IEnumerable<IShape> shapes)
        {
            foreach (var processor in ChildrenOfType<IProcessor>())
            {
                processor.ProcessBefore(shapes);
            }
        }

        public override void ProcessAfterCore(IEnumerable<Transformation<IShape>> shapes)
        {
            // Wir iterieren hier nach hinten, da der letzte Prozessor am wichtigsten ist
            foreach (var processor in ChildrenOfType<IProcessor>().Reverse())
            {
                // Every child receives the same transformation sequence, so later children see
                // shapes that earlier children deleted or changed.
                processor.ProcessAfter(shapes);
            }
        }

        public static XDocument ProcessorSerialize(Container container, ProcessorNode processor)
        {
            return new XDocument(XmlSerializer.ToXml(processor, container));
        }

        public static ProcessorNode ProcessorDeserialize(Container container, string text)
        {
            return XmlSerializer.FromXml<ProcessorNode>(container, text);
        }
    }
}
