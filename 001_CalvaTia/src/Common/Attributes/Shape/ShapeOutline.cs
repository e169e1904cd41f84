/*
 * ShapeOutline exposes a shape's OutlineStyle as its value. Has excludes SmartArt, mixed-type
 * shapes, table shapes and shapes whose parent is a table. Exact and consistent equality use
 * EqualityComparerEquals. For display, the value is converted to a None text or to a collection of
 * colour, weight and dash style.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Attributes.EqualityComparer;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Attributes.Shape
{
    public class ShapeOutline : BaseAttributeShape
    {
        public ShapeOutline(Container container): base(container, typeof(OutlineStyle), false)
        {
            ValueEqualityComparerEquals = Singleton<EqualityComparerEquals>.Instance;
            ValueEqualityComparerEqualsConsistent = Singleton<EqualityComparerEquals>.Instance;

            ValueToVisualConverter = new ConverterLambda(a => OutlineStyleToVisual(a as OutlineStyle));
        }

        public override bool Has(IShape shape)
        {
            // doesn't make sense for SmartArt, mixed shapes and tables
            return base.Has(shape) && 
                    shape.ShapeType != Microsoft.Office.Core.MsoShapeType.msoSmartArt &&
                    shape.ShapeType != Microsoft.Office.Core.MsoShapeType.msoShapeTypeMixed &&
                    shape.ShapeType != Microsoft.Office.Core.MsoShapeType.msoTable &&
                    shape.ParentType != ParentType.Table;
        }

        public override object Get(IShape shape)
        {
            // This may return null when the shape has no outline value; the visual converter
            // handles that case.
            return shape.OutlineStyle.Value;
        }

        public override void Set(IShape shape, object p)
        {
            // A value that is not an OutlineStyle is stored as null.
            shape.OutlineStyle.Value = p as OutlineStyle;
        }

        public object OutlineStyleToVisual(OutlineStyle outline)
        {
            // Null and invisible outlines both display as None, so the properties of an invisible
            // outline are not shown.
            if (outline == null || !outline.Visible)
            {
                return Texts.None();
            }
            else
            {
                // Weight is shown through its default ToString, and the dash style enum name is
                // passed through StripBegin with the "msoLineDash" prefix.
                return new Collection(outline.Color, 
                                        outline.Weight.ToString(),
                                        outline.DashStyle.ToString().StripBegin("msoLineDash"));
            }
        }
    }
}
