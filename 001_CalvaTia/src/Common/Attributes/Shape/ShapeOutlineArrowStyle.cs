/*
 * ShapeOutlineArrowStyle exposes the arrowheads of a shape's outline. Choices come from eleven
 * preset begin/end pairs, all with medium width and length. Equality compares only the begin and
 * end head styles, so width and length differences are ignored. Has requires a visible shape that
 * can carry arrowheads and has a non-null outline and arrow style. Set rebuilds the outline style
 * with the new arrow style and copies the other outline properties.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Model;
using Microsoft.Office.Core;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.Shape
{
    public class ShapeOutlineArrowStyle : BaseAttributeShape
    {
        public ShapeOutlineArrowStyle(Container container) : base(container, typeof(LineArrowStyle), false)
        {
            // Values pass to the view unchanged.
            ValueToVisualConverter = Singleton<ConverterNeutral>.Instance;
            // The static preset array is ready before any instance is built, because static
            // initializers run first.
            ValueSet = ArrowStyleValueSet;
            // All three equality modes share one comparer, so "similar" means the same as "equal"
            // here.
            ValueEqualityComparerEquals = Singleton<ComparerArrowheadStyles>.Instance;
            ValueEqualityComparerEqualsConsistent = Singleton<ComparerArrowheadStyles>.Instance;
            ValueEqualityComparerSimilar = Singleton<ComparerArrowheadStyles>.Instance;
        }

        /// <summary>
        /// Eleven presets; in each pair, the first argument is the begin head and the second is the
        /// end head.
        /// </summary>
        static private readonly object[] ArrowStyleValueSet = new object[]
        {
            Arrow(MsoArrowheadStyle.msoArrowheadNone,    MsoArrowheadStyle.msoArrowheadNone),
            Arrow(MsoArrowheadStyle.msoArrowheadNone,    MsoArrowheadStyle.msoArrowheadOpen),
            Arrow(MsoArrowheadStyle.msoArrowheadOpen,    MsoArrowheadStyle.msoArrowheadNone),
            Arrow(MsoArrowheadStyle.msoArrowheadOpen,    MsoArrowheadStyle.msoArrowheadOpen),
            Arrow(MsoArrowheadStyle.msoArrowheadNone,    MsoArrowheadStyle.msoArrowheadTriangle),
            Arrow(MsoArrowheadStyle.msoArrowheadTriangle,    MsoArrowheadStyle.msoArrowheadNone),
            Arrow(MsoArrowheadStyle.msoArrowheadTriangle,    MsoArrowheadStyle.msoArrowheadTriangle),
            Arrow(MsoArrowheadStyle.msoArrowheadDiamond, MsoArrowheadStyle.msoArrowheadOpen),
            Arrow(MsoArrowheadStyle.msoArrowheadOval,    MsoArrowheadStyle.msoArrowheadOpen),
            Arrow(MsoArrowheadStyle.msoArrowheadDiamond, MsoArrowheadStyle.msoArrowheadDiamond),
            Arrow(MsoArrowheadStyle.msoArrowheadOval,    MsoArrowheadStyle.msoArrowheadOval),
        };

        public override bool Has(IShape shape)
        {
            // The null checks let Get dereference OutlineStyle.Value.ArrowStyle directly.
            return base.Has(shape) && 
                    shape.IsVisible &&
                    OutlineStyle.CanHaveArrowheads(shape) && 
                    shape.OutlineStyle.Value.IsNotNull() && shape.OutlineStyle.Value.ArrowStyle.IsNotNull();
        }

        public override object Get(IShape shape)
        {
            return shape.OutlineStyle.Value.ArrowStyle;
        }

        public override void Set(IShape shape, object p)
        {
            // The direct cast throws for a value of another type; a null value passes as a null
            // arrow style.
            LineArrowStyle arrowStyle = (LineArrowStyle)p;

            // OutlineStyle is rebuilt as a whole, keeping colour, weight, dash style, visibility
            // and transparency, and replacing only the arrow style.
            if (shape.OutlineStyle.Value.IsNotNull())
            {
                shape.OutlineStyle.Value = new OutlineStyle(shape.OutlineStyle.Value.Color, shape.OutlineStyle.Value.Weight, shape.OutlineStyle.Value.DashStyle,
                                                        arrowStyle, shape.OutlineStyle.Value.Visible, shape.OutlineStyle.Value.Transparency);
            }
            else
            {
                // Without an existing outline, a default outline is written: colour 0xFF000000,
                // weight 1, solid dash, no arrow style, not visible, transparency 0.
                shape.OutlineStyle.Value = new OutlineStyle(new Color(0xFF000000), 1.0F, MsoLineDashStyle.msoLineSolid, null, false, 0.0F);
            }
        }

        /// <summary>
        /// Builds a preset with medium width and length on both ends, so presets differ only in
        /// their head styles.
        /// </summary>
        static private LineArrowStyle Arrow(MsoArrowheadStyle begin, MsoArrowheadStyle end)
        {
            return new LineArrowStyle(begin, MsoArrowheadWidth.msoArrowheadWidthMedium, MsoArrowheadLength.msoArrowheadLengthMedium,
                                        end, MsoArrowheadWidth.msoArrowheadWidthMedium, MsoArrowheadLength.msoArrowheadLengthMedium);
        }

        public class ComparerArrowheadStyles : Singleton<ComparerArrowheadStyles>, IEqualityComparer<object>
        {
            #region IEqualityComparer<object> Members

            public bool Equals(object x, object y)
            {
                // Anything that is not a LineArrowStyle, including two nulls, compares unequal.
                if (x is LineArrowStyle && y is LineArrowStyle)
                {
                    LineArrowStyle a = x as LineArrowStyle;
                    LineArrowStyle b = y as LineArrowStyle;

                    return a.BeginArrowheadStyle == b.BeginArrowheadStyle &&
                        a.EndArrowheadStyle == b.EndArrowheadStyle;
                }
                else
                {
                    return false;
                }
            }

            public int GetHashCode(object obj)
            {
                if (obj is LineArrowStyle)
                {
                    // The hash uses the same two fields as Equals, so equal styles hash alike. XOR
                    // also gives mirrored pairs, such as (Open, None) and (None, Open), the same
                    // hash.
                    return (obj as LineArrowStyle).BeginArrowheadStyle.GetHashCode() ^
                        (obj as LineArrowStyle).EndArrowheadStyle.GetHashCode();
                }
                else
                {
                    // Values of other types all hash to 0, which is consistent because Equals
                    // never matches them.
                    return 0;
                }
            }

            #endregion
        }
    }
}
