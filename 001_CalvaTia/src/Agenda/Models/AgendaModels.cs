/*
 * Lays out a row of PowerPoint shapes horizontally. Cells before the first expanding cell (text
 * containing AgendaShape.TEXT_TAG) stack from the row's left edge, cells after the last expanding
 * cell stack from its right edge, and the first expanding cell fills the gap. Call
 * UpdateCellsIsVisible before Layout and AddHyperlink, since both act only on visible cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
using MelmeTor.Math;

namespace CalvaTia.Agenda.Models {
    public class AgendaShapeRowLayout {
        public AgendaShapeRowLayout(Shape[] shapes) {
            Cells = Enumerable.Range(0, shapes.Length)
                .Select(a => new Cell { Shape = shapes[a], IsExpanding = shapes[a].ShapeText().ContainsIgnoreCase(AgendaShape.TEXT_TAG) })
                .ToArray();
            // The row span is captured once from the first shape's left to the last shape's right,
            // so later moves don't change it; an empty array throws here.
            Range = Range<float>.CreateStartEnd(Cells.First().Shape.Left, Cells.Last().Shape.Right());

        }

        public Cell[] Cells { get; private set; }
        public Range<float> Range { get; private set; }

        public bool MustLayout() {
            var lastCellCenter = Cells.Average(a => a.VerticalCenter);
            // True only when every center lies within 2 points of the mean, e.g. centers 100, 101,
            // 103 give mean 101.33 and a largest gap of 1.67.
            return Cells.Max(a => Math.Abs(a.VerticalCenter - lastCellCenter)) < 2f;
        }

        public void AddHyperlink(int slideId, int slideIndex) {
            foreach (var cell in Cells.Where(a => a.IsVisible)) {
                var action = cell.Shape.ActionSettings[PpMouseActivation.ppMouseClick];
                action.Action = PpActionType.ppActionHyperlink;
                action.Hyperlink.Address = null;
                // For slideId 256 at index 3 this gives "256,3,-"; a null Address keeps the link
                // inside the presentation.
                action.Hyperlink.SubAddress = $"{slideId.ToString()},{slideIndex},-";
            }
        }

        public void UpdateCellsIsVisible(HashSet<Shape> shapesUsed) {
            foreach (var cell in Cells) {
                cell.IsVisible = shapesUsed.Contains(cell.Shape);
            }
        }

        public void Layout() {
            var left = Range.Start;
            // Hidden cells are skipped and take no space; unset margins are 0.
            foreach (var cell in Cells.TakeWhile(a => !a.IsExpanding)) {
                if (cell.IsVisible) {
                    cell.Shape.SetLeft(left);
                    left += cell.Shape.Width + cell.MarginRight;
                }
            }

            var right = Range.End;
            foreach (var cell in Enumerable.Reverse(Cells).TakeWhile(a => !a.IsExpanding)) {
                if (cell.IsVisible) {
                    cell.Shape.SetRight(right);
                    right -= cell.Shape.Width + cell.MarginLeft;
                }
            }

            // Throws if no cell is expanding.
            var expandingCell = Cells.First(a => a.IsExpanding);
            expandingCell.Shape.Left = left;
            // With Range 0..500, left ending at 120 and right at 400, the width is 280.
            expandingCell.Shape.Width = right - left;
        }

        public class Cell {
            public bool IsExpanding { get; set; }
            public Shape Shape { get; set; }
            public float MarginLeft { get; set; }
            public float MarginRight { get; set; }
            public bool IsVisible { get; set; }
            public float VerticalCenter {
                get {
                    return Shape.Top + Shape.Height * 0.5f;
                }
            }
        }
    }

    public partial class AgendaSlide {
        public AgendaSlideType Type { get; set; }
        public AgendaEntry Entry { get; set; }
        public Slide Slide { get; set; }
    }
}
