/*
 * Works out the two-column grid used for alignment snapping and column-width tags. It takes the
 * left margin from the body-placeholder workspace of the first shape's slide, the width from the
 * slide master, and a fixed gap. All of these are in the UnitInches measure, and results are
 * converted to points on the way out.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Linq;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Workspace;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Math;
using CalvaTia.Alignment.Models;

namespace CalvaTia.Configuration.CYREFEN.Models {
    public class SlideLayout {
        /// <summary>
        /// Fixed distance between the two columns, in the UnitInches measure.
        /// </summary>
        public static readonly float GAP = 0.16f;

        public SlideLayout() { }

        /// <summary>
        /// Only the first shape is used to find the slide (see CalculateDimensions).
        /// </summary>
        public IEnumerable<float> CalculateSnappingPoints(IEnumerable<IShape> shapes) {
            return CalculateSnappingPoints(CalculateDimensions(shapes));
        }

        /// <summary>
        /// The first point is the left margin. The second is the left edge of the right column:
        /// Margin + column width + Gap = (Width + Gap)/2. Example: Width 13.33, Margin 0.5, Gap
        /// 0.16 gives 0.5 and 6.745, before conversion to points.
        /// </summary>
        public IEnumerable<float> CalculateSnappingPoints(Dimensions dimension) {
            var units = new CalvaTia.Alignment.Models.UnitInches();
            return new [] { units.UnitToPoints(dimension.Margin),
                            units.UnitToPoints((dimension.Width + dimension.Gap) * 0.5f) };
        }

        public float CalculateColumnWidth(IEnumerable<IShape> shapes) {
            return CalculateColumnWidth(CalculateDimensions(shapes));
        }

        /// <summary>
        /// Two equal columns fit between equal left and right margins with one gap between them.
        /// Example: (13.33 − 2·0.5 − 0.16)/2 = 6.085, which is then converted to points.
        /// </summary>
        public float CalculateColumnWidth(Dimensions dimensions) {
            var columnWidth = 0.5f * (dimensions.Width - 2 * dimensions.Margin - dimensions.Gap);
            return new CalvaTia.Alignment.Models.UnitInches().UnitToPoints(columnWidth);
        }

        /// <summary>
        /// shapes must not be empty, because First() throws on an empty sequence. The margin is the
        /// left edge of the body-placeholder area on that shape's slide.
        /// </summary>
        public Dimensions CalculateDimensions(IEnumerable<IShape> shapes) {
            var shape = (Shape)shapes.First().UnderlyingObject;
            var presentation = shape.Presentation();
            var slide = shape.Slide();
            var units = new CalvaTia.Alignment.Models.UnitInches();
            var extractor = new CalvaTia.Common.Workspace.WorkspaceExtractorBodyPlaceholder();
            var rect = extractor.Extract(presentation, slide);

            return new Dimensions {
                Margin =  units.PointsToUnit(rect.Left),
                Width = units.PointsToUnit(presentation.SlideMaster.Width),
                Gap = GAP
            };
        }

        /// <summary>
        /// All three values are in the UnitInches measure, not points. The Calculate methods
        /// convert them to points.
        /// </summary>
        public class Dimensions {
            public float Width { get; set; }
            public float Margin { get; set; }
            public float Gap { get; set; }
        }
    }
}
