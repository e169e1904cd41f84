/*
 * Turns shape-to-fit-text auto size on or off for the selected shapes that have a text frame.
 * Shapes without a text frame are ignored, both when the checked state is read and when it is set.
 */
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.PptApi.Commands;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Commands
{
    /// <summary>
    /// Turns on or off that the selected text boxes grow with their text; checked while every
    /// selected text box does.
    /// </summary>
    public class CommandToggleAutoFit : CommandCustomOnOff
    {
        public CommandToggleAutoFit(Container container)
            : base(container, CommandBaseExtensions.IconId<CommandToggleAutoFit>())
        {
            Container.ResolveDependencies(this);
            ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();
        }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        private Shape[] TextShapes()
        {
            return PptApi.SelectedShapes().Where(s => s.HasTextFrame == MsoTriState.msoTrue).ToArray();
        }

        protected override bool GetIsChecked()
        {
            var shapes = TextShapes();
            // An empty set reports unchecked rather than the vacuous true of All, and a single box
            // that does not autosize leaves the toggle unchecked.
            return shapes.Any() && shapes.All(s => s.TextFrame2.AutoSize == MsoAutoSize.msoAutoSizeShapeToFitText);
        }

        protected override void SetIsChecked(bool value)
        {
            // The undo step opens before the loop so that changes to every box undo together.
            PptApi.StartUndo(Title.ToString());
            foreach (var shape in TextShapes())
            {
                // Unchecking turns auto size off entirely rather than choosing the shrink-text
                // option.
                shape.TextFrame2.AutoSize = value ? MsoAutoSize.msoAutoSizeShapeToFitText : MsoAutoSize.msoAutoSizeNone;
            }
        }
    }
}
