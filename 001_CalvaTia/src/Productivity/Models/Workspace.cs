/*
 * Adds a hidden, outline-only rectangle with a fixed placeholder name to the master of the
 * selected slide. The rectangle is sized to the body placeholder area extracted from that slide.
 */
using System.Drawing;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Common.Workspace;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using Color = CalvaTia.Common.Models.Color;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Models
{
    public partial class Workspace : ModelBase
    {
        public Workspace(Container container) : base(container)
        {
            // Fills Inject-marked properties such as PptApi, which InsertPlaceholder needs.
            Container.ResolveDependencies(this);
        }

        public static readonly int EVVOTIX_COLOR = Color.ToPptRgb(210, 71, 38);
        public static readonly string PLACEHOLDER_NAME_WORKSPACE = "CTVPlaceholder";

        private Shape InsertPlaceholder()
        {
            var pres = PptApi.Application.ActivePresentation;
            var slide = PptApi.SelectedSlide(false);
            var rectf = new WorkspaceExtractorBodyPlaceholder().Extract(pres, slide);
            // The shape is added to the master's shapes, so it lives on the master rather than on
            // the slide itself.
            var shape = slide.Master.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, rectf.Left, rectf.Top, rectf.Width, rectf.Height);

            // The shape is hidden and has no fill. Only the 1 pt long-dash outline in
            // EVVOTIX_COLOR is set, and the fixed name identifies it among the master's shapes.
            shape.Visible = false.ToTriState();
            shape.Line.Weight = 1F;
            shape.Line.DashStyle = MsoLineDashStyle.msoLineLongDash;
            shape.Line.ForeColor.RGB = EVVOTIX_COLOR;
            shape.Fill.Visible = false.ToTriState();
            shape.Name = PLACEHOLDER_NAME_WORKSPACE;

            return shape;
        }

       [Inject]
        public PptApi.PptApi PptApi { get; set; }
    }
}
