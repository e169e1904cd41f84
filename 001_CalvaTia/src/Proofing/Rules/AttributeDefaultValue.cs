using System.Linq;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Proofing.Rules
{
    public static class AttributeDefaultValue
    {
        extension(IAttribute attribute)
        {
            /// <summary>
            /// The value an attribute with a fixed value set starts from: the first entry of the
            /// set (e.g. no arrowheads for the outline arrow style); null without a value set.
            /// </summary>
            public object DefaultValue
            {
                get { return attribute.ValueSet == null ? null : attribute.ValueSet.FirstOrDefault(); }
            }
        }
    }
}
