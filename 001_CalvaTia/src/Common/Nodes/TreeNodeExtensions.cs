/*
 * Extension helpers that collect the shapes and text runs reachable from a tree node, plus message
 * types that carry a task command and its phase, with subclasses marking whether they are sent
 * before or after the command.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Comparer;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Nodes
{
    public static class TreeNodeExtensions
    {
        public static void Update(this IEnumerable<IShape> shapes)
        {
            foreach (var shape in shapes)
                shape.Update();
        }

        public static IShape FirstShape(this TreeNode node)
        {
            // Throws when no ShapeNode is found under the node, since First is used without a
            // default.
            return node.AllNodes().OfType<ShapeNode>().First().Shape;
        }

        public static IEnumerable<IShape> CollectShapes(this TreeNode node)
        {
            var fromTextRunNode = node.AllNodes().OfType<TextRunNode>().Select(shapeSearchNode => shapeSearchNode.TextRun.TextFrame.Shape);
            var fromShapeNode = node.AllNodes().OfType<ShapeNode>().Select(shapeSearchNode => shapeSearchNode.Shape);
            // Shapes of run nodes come first, then shapes of shape nodes; Distinct uses the
            // shapes' default equality, so a shape holding several runs appears once.
            return fromTextRunNode.Concat(fromShapeNode).Distinct();
        }

        public static IEnumerable<TextRun> CollectTextRuns(this TreeNode node)
        {
            // Duplicates are removed by reference, so distinct run objects that compare equal are
            // all kept.
            return (from a in node.AllNodes().OfType<TextRunNode>() select a.TextRun).Distinct(Singleton<ReferenceEqualityComparer<TextRun>>.Instance);
        }
    }

    public class TreeNodeTaskCommandMessage : TreeNodeMessage
    {
        CommandTaskBase command;
        TaskPhase phase;

        public TreeNodeTaskCommandMessage() : base(null)
        {

        }

        public CommandTaskBase Command { get { return command; } set { command = value; } }
        public TaskPhase Phase { get { return phase; } set { phase = value; } }
    }

    /// <summary>
    /// The subclasses add no members; only their type tells whether the message is sent before or
    /// after the command.
    /// </summary>
    public class TreeNodeBeforeTaskCommandMessage : TreeNodeTaskCommandMessage
    {
        
    }

    public class TreeNodeAfterTaskCommandMessage : TreeNodeTaskCommandMessage
    {
        
    }
}
