/*
 * Splits each selected text box that holds more than one paragraph into one box per paragraph.
 * Each box is a duplicate of the original, placed in an equal slice of the original's height, and
 * then the original is deleted and the new boxes are selected. The command runs only when at least
 * one such box is selected.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.PptApi.Commands;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Commands
{
    /// <summary>
    /// The reverse of CommandTextBoxMerge: splits each selected text box with several paragraphs
    /// into one text box a paragraph, stacked where the box was.
    /// </summary>
    public class CommandTextBoxSplit : CommandCustomBase
    {
        public CommandTextBoxSplit(Container container) : base(container, CommandBaseExtensions.IconId<CommandTextBoxSplit>())
        {
            AfterCommandExecuted += (a, b) => { Utils.TwoPassGC(); };
            ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();
        }

        protected override bool ExecutePrecondition(object value)
        {
            return SplittableTextBoxes().Any();
        }

        protected override void ExecuteCore(object parameter)
        {
            var pptApi = Container.ComponentByType<PptApi.PptApi>();
            pptApi.StartUndo(Title.ToString());
            var parts = new List<Shape>();
            foreach (var shape in SplittableTextBoxes())
            {
                var paragraphs = Paragraphs(shape);
                // The slices are equal: a 120-point box with three paragraphs gives parts 40
                // points tall at offsets 0, 40 and 80.
                float height = shape.Height / paragraphs.Length;
                for (int i = 0; i < paragraphs.Length; i++)
                {
                    // Each part is a copy of the box, so it keeps the box's formatting.
                    var part = shape.Duplicate()[1];
                    part.Left = shape.Left;
                    part.Top = shape.Top + i * height;
                    part.Height = height;
                    part.TextFrame.TextRange.Text = paragraphs[i];
                    parts.Add(part);
                }
                // The original is deleted only after all of its parts exist, because every part
                // reads the original's position and size.
                pptApi.DeleteShape(shape);
            }
            foreach (var part in parts)
            {
                // msoFalse adds each part to the selection instead of replacing it, so all parts
                // from all boxes end up selected together.
                part.Select(MsoTriState.msoFalse);
            }
        }

        private static string[] Paragraphs(Shape shape)
        {
            // Paragraphs in a text range are separated by carriage returns, so text with two of
            // them yields three parts.
            return shape.TextFrame.TextRange.Text.Split('\r');
        }

        private Shape[] SplittableTextBoxes()
        {
            return Container.ComponentByType<PptApi.PptApi>().SelectedShapes()
                .Where(a => a.HasTextFrame == MsoTriState.msoTrue && Paragraphs(a).Length > 1).ToArray();
        }
    }
}
