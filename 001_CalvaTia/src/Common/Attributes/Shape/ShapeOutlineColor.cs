using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;
using Microsoft.Office.Core;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// The colour of the outline; an invisible outline reads as transparent.
    /// </summary>
    public class ShapeOutlineColor : BaseAttributeShapeColor
    {
        public ShapeOutlineColor(Container container) : base(container, false) { }

        /// <summary>
        /// Visible shapes other than groups and tables with an outline style; without the no-colour
        /// option the outline must also be visible and have a colour.
        /// </summary>
        public override bool Has(IShape shape)
        {
            bool has = base.Has(shape) && shape.IsVisible
                       && !shape.IsOfType(MsoShapeType.msoGroup) && !shape.IsOfType(MsoShapeType.msoTable)
                       && shape.ParentType != ParentType.Table
                       && shape.OutlineStyle.Value.IsNotNull();
            if (!SupportsNoColor)
            {
                has = has && shape.OutlineStyle.Value.Visible && shape.OutlineStyle.Value.Color.IsNotNull();
            }
            return has;
        }

        public override object Get(IShape shape)
        {
            var outline = shape.OutlineStyle.Value;
            return outline.Visible ? outline.Color : TransparentColor.Instance;
        }

        /// <summary>
        /// Transparent hides the outline and keeps its colour; a real colour shows it in that colour.
        /// </summary>
        public override void Set(IShape shape, object p)
        {
            var outline = shape.OutlineStyle.Value;
            bool isTransparent = p is TransparentColor;
            shape.OutlineStyle.Value = new OutlineStyle(isTransparent ? outline.Color : (Color)p, outline.Weight, outline.DashStyle,
                                                        outline.ArrowStyle, !isTransparent, outline.Transparency);
        }
    }
}
