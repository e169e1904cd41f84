/*
 * Treats the colours in a shape's text as one FontFormats value, built from the font formats that
 * carry a colour. Each equality check uses its own font-format comparer. Set walks every text run
 * and finds its replacement by the run's indent level, so colours match per indent, not per
 * position. The private converter shows the value as a collection of colours, and the node
 * description uses the shape's text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeFontColors : BaseAttributeShape {
        public ShapeFontColors(Container container) : base(container, typeof (FontFormats), false) {
            ValueEqualityComparerEquals = EqualityComparerFontFormats.Instance;
            ValueEqualityComparerEqualsConsistent = EqualityComparerFontFormatsConsistentWeak.Instance;
            ValueToVisualConverter = ValueToVisualConverterColors.Instance;
            NodeDescriptionConverter = ConverterShapeNodeText.Instance;
        }

        public override bool Has(IShape shape) {
            return base.Has(shape) && shape.HasTextFrame && FormatsOfShape(shape).Any();
        }

        public override object Get(IShape shape) {
            // Only formats with a colour are included, wrapped with FontFormat.ComparerColorIndent
            // as the value's comparer.
            return new FontFormats(FormatsOfShape(shape).ToArray(), FontFormat.ComparerColorIndent.Instance);
        }

        public override void Set(IShape shape, object p) {
            var fonts = p as FontFormats;
            var tf = shape.TextFrame;
            // The runs are copied to an array first, so the loop walks a fixed list while colours
            // are being set.
            foreach (var tr in tf.TextRuns.ToArray()) {
                var oldFF = tr.DataC<FontFormat>();
                // Runs whose indent finds no format, or whose format already equals the new one,
                // are skipped. Only colour is written. Example: if the value has red at indent 0
                // and blue at indent 1, an indent-1 run turns blue and an indent-2 run is left
                // alone.
                var newFF = fonts.FirstByIndent(oldFF.Indent);
                if (newFF.IsNotNull() && !oldFF.Equals(newFF)) {
                    tf.SetFontColor(tr.Range, newFF.Color);
                }
            }
        }

        private IEnumerable<FontFormat> FormatsOfShape(IShape a) {
            // Formats without a colour are dropped here, so they affect neither Has, Get nor the
            // stored value.
            return a.TextFrame.FontFormats.Where(b => b.Color.IsNotNull());
        }

        private sealed class ValueToVisualConverterColors : Singleton<ValueToVisualConverterColors>, IConverter<object, object>, IConverter {
            public Type SupportedType() {
                return typeof (FontFormats);
            }

            public object Convert(object value) {
                // Projects each format to its colour, in the order the formats are stored.
                return new Models.Collection((value as FontFormats).Formats.Select(a => a.Color));
            }
        }
    }
}
