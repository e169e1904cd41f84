/*
 * Groups shapes by their FontFormats attribute: Sort orders shapes by font-format count, most
 * first, PrototypeValue merges all shapes' formats into one FontFormats, and CanSet checks indents
 * to decide whether a value fits the items. The sequence filter, neutral unless one is given,
 * trims formats before those checks.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Extensions;
using MelmeTor.Patterns;
using MelmeTor.Patterns.Filtering;

namespace CalvaTia.Common.Attributes
{
    public class FontFormatsAttributeValueGrouping : IAttributeValueGrouping
    {
        private IAttribute _attribute;
        private ISequenceFilter<FontFormat> _filter;

        public FontFormatsAttributeValueGrouping(IAttribute attribute) : this(attribute, Singleton<SequenceFilterNeutral<FontFormat>>.Instance)
        { }
        public FontFormatsAttributeValueGrouping(IAttribute attribute, ISequenceFilter<FontFormat> filter)
        {
            Attribute = attribute;
            Filter = filter;
        }

        public IEnumerable<object> Sort(IEnumerable<object> objects)
        {
            return objects.Cast<IShape>().OrderByDescending(obj => obj.TextFrame.FontFormats.Count()); }
        public object PrototypeValue(IEnumerable<object> objects)
        {
            // Attribute values that aren't FontFormats are skipped; the merged result keeps the
            // first one's comparer.
            var fontFormatsArr = objects.Cast<IShape>().Select(Attribute.Get).OfType<FontFormats>();
            if (fontFormatsArr.Any())
                return new FontFormats(fontFormatsArr.SelectMany(a => a.Formats), fontFormatsArr.First().Comparer);
            else
                return new FontFormats();
        }

        public bool CanSet(object value, IEnumerable<object> items)
        {
            // An empty item set can never take a value.
            if (items.None()) return false;
            var fontFormatsArr = items.Cast<IShape>().Select(Attribute.Get).OfType<FontFormats>().ToArray();

            var fontFormats = Filter.Filter(fontFormatsArr.SelectMany(a => a.Formats));
            var comparer = fontFormatsArr.First().Comparer;
            // Only positive indents of the current items count, while the value's indents include
            // every distinct one.
            var indents = fontFormats.GroupBy(a => a.Indent).Where(a => a.Key > 0).Select(a => a.Key).ToArray();

            var value2 = (value as FontFormats);
            var valueUnique = Filter.Filter(value2.Formats);
            var valueIndents = valueUnique.Select(a => a.Indent).Distinct().ToArray();

            var indentsOk = indents.All(indent => comparer.SharesAlignment(indent, valueIndents));
            var indents2 = valueIndents.Any(indent => comparer.SharesAlignment(indent, indents));

            // True when SharesAlignment accepts each existing indent against the value's indents
            // and accepts no value indent against the existing ones; with no positive existing
            // indents the first test passes.
            return indentsOk && !indents2;
        }


        public IAttribute Attribute
        {
            get { return _attribute; }
            private set { _attribute = value; }
        }

        public ISequenceFilter<FontFormat> Filter
        {
            get { return _filter; }
            private set { _filter = value; }
        }
    }
}
