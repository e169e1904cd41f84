/*
 * Extension methods over PowerPoint interop shapes. They find the presentation, slide or layout a
 * shape sits on, resolve ids and shape ranges, and classify placeholders, groups and connectors.
 * They also read and replace text, and move, size and restack shapes. All text lookups go through
 * ShapeText, and an offset found there is turned into the one-based character positions PowerPoint
 * uses. Group handling runs through ReplaceGroupWithChildren, which IsInGroup and
 * FlattenGroupShape build on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using CalvaTia.Common.Extensions;

using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace CalvaTia.PptApi.Extensions
{
    public static partial class ShapeExtensions
    {
        /// <summary>
        /// Climbs one level from the shape's Parent when that is a slide, custom layout or master;
        /// any other parent leaves the result null.
        /// </summary>
        public static Presentation Presentation(this Shape shape)
        {
            //This line gets the correct parent
            Presentation presentation = null;
            if (shape.Parent is Microsoft.Office.Interop.PowerPoint.Slide)
            {
                presentation = (shape.Parent as Slide).Parent as Presentation;
            }
            else if (shape.Parent is Microsoft.Office.Interop.PowerPoint.CustomLayout)
            {
                presentation = (shape.Parent as CustomLayout).Parent as Presentation;
            }
            else if (shape.Parent is Master)
            {
                presentation = (shape.Parent as Master).Parent as Presentation;
            }
            return presentation;
        }

        public static CustomLayout CustomLayout(this Shape shape)
        {
            // If we're on a slide, there will probably be a custom layout.
            if (shape.Parent is Microsoft.Office.Interop.PowerPoint.Slide)
            {
                return (shape.Parent as Slide).CustomLayout;
            }

            // Shapes on layouts or masters have no slide, so any non-slide parent gives null.
            return null;
        }

        public static Slide Slide(this Shape shape)
        {
            // This returns null if shape.Parent isn't a slide. It should already be, but just to be safe.
            return shape.Parent as Slide;
        }

        /// <summary>
        /// Any exception from reading ParentGroup becomes null, so callers can test the result
        /// instead of catching.
        /// </summary>
        public static Shape SafeParentShape(this Shape shape)
        {
            try
            {
                return shape.ParentGroup;
            }
            catch
            {
                return null;
            }
        }
        public static int SafeShapeId(this Shape shape)
        {
            try
            {
                return shape.Id;
            }
            catch (NotImplementedException)
            {
                // Inline pictures produce this error.
                var groupParent = shape.SafeParentShape();
                // Falls back to the id of the enclosing group, recursing upward; with no group to
                // fall back on, the original exception is rethrown.
                if (groupParent.IsNotNull())
                {
                    return groupParent.SafeShapeId();
                }
                else
                {
                    throw;
                }
            }
        }

        public static ShapeRange ShapeRange(this Shape shape)
        {
            var shapes = shape.Shapes();
            // The +1 turns the zero-based position of the shape among its siblings into the
            // one-based index Range expects.
            var i = shapes.ToEnumerable(false).IndexOf(e => e.Id == shape.Id);
            return shapes.Range(new[] { i + 1 });
        }

        public static ShapeRange ShapeRange(this IEnumerable<Shape> shapes)
        {
            var firstShape = shapes.First();
            var ss = firstShape.Shapes();
            var ssEnum = ss.ToEnumerable(false).ToArray();
            // Every shape is looked up in the first shape's collection, so all of them must share
            // it; First throws on an empty sequence.
            var shapeIndices = shapes.Select(e => ssEnum.IndexOf(f => f.Id == e.Id) + 1).ToArray();
            return ss.Range(shapeIndices.Cast<object>().ToArray());
        }

        public static MsoLanguageID LanguageID(this Shape shape, bool allowEscalateToParent)
        {
            // If the shape doesn't have any text in it, it doesn't have a language, so lets return None.
            var languageID = MsoLanguageID.msoLanguageIDNone;

            // Both checks guard the read of TextRange, so a shape with no text frame or no text
            // keeps None.
            if (shape.HasTextFrame.ToBool() && shape.TextFrame2.HasText.ToBool())
            {
                // Use the language of the text in the shape, if there is any
                languageID = shape.TextFrame2.TextRange.LanguageID;
            }

            // If the langauge ID was not found in the shape, try looking on the parent slide
            if (languageID == MsoLanguageID.msoLanguageIDNone && allowEscalateToParent)
            {
                // Asks the owning slide with escalation switched on; Slide(shape) gives null when
                // the shape is not on a slide.
                languageID = Slide(shape).LanguageID(true);
            }

            return languageID;
        }

        public static int CountShapes(this Shape shape)
        {
            // Counts the shape itself plus every descendant of a group; a group holding two plain
            // shapes gives 1 + 1 + 1 = 3.
            int group = 1;
            if (shape.Type == MsoShapeType.msoGroup)
            {
                foreach (Shape item in shape.GroupItems)
                {
                    group += CountShapes(item);
                }
            }

            return group;
        }

        public static bool IsVisible(this Shape shape)
        {
            return shape.Visible == MsoTriState.msoTrue;
        }

        public static bool IsTitlePlaceholder(this Shape shape)
        {
            return
                shape.Type == MsoShapeType.msoPlaceholder &&
                (shape.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderTitle ||
                 shape.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderCenterTitle ||
                 shape.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderVerticalTitle);
        }

        public static bool IsBodyPlaceholder(this Shape shape)
        {
            var isBodyPlaceholder = false;

            try
            {
                // PlaceholderFormat is read only once the type is a placeholder; any exception
                // from either read leaves the result false.
                isBodyPlaceholder = shape.Type.IsPlaceholder() && shape.PlaceholderFormat.Type.IsBody();
            }
            catch
            {
                // Nothing to do
            }

            return isBodyPlaceholder;
        }

        public static bool IsInGroup(this Shape shape)
        {
            // Only the groups among the shape's siblings are expanded into their children, so a
            // top-level shape outside any group is not found.
            return shape
                .Shapes ()
                .ToEnumerable (false)
                .Where (e => e.Type == MsoShapeType.msoGroup)
                .ReplaceGroupsWithChildren ()
                .Contains (shape);
        }

        public static bool IsOfType(this Shape shape, MsoShapeType type)
        {
            // Also matches a placeholder whose ContainedType is the requested type, so a filled
            // picture placeholder counts as msoPicture.
            return shape.Type == type || shape.Type.IsPlaceholder() && shape.PlaceholderFormat.ContainedType == type;
        }

        public static bool IsGroup(this Shape shape)
        {
            return shape.IsOfType(MsoShapeType.msoGroup);
        }

        public static bool IsSupportingAdjustment(this Shape shape) {
            // Is NOT (warped in any way) likely to support autoshape adjustments.
            // msoAutoShapeTypeMixed == -2.
            return
                shape.AutoShapeType != MsoAutoShapeType.msoShapeMixed &&
                shape.Type != MsoShapeType.msoSmartArt &&
                shape.Adjustments.Count > 0;
        }

        public static bool IsStraightConnector(this Shape shape) {
            return
                shape.Connector.ToBool() &&
                shape.ConnectorFormat.Type == MsoConnectorType.msoConnectorStraight;
        }

        public static void SetText(this Shape shape, string text)
        {
            // Shapes without a text frame are left untouched rather than throwing.
            if (shape.HasTextFrame.ToBool())
                shape.TextFrame2.TextRange.Text = text;
        }

        public static void ReplaceText(this Shape shape, string oldValueFrom, string oldValueTo, string newValue)
        {
            var x = shape.IndexOfTextIgnoreCase(oldValueFrom);
            var y = shape.IndexOfTextIgnoreCase(oldValueTo);
            // Replaces the span from the start of oldValueFrom through the end of oldValueTo. In
            // "Hello [a] world [b]!", "[a]" is found at 6 and "[b]" at 16, so Characters(7, 13)
            // covers "[a] world [b]". The span makes sense only when both markers are found in
            // that order.
            shape.TextFrame2.TextRange.get_Characters(x + 1, y - x + oldValueTo.Length).Text = newValue;
        }

        public static void ReplaceText(this Shape shape, string oldValue, string newValue)
        {
            var x = shape.IndexOfTextIgnoreCase(oldValue);
            // The offset from ShapeText is zero-based, while Characters takes a one-based start,
            // hence x + 1.
            shape.TextFrame2.TextRange.get_Characters(x + 1, oldValue.Length).Text = newValue;
        }

        public static bool ContainsTextIgnoreCase(this Shape shape, string text)
        {
            return shape.IndexOfTextIgnoreCase(text) > -1;
        }

        public static int IndexOfTextIgnoreCase(this Shape shape, string text)
        {
            return shape.ShapeText().IndexOfIgnoreCase(text);
        }

        public static string ShapeText(this Shape shape)
        {
            var text = string.Empty;
            try
            {
                // Gives the empty string when there is no text; any exception from these interop
                // reads is logged and swallowed, also leaving the empty string.
                if (shape.HasTextFrame.ToBool() && shape.TextFrame2.HasText.ToBool()) text = shape.TextFrame2.TextRange.Text;
            }
            catch (Exception ex)
            {
                MelmeTor.Logging.Logger.LogException(ex);
            }
            return text;
        }

        public static RectF Rect(this Shape shape)
        {
            return new RectF(shape.Left, shape.Top, shape.Width, shape.Height);
        }

        public static float Right(this Shape shape)
        {
            return shape.Left + shape.Width;
        }

        public static float Bottom(this Shape shape)
        {
            return shape.Top + shape.Height;
        }

        public static void SetLeft(this Shape shape, float left)
        {
            // Moves only when the change is more than one point, so asking for 100.5 when Left is
            // 100 does nothing.
            if (Math.Abs(left - shape.Left) > 1) shape.Left = left;
        }

        public static void SetRight(this Shape shape, float right)
        {
            var left = right - shape.Width;
            // Derives the left edge from the requested right edge and the current width, then
            // applies the same one-point threshold as SetLeft.
            if (Math.Abs(left - shape.Left) > 1) shape.Left = left;
        }

        public static float CenterX(this Shape shape)
        {
            return shape.Left + shape.Width * 0.5f;
        }

        public static float CenterY(this Shape shape)
        {
            return shape.Top + shape.Height * 0.5f;
        }

        public static void SetCenterX(this Shape shape, float value)
        {
            // The size is kept; with width 200 and value 500, Left becomes 400.
            shape.Left = value - 0.5f * shape.Width;
        }

        public static void SetCenterY(this Shape shape, float value)
        {
            shape.Top = value - 0.5f * shape.Height;
        }

        public static IEnumerable<Shape> Shapes(this Table table)
        {
            // Distinct drops any shape that the row-by-row walk over cells yields more than once.
            return table.Rows.ToEnumerable(false).SelectMany(e => e.Cells.ToEnumerable(false)).Select(e => e.Shape).Distinct();
        }

        public static void SetRect(this Shape shape, RectF rect)
        {
            shape.Left = rect.Left;
            shape.Top = rect.Top;
            shape.Width = rect.Width;
            shape.Height = rect.Height;
        }

        public static void SetZOrder(this Shape shape, int zOrder)
        {
            // Moves one step per call, so going from position 5 to 2 takes three send-backward
            // calls; the step count is fixed when each range is built.
            if (shape.ZOrderPosition > zOrder)
            {
                foreach (var unused in Enumerable.Range(0, shape.ZOrderPosition - zOrder))
                {
                    shape.ZOrder(MsoZOrderCmd.msoSendBackward);
                }
            }
            // Rereads the position after the first branch has moved the shape, so at most one of
            // the two loops does any work.
            if (shape.ZOrderPosition < zOrder)
            {
                foreach (var unused in Enumerable.Range(0, zOrder - shape.ZOrderPosition))
                {
                    shape.ZOrder(MsoZOrderCmd.msoBringForward);
                }
            }
        }

        public static IEnumerable<Shape> ReplaceGroupsWithChildren(this IEnumerable<Shape> shapes)
        {
            foreach (var shape in shapes)
            {
                foreach (var replaced in shape.ReplaceGroupWithChildren())
                {
                    yield return replaced;
                }
            }
        }

        public static IEnumerable<Shape> ReplaceGroupWithChildren(this Shape shapes)
        {
            // This will iterate over groups for us, nested at multiple levels; a shape that is no group stands for itself.
            foreach (Shape shape in shapes.IsGroup() ? shapes.GroupItems.Cast<Shape>() : new[] { shapes })
            {
                // Inner items that are groups yield their GroupItems instead of themselves; other
                // items are yielded as they are.
                if (shape.Type == MsoShapeType.msoGroup)
                {
                    foreach (var child in shape.GroupItems.ToEnumerable(true))
                    {
                        yield return child;
                    }
                }
                else
                {
                    yield return shape;
                }
            }
        }

        public static IEnumerable<Shape> FlattenGroupShape(this Shape shape)
        {
            // The shape itself is appended last, after whatever ReplaceGroupWithChildren yields
            // for it.
            return ReplaceGroupWithChildren(shape).Append(shape);
        }
    }
}
