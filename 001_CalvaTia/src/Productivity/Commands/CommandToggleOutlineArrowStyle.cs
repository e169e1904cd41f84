/*
 * Reads the first selected shape's arrowheads as one style, picks the next style from the user's
 * preferred list, and writes that style to every selected shape. A mixed selection therefore
 * settles on a single style in one step.
 */
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Commands;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
    /// <summary>
    /// Steps the arrowheads of the selected lines through the arrow styles chosen in the settings
    /// (none, head, tail, both), beginning after the first line's current style.
    /// </summary>
    public class CommandToggleOutlineArrowStyle : CommandCustomBase
    {
        public CommandToggleOutlineArrowStyle(Container container)
            : base(container, CommandBaseExtensions.IconId<CommandToggleOutlineArrowStyle>())
        {
            Container.ResolveDependencies(this);
            ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();
        }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        [Inject]
        public Productivity Productivity { get; set; }

        protected override void ExecuteCore(object value)
        {
            var shapes = PptApi.SelectedShapes().ToArray();
            // Only the first shape decides the current style, and the other shapes are overwritten
            // whatever arrowheads they had.
            var line = shapes.First().Line;
            var current = new LineArrowStyle(line.BeginArrowheadStyle, line.BeginArrowheadWidth, line.BeginArrowheadLength,
                                             line.EndArrowheadStyle, line.EndArrowheadWidth, line.EndArrowheadLength);
            var styles = Productivity.OutlineSettingsArrowStyles.Preferences.Select(p => p.ValueT).ToArray();
            var next = styles.NextOrFirst(current);

            // The undo step opens after all reads and just before the first change, so every
            // property of every shape undoes together.
            PptApi.StartUndo(Title.ToString());
            foreach (var shape in shapes)
            {
                // Style, width and length are set for both heads, so each shape takes on the
                // chosen style in full.
                shape.Line.BeginArrowheadStyle = next.BeginArrowheadStyle;
                shape.Line.BeginArrowheadWidth = next.BeginArrowheadWidth;
                shape.Line.BeginArrowheadLength = next.BeginArrowheadLength;
                shape.Line.EndArrowheadStyle = next.EndArrowheadStyle;
                shape.Line.EndArrowheadWidth = next.EndArrowheadWidth;
                shape.Line.EndArrowheadLength = next.EndArrowheadLength;
            }
        }
    }
}
