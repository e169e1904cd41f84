/*
 * Copies selected shape attribute values from each source shape (Before) onto its transformed
 * counterpart (After). ProcessAfterCore walks the pairs accepted by NormalCondition and, for each
 * attribute that both shapes have, reads the value from Before and writes it to After. Filter,
 * when set, is evaluated on the Before shape to narrow the pairs. IsReplaceable lets
 * ProcessorNode.AddOrReplaceNodeRange swap out an existing processor of this type that has equal
 * attributes.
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
    public class ProcessorKeepAttributesShapes : ProcessorBase
    {
        private IExpression filter;
        private IAttribute[] attributes;

        public ProcessorKeepAttributesShapes(Container container)
            : base(container)
        {
        }

        public ProcessorKeepAttributesShapes(Container container, IExpression filter, params IAttribute[] attributes)
            : base(container)
        {
            // The check runs before anything is stored, so an instance built with this constructor
            // never holds non-shape attributes; the other constructor leaves Filter and Attributes
            // unset.
            ThrowUtils.ThrowIfFalse<System.ArgumentException>(attributes.All(a => a.IsA<BaseAttributeShape>()), "Only shape attributes are allowed.");
            this.Filter = filter;
            this.Attributes = attributes;
        }

        [SerializeElement]
        public IExpression Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        [SerializeElement]
        public IAttribute[] Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        public override void ProcessAfterCore(IEnumerable<Transformation<IShape>> transforms)
        {
            foreach (var t in transforms.Where(a => NormalCondition(a)))
            {
                foreach (var attribute in Attributes)
                {
                    if (attribute.Has(t.Before) && attribute.Has(t.After))
                    {
                        var value = attribute.Get(t.Before);
                        attribute.Set(t.After, value);
                    }
                }
            }
        }

        public override bool IsReplaceable(ProcessorBase processor)
        {
            var p = processor as ProcessorKeepAttributesShapes;
            // Only the attribute sets are compared, so processors with different filters still
            // count as replaceable.
            return p.IsNotNull() && p.Attributes.AreEqual(this.Attributes);
        }

        private bool NormalCondition(Transformation<IShape> a)
        {
            // A pair qualifies only when both shapes exist and the After shape has an underlying
            // object; a null Filter accepts every such pair.
            return a.Before.IsNotNull() && a.After.IsNotNull() && a.After.UnderlyingObject.IsNotNull() &&
                     (Filter.IsNull() || Filter.Evaluate(a.Before).Result);
        }
    }
}
