/*
 * Copies text-run attributes from each source shape to its transformed shape, run by run.
 * NormalCondition keeps pairs whose shapes both exist, pass Filter and have text frames, and
 * GetZippedAttributes splits both texts with the configured Parser and pairs their InterRuns by
 * position. For each run pair and each attribute present on both runs, the Before value is
 * optionally tested by ValueFilter and optionally rewritten by ValueMapping before it is set on
 * the After run.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Serialization.Xml;
using MelmeTor.Model;

namespace CalvaTia.TemplateChanger.Processors
{
    public class ProcessorKeepAttributesTextRuns : ProcessorBase
    {
        private IExpression filter;
        private IParser parser;
        private IAttribute[] attributes;
        private IExpression valueFilter;
        private IExpression valueMapping;

        public ProcessorKeepAttributesTextRuns(Container container)
            : base(container)
        {
        }

        public ProcessorKeepAttributesTextRuns(Container container, IExpression filter, IParser parser, params IAttribute[] attributes)
            : base(container)
        {
            // Same guard as for the shape processor, but here every attribute must derive from
            // BaseAttributeTextRun.
            ThrowUtils.ThrowIfFalse<System.ArgumentException>(attributes.All(a => a.IsA<BaseAttributeTextRun>()), "Only text run attributes are allowed.");
            this.Filter = filter;
            this.Parser = parser;
            this.Attributes = attributes;
        }

        [SerializeElement]
        public IExpression Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        [SerializeElement]
        public IParser Parser
        {
            get { return parser; }
            set { parser = value; }
        }

        [SerializeElement]
        public IAttribute[] Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        [SerializeElement]
        public IExpression ValueFilter
        {
            get { return valueFilter; }
            set { valueFilter = value; }
        }

        [SerializeElement]
        public IExpression ValueMapping
        {
            get { return valueMapping; }
            set { valueMapping = value; }
        }

        public override void ProcessAfterCore(IEnumerable<Transformation<IShape>> shapes)
        {
            foreach (var t in GetZippedAttributes(shapes))
            {
                foreach (var attribute in Attributes)
                {
                    if (attribute.Has(t.Before) && attribute.Has(t.After))
                    {
                        var value = attribute.Get(t.Before);

                        // A null ValueFilter copies every value; otherwise a value whose
                        // evaluation result is false leaves the After run unchanged for that
                        // attribute.
                        if (ValueFilter.IsNull() || ValueFilter.Evaluate(value).Result)
                        {
                            // With a mapping, the evaluated ValueTarget is written; without one
                            // the Before value is copied as it is.
                            var result = (ValueMapping != null) ? ValueMapping.Evaluate(value).ValueTarget : value;
                            attribute.Set(t.After, result);
                        }
                    }
                }
            }
        }

        public override bool IsReplaceable(ProcessorBase processor)
        {
            var p = processor as ProcessorKeepAttributesTextRuns;
            // Equality looks only at Attributes, not at Filter, Parser, ValueFilter or
            // ValueMapping.
            return p.IsNotNull() && p.Attributes.AreEqual(this.Attributes);
        }

        private IEnumerable<Transformation<object>> GetZippedAttributes(IEnumerable<Transformation<IShape>> shapes)
        {
            // Zip stops at the shorter run sequence: if Before parses into 5 runs and After into
            // 3, only the first 3 pairs are processed and the remaining runs are left untouched.
            return from s in shapes.Where(a => NormalCondition(a))
                   from tuple in s.Before.Parser(Parser).InterRuns.Zip(s.After.Parser(Parser).InterRuns, (a, b) => new Transformation<object>(a, b))
                   select tuple;
        }

        private bool NormalCondition(Transformation<IShape> a)
        {
            if (a.Before.IsNotNull() && a.After.IsNotNull() && a.After.UnderlyingObject.IsNotNull())
            {
                if (Filter.IsNull() || Filter.Evaluate(a.Before).Result)
                {
                    // The text-frame check comes after Filter, so Filter is also evaluated on
                    // shapes that have no text frame.
                    return a.Before.HasTextFrame && a.After.HasTextFrame;
                }
            }

            return false;
        }
    }
}
