/*
 * Writes stored attribute values onto a destination shape in the order given by
 * AttributeSetSorter.
 */
using System.Collections.Generic;

using CalvaTia.Common.Attributes;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;

using MelmeTor.Model;

namespace CalvaTia.FormatPainter.Models
{
    public class FormatApplicator
    {
        public virtual void Apply(Container container, Dictionary<IAttribute, object> values, IShape dst)
        {
            foreach (IAttribute a in container.Factory.Create<AttributeSetSorter>().OrderAttributes(values.Keys))
            {
                // Attributes the destination shape does not support are skipped without an error,
                // so applying to a shape of another kind sets only what it has.
                if (a.Has(dst))
                {
                    a.Set(dst, values[a]);
                }
            }
        }
    }
}
