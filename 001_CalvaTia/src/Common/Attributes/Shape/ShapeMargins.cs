/*
 * ShapeMargins exposes a shape's text-frame margins as a Margins value. It has its own comparers
 * for exact, consistent and similar equality, and a margin calculator. Has requires a text frame
 * with non-null margins, which Get relies on when it reads TextFrame.Margins without a check.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.Shape
{
    public class ShapeMargins : BaseAttributeShape
    {
        public ShapeMargins(Container container): base(container, typeof(Margins), false)
        {
            ValueEqualityComparerEquals = Singleton<EqualityComparerMargins>.Instance;
            ValueEqualityComparerEqualsConsistent = Singleton<EqualityComparerMargins>.Instance;
            ValueEqualityComparerSimilar = Singleton<EqualityComparerMarginsSimilar>.Instance;

            GroupDescriptionConverter = new ConverterGroupNodeWithDescription(new LocalizedText(Texts.Margins));

            ValueCalculator = Singleton<CalculatorMargins>.Instance;
        }

        public override bool Has(IShape shape)
        {
            // HasTextFrame is checked before TextFrame is touched, so shapes without text never
            // reach the margins access.
            return base.Has(shape) && shape.HasTextFrame && shape.TextFrame.Margins.IsNotNull();
        }

        public override object Get(IShape shape)
        {
            return shape.TextFrame.Margins;
        }

        public override void Set(IShape shape, object p)
        {
            // A value that is not a Margins instance is written as null.
            shape.TextFrame.Margins = p as Margins;
        }
    }
}
