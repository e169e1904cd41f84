/*
 * Proofing rule that, for each node it processes, emits one warning about the presentation agenda,
 * taking the presentation from the node's Presentation property. The warning text comes from the
 * rule configuration. Its commands are a fix, which looks up and runs the agenda update command,
 * and a hide command. When a title placeholder sits on a slide with an agenda layout name, that
 * shape is attached under the warning as a shape node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;
using MelmeTor.Model;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Model.Commands;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Processors;
using MelmeTor.Math;
using MelmeTor.Extensions;
using CalvaTia.Agenda.Models;
using CalvaTia.Agenda.Commands;

namespace CalvaTia.Proofing.Rules
{
    public partial class RuleUpdateAgenda : RuleProcessor
    {
        public RuleUpdateAgenda(Container container) :
            base(container)
        {
        }

        /// <summary>
        /// Public, static and writable, so every instance shares one value; when it is false,
        /// ContainingPresentationHasSections returns false for any shape.
        /// </summary>
        public static bool SupportsAgenda = true;

        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            yield return CreateWarning(node.GetProperty<PresentationWrapper>("Presentation") as IPresentation);
        }

        private WarningNode CreateWarning(
            IPresentation node)
        {
            var warningNode = new WarningNode(Container, this);
            warningNode.Message = Config.Title.Value;
            // The validity check always returns true, so this rule never marks the warning as
            // resolved.
            warningNode.IsValidFunc = () => true;

            warningNode.AddCommand(warningNode.CreateCommandsWrapper(warningNode.CreateFixCommand(
                                                                    this.CommandsAgendaUpdate, CommandCaptions.Fix())));
            warningNode.AddCommand(warningNode.CreateHideCommand());

            var shapeWrapper = FindAgendaShape(node);
            if (MelmeTor.Utils.IsNotNull(shapeWrapper))
                warningNode.AddNode(new ShapeNode(this.Container, shapeWrapper));
            return warningNode;
        }

        private static IShape FindAgendaShape(IPresentation node)
        {
            // Picks the first title placeholder on a slide whose custom layout name counts as an
            // agenda name; FirstOrDefault gives null when none match, and then no shape node is
            // added.
            var agendaShape = (from shape in node.SlideShapes
                               where shape.CustomLayoutName.IsAgendaLayoutName() &&
                                     shape.ShapeType == Office.MsoShapeType.msoPlaceholder
                               where shape.PlaceholderType == PowerPoint.PpPlaceholderType.ppPlaceholderTitle
                               select shape).FirstOrDefault();
            return agendaShape;
        }

        /// <summary>
        /// True only when agenda support is on, the shape is a ShapeWrapper, its presentation has
        /// at least one section, and some slide uses an agenda-named custom layout.
        /// </summary>
        private Boolean ContainingPresentationHasSections(IShape shape)
        {
            if (SupportsAgenda && shape is ShapeWrapper)
            {
                var containingPresentation = (shape as ShapeWrapper).Presentation;
                if (containingPresentation.SectionProperties.Count > 0)
                    return containingPresentation.Slides.Cast<PowerPoint.Slide>().Any(sl => sl.CustomLayout.Name.IsAgendaLayoutName());
                // nevadi ze se ctou slide layouty, je to nutne aby rozpoznal, ze je to sekce s agendou 
                // (ta je ale jako sekce powerpointu jinak oznacena)
                else return false;
            }
            else return false;
        }

        private void CommandsAgendaUpdate()
        {
            // Resolves the agenda update command from the document's container and executes it
            // with a null parameter.
            var command = ((this.Document as IDocument).Container).CommandByType<CommandAgendaUpdate>();
            ((CommandBase)command).Execute(null);
        }
    }
}
