/*
 * Turns an attribute that works on single paragraphs with a FontFormat value into a shape
 * attribute whose value is a FontFormats built from one format per matching paragraph. Get
 * collects those paragraph formats, and Set writes them back per paragraph by matching indent
 * level. The nested converter renders the collection with the wrapped attribute's own converter.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Base
{
    using TextRun = CalvaTia.Common.Models.TextRun;
    public class BaseAttributeShapeParagraph : BaseAttributeShape
    {
        #region constructor

        public BaseAttributeShapeParagraph(Container container, IAttribute textRunAttribute) : base(container, textRunAttribute.Name, textRunAttribute.Description, typeof(FontFormats), false)
        {
            // Only attributes with a FontFormat value type can be wrapped; any other value type
            // fails here, before anything is stored.
            if (!textRunAttribute.ValueType.Equals(typeof(FontFormat))) {
                throw new Exception(string.Format("Can not wrap {0} around {1} with value type {2}", typeof(BaseAttributeShapeParagraph).Name, typeof(FontFormat).Name, textRunAttribute.ValueType.Name));
            }
            this.TextRunAttribute = textRunAttribute;
            // The wrapped attribute's equality comparer must be an
            // AdapterEqualityComparer<FontFormat>; otherwise the as-cast gives null and reading
            // Comparer throws.
            this.Comparer = (textRunAttribute.ValueEqualityComparerEquals as Attributes.EqualityComparer.AdapterEqualityComparer<FontFormat>).Comparer;
            this.ValueEqualityComparerEquals = EqualityComparer.EqualityComparerFontFormats.Instance;
            this.ValueEqualityComparerEqualsConsistent = EqualityComparer.EqualityComparerFontFormatsConsistentStrict.Instance;
            this.ValueToVisualConverter = new FontFormatsToVisualConverter(textRunAttribute);
            this.ValueGrouping = new FontFormatsAttributeValueGrouping(this, BulletFontFormatFilter.Instance);
        }
        #endregion

        #region methods

        public override bool Has(IShape shape)
        {
            // The checks run in this order so that TextFrame is read only for non-null shapes that
            // report a text frame.
            return base.Has(shape) && shape.HasTextFrame && this.Enumerate(shape).Any();
        }

        public override object Get(IShape shape) 
        {
            return new FontFormats(this.Enumerate(shape).Select(r => r.DataC<FontFormat>()).ToArray(), Comparer);            
        }

        public override void Set(IShape shape, object value) 
        {
            var srcValue = value as FontFormats;
            // The paragraph list is captured before any write, because a write could change which
            // paragraphs the wrapped attribute still applies to.
            foreach (var par in this.Enumerate(shape).ToArray()) {
                var f0 = par.DataC<FontFormat>();
                // Each paragraph takes the source format with its own indent; with formats for
                // indents 0 and 1, a paragraph at indent 2 finds none and stays unchanged.
                var f1 = srcValue.FirstByIndent(f0.Indent);
                if (f1 != null) {
                    var f00 = (FontFormat)this.TextRunAttribute.Get(par);
                    // A paragraph is written only when its current value differs under the adapted
                    // comparer.
                    if (!this.Comparer.Equals(f00, f1)) { 
                        this.TextRunAttribute.Set(par, f1);
                    }
                }
            }
        }

        private IEnumerable<TextRun> Enumerate(IShape shape)
        {
            return shape.TextFrame.Paragraphs.Where(r => this.Has(r));
        }

        private bool Has(TextRun textRun)
        {
            return this.TextRunAttribute.Has(textRun);
        }

        #endregion

        #region dependendies and accessors

        public IAttribute TextRunAttribute { get; set; }

        public IEqualityComparer<FontFormat> Comparer { get; set; }

        #endregion

        public class FontFormatsToVisualConverter : IConverter<object, object>
        {
            private IAttribute textAttribute;

            public FontFormatsToVisualConverter(IAttribute textAttribute)
            {
                this.TextAttribute = textAttribute;
            }

            public object Convert(object node)
            {
                if (node == null) {
                    return Common.Models.Texts.None();
                }
                var col = new Common.Models.Collection();
                foreach (var node0 in (node as FontFormats).Formats) {
                    if (col.Items.Any()) {
                        // A newline item goes between entries but not before the first, so three
                        // formats give v0, newline, v1, newline, v2.
                        col.Items.Add("\n");
                    }
                    // The wrapped attribute's visual converter must implement IConverter<object,
                    // object>, or this cast throws InvalidCastException.
                    col.Items.Add(((IConverter<object, object>)this.TextAttribute.ValueToVisualConverter).Convert(node0));
                }
                return col;
            }

            public Type SupportedType()
            {
                return typeof(FontFormats);
            }

            private IAttribute TextAttribute
            {
                get { return textAttribute; }
                set { textAttribute = value; }
            }
        }
    }
}
