using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Agenda.Interfaces;
using CalvaTia.PptApi.Extensions;
using PPT = Microsoft.Office.Interop.PowerPoint;
using MSO = Microsoft.Office.Core;
using MelmeTor.Extensions;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Agenda.Models
{
    /// <summary>
    /// Abstracts away a PPT shape to help with agenda processing.
    /// </summary>
    public class AgendaShape : IAgendaShape
    {
        /// <summary>
        /// Shapes hidden after filling a row are collected here and deleted only in Commit, so the
        /// row layout can still measure them while SetTextsFromEntry runs.
        /// </summary>
        private List<PPT.Shape> mTempTextShapes = new List<PPT.Shape>();

        /// <summary>
        /// With duplicate set, the wrapper owns a fresh copy of the template, and the template
        /// itself is left untouched for later rows.
        /// </summary>
        public AgendaShape(PPT.Shape shape, bool duplicate)
        {
            if (duplicate)
            {
                Shape = shape.Duplicate()[1];
            }
            else
            {
                Shape = shape;
            }

            Top = Shape.Top;

            // Position of avatar template.
            PPT.Shape avatar = ShapesWithTags()
                                   .FirstOrDefault(a => a.ShapeText().ContainsIgnoreCase(TEXT_TAG));

            // Every agenda shape must carry the first field tag. Its vertical center is the anchor
            // used for row spacing, so a shape without it cannot be placed.
            ThrowUtils.ThrowIfNull<InvalidOperationException>(avatar, Shape.Name + " does not have a " + TEXT_TAG + " tag.");

            // For example, a tag shape at Top 100 with Height 20 gives an anchor of 110.
            PositionCenterY = avatar.Top + avatar.Height / 2;
        }

        /// <summary>
        /// The first entry of Fields.ALL is treated as the text tag that marks the anchor shape.
        /// </summary>
        public static string TEXT_TAG = Models.Fields.ALL.First().Tag;

        /// <summary>
        /// Replaces <see cref="Fields"/> tags with <see cref="AgendaEntry"/> data.
        /// </summary>
        /// <param name="settings">Needed to decide whether the tags of avatar or abbreviation are shown.</param>
        /// <param name="presentation">Needed to configure hyperlinks.</param>
        public void SetTextsFromEntry(AgendaEntry entry,
                                      AgendaSettings settings,
                                      PPT.Presentation presentation)
        {
            // Cells are ordered left to right so the row layout can reflow them in reading order
            // after some of them are hidden.
            PPT.Shape[] shapes = ShapesWithTags().OrderBy(a => a.Left)
                                                 .ToArray();

            AgendaShapeRowLayout layout = new AgendaShapeRowLayout(shapes);

            HashSet<PPT.Shape> shapesWithTags = ReplaceShapesTags(shapes,
                                                                  entry,
                                                                  settings,
                                                                  presentation);

            // Cells whose text was not filled with non-empty content are marked hidden, and the
            // layout closes the gaps they leave.
            layout.UpdateCellsIsVisible(shapesWithTags);

            if(layout.MustLayout())
            {
                layout.Layout();
            }

            // Slide index 0 or below means the entry has no slide, so no hyperlink is added.
            if(entry.PptSlideIndex > 0)
            {
                layout.AddHyperlink(presentation.Slides[entry.PptSlideIndex].SlideID, entry.PptSlideIndex);
            }

            mTempTextShapes.AddRange(layout.Cells.Where(a => !a.IsVisible)
                                                 .Select(a => a.Shape));
        }

        /// <summary>
        /// Fills tags from <see cref="AgendaShape"/>.
        /// </summary>
        /// <param name="shapes">Shapes containing tags.</param>
        /// <returns>Textboxes that have been changed.</returns>
        public static HashSet<PPT.Shape> ReplaceShapesTags(IEnumerable<PPT.Shape> shapes,
                                                           AgendaEntry entry,
                                                           AgendaSettings settings,
                                                           PPT.Presentation presentation)
        {
            var textboxes = new HashSet<PPT.Shape>();

            foreach (PPT.Shape shape in shapes.Where(a => a.HasTextFrame.ToBool()))
            {
                string text = shape.TextFrame2.TextRange.Text;
                string oldText = text;
                
                // Tries to format text with all data.
                foreach (Field field in Models.Fields.ALL
                                              .Where(a => oldText.ContainsIgnoreCase(a.Tag)))
                {
                    // For an entry that starts a new agenda, only the slide number and text fields
                    // are filled. Other tags are left in place, so those cells end up hidden.
                    if (!entry.IsStartingNewAgenda
                        || field == Models.Fields.SLIDENUMBER
                        || field == Models.Fields.TEXT)
                    {
                        // Sets visibility based on the settings. Note: tags can be hidden and taken out from the shape
                        // but the settings can still be false. Resulting in the text can be skipped acording to the
                        // settings.
                        DocObj<bool> isFieldActive = settings.IsActiveByField(field);

                        // A field with no setting counts as active. Only an explicit false
                        // suppresses it.
                        if (Utils.IsNull(isFieldActive) || isFieldActive.Value)
                        {
                            // Formats the text.
                            string fieldText = field.Format.Invoke(entry, settings, presentation);

                            // Replaces tag for its value (the tag stays if formatted text is empty).
                            text = text.ReplaceIgnoreCase(field.Tag, fieldText);
                        }
                    }
                }
                // Shapes are rewritten only when a tag was replaced, so untouched shapes keep
                // their original formatting. A shape whose text became empty is left out of the
                // result, so the layout hides it.
                if (oldText != text)
                {
                    shape.SetText(text);
                    if (!string.IsNullOrEmpty(text))
                    {
                        textboxes.Add(shape);
                    }
                }
            }

            return textboxes;
        }

        /// <summary>
        /// Sets positions based on a template shape (the ones from <see cref="AgendaShapeBuilder"/>).
        /// </summary>
        /// <param name="template">Shape for position reference.</param>
        public void SetPosition(IAgendaShape template,
                                float offset)
        {
            Shape.Left = template.Shape.Left;
            // This places the anchor center on offset while keeping the shape's own distance from
            // its top to its anchor. For example, with Top 90, an anchor of 110 and an offset of
            // 300, the new Top is 280.
            Shape.Top = offset - (PositionCenterY - Top);
        }

        public void Show()
        {
            Shape.Visible = MSO.MsoTriState.msoTrue;
        }

        /// <summary>
        /// Commits changes done by <see cref="SetTextsFromEntry"/>.
        /// </summary>
        public void Commit()
        {
            // The hidden cells are deleted only after positioning, because layout and SetPosition
            // rely on the shape's original geometry.
            foreach (PPT.Shape textbox in mTempTextShapes)
            {
                textbox.Delete();
            }
        }

        public void Delete()
        {
            Shape.Delete();
            Shape = null;
        }

        /// <summary>
        /// <see cref="PPT.Shape"/> that is being abstract.
        /// </summary>
        public PPT.Shape Shape { get; private set; }

        /// <summary>
        /// Understand position as a point that foes <b>in the middle</b> of the abstracted <see cref="PPT.Shape"/>.
        /// </summary>
        public float PositionCenterY { get; private set; }

        private float Top { get; set; }

        public IEnumerable<PPT.Shape> ShapesWithTags()
        {
            // Tags are matched as substrings without regard to case. Fields() below needs the
            // whole text to equal the tag exactly.
            return Shapes().Where(a => Models.Fields.ALL.Any(b => a.ShapeText().ContainsIgnoreCase(b.Tag)));
        }

        public IEnumerable<Field> Fields()
        {
            return Models.Fields.ALL.Where(ShapeHasField);
        }

        public IEnumerable<PPT.Shape> Shapes()
        {
            // A single shape is treated as a one-item collection so that grouped and ungrouped
            // templates are handled the same way.
            if(Shape.Type != MSO.MsoShapeType.msoGroup)
            {
                return Shape.ToScalarArray();
            }
            else
            {
                return Shape.GroupItems.Cast<PPT.Shape>();
            }
        }

        private bool ShapeHasField(Field field)
        {
            return Shapes().Any(a => a.ShapeText() == field.Tag);
        }
    }
}
