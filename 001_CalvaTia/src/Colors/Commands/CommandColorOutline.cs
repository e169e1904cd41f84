/*
 * Command that sets or restores the outline color of shapes. For each shape that already has an
 * outline color and a valid outline style, only the color is replaced through ShapeOutlineColor.
 * Otherwise a full solid outline in the command's color is applied, which does nothing when that
 * color is transparent.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Application.Localization;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Colors.Commands
{
    public class CommandColorOutline : CommandColorBase
    {
        public CommandColorOutline(Container container, Color color) : base(container, color)
        {
            // Both constructors enable SupportsNoColor on the outline attribute, so a
            // TransparentColor can be set through it.
            ShapeOutlineColor = Container.Factory.Create<ShapeOutlineColor>(container);
            ShapeOutlineColor.SupportsNoColor = true;
        }

        /// <summary>
        /// Builds the entry labelled "Dotted" with TransparentColor, which is the constructor used
        /// when no color argument is given.
        /// </summary>
        public CommandColorOutline(Container container)
            : base(container, new LocalizedText("Dotted"), TransparentColor.Instance)
        {
            ShapeOutlineColor = Container.Factory.Create<ShapeOutlineColor>(container);
            ShapeOutlineColor.SupportsNoColor = true;
        }

        public override bool ApplyColor()
        {
            return ApplyColor(SelectedShapeWrappers(ShapeFeatures.Formatting).ToArray());
        }

        public override bool ApplyColor(IEnumerable<IShape> shapes)
        {
            foreach (var shape in shapes)
            {
                if (!MustApplyDefaultOutline(shape))
                {
                    ShapeOutlineColor.Set(shape, Color);
                }
                else
                {
                    ApplyDefaultOutline(shape);
                }
            }

            // The result is true when at least one shape was passed in. The parameterless overload
            // passes an array, so enumerating the shapes a second time here is cheap.
            return shapes.Any();
        }

        public virtual bool MustApplyDefaultOutline(IShape shape)
        {
            // A default outline is needed when the shape has no outline color or its current
            // outline style is not valid.
            return (!ShapeOutlineColor.Has(shape) || !shape.OutlineStyle.Value.IsValid());
        }
        
        public void ApplyDefaultOutline(IShape shape)
        {
            var shapeOutline = Container.Factory.Create<ShapeOutline>(Container);
            // With a transparent color no outline is created, so such shapes are left as they are.
            if (!(Color is TransparentColor))
            {
                shapeOutline.Set(shape,
                                 new OutlineStyle(Color, 0.75f, Microsoft.Office.Core.MsoLineDashStyle.msoLineSolid, null, true, 0f));
            }
        }

        public BaseAttributeShapeColor ShapeOutlineColor { get; set; }
    }
}
