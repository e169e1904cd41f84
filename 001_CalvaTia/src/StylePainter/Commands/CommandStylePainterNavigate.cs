/*
 * Moves the PowerPoint selection one shape forward or back among the visible shapes of the
 * selected slide or, in slide master view, of the selected layout. The step wraps around at both
 * ends. When a slide is selected it always wins over the layout.
 */
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.PptApi.Extensions;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.StylePainter.Commands
{
    public class CommandStylePainterNavigate : CommandCustomBase
    {
        /// <summary>
        /// Each member's numeric value is the step added to the current shape's index.
        /// </summary>
        public enum Direction { Next = 1, Previous = -1 }
        Direction direction;
        /// <summary>
        /// The text key is built from the enum name, for example "CommandChangeStyleNext".
        /// </summary>
        public CommandStylePainterNavigate(Container container, Direction direction)
            : base(
                container,
                new LocalizedText("CommandChangeStyle" + direction),
                IconId.Empty)
        {
            this.NavigateDirection = direction;
            // Fills the [Inject] PptApi property, which ExecuteCore needs.
            Container.ResolveDependencies(this);
        }
        [Inject]
        public PptApi.PptApi PptApi { get; set; }
        protected override void ExecuteCore(object value)
        {
            var app = PptApi.Application;
            var slide = PptApi.SelectedSlide(true);
            var selectedShape = PptApi.SelectedShapes().FirstOrDefault();

            // The layout path is tried only when no slide is selected and the window is in slide
            // master view.
            if (slide.IsNotNull())
                NavigateShape(slide.Shapes, selectedShape);
            else if (app.IsSlideMasterView())
            {
                var layout = PptApi.SelectedLayout();
                if (layout.IsNotNull())
                    NavigateShape(layout.Shapes(), selectedShape);
            }
        }
        void NavigateShape(Shapes shapes, Shape current)
        {
            // Hidden shapes are skipped, so they are never selected by stepping.
            var shapeArr = shapes.ToEnumerable<Shape>(false)
                .Where(sh => sh.IsVisible()).ToArray();
            if (shapeArr.Length > 0)
            {
                // The index wraps. With 3 visible shapes and the current one at index 2, Next
                // gives Mod(3, 3) = 0, back to the first shape.
                int index = MathUtils.Mod(shapeArr.IndexOf(current) +
                    (int)NavigateDirection, shapeArr.Length);
                shapeArr[index].Select(MsoTriState.msoTrue);
            }
        }
        public Direction NavigateDirection
            { get { return direction; } set { direction = value; } }
    }
}
