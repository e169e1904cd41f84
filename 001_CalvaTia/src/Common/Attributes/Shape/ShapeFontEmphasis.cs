/*
 * Exposes the emphasis flags of a shape's text as one FontEmphasis value. Has needs at least one
 * font format. Get combines the flags of all formats, and Set writes one value to every text run.
 */
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeFontEmphasis : BaseAttributeShape {
        public ShapeFontEmphasis(Container container) : base(container, typeof(FontEmphasis), false) {}

        public override bool Has(IShape shape) {
            return base.Has(shape) && shape.HasTextFrame && shape.TextFrame.FontFormats.Any();
        }

        public override object Get(IShape shape) {
            FontEmphasis value = FontEmphasis.None;
            foreach(FontFormat ff in shape.TextFrame.FontFormats) {
                // OR-ing reports a flag if any format has it. If one format has flag A and another
                // flag B, the result has both.
                value |= ff.Emphasis;
            }
            return value;
        }

        public override void Set(IShape shape, object value) {
            FontEmphasis newValue = (FontEmphasis) value;
            var tf = shape.TextFrame;
            // Every run gets the same value, so a flag reported because part of the text had it is
            // applied to all the text.
            foreach (Models.TextRun tr in tf.TextRuns) {
                tf.SetFontEmphasis(tr.Range, newValue);
            }
        }
    }
}
