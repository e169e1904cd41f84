/*
 * Inverts one attribute's equality: two targets count as equal here exactly when that attribute's
 * values on them differ under its own comparer.
 */
using System;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Attributes.Base;

namespace CalvaTia.Common.Attributes
{
    public class NotEqual : BaseComparer
    {
        public NotEqual() : base() { }

        public NotEqual(IAttribute attribute) : base(attribute) { }

        public override bool Equals(object target0, object target1)
        {
            return !this.Attribute.ValueEqualityComparerEquals.Equals(this.Attribute.Get(target0), this.Attribute.Get(target1));
        }
    }
}
