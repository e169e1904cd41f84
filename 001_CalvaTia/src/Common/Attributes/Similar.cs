/*
 * A comparer that calls two targets equal when the attribute's similarity comparer matches the
 * attribute values read from each target.
 */
using CalvaTia.Common.Interfaces;
using MelmeTor;

namespace CalvaTia.Common.Attributes {
	public class Similar : Base.BaseComparer {
		public Similar() {}
		public Similar(IAttribute attribute) : base(attribute) {}

		public override bool Equals(object target0, object target1) {
			return Attribute.ValueEqualityComparerSimilar.Equals(Attribute.Get(target0), Attribute.Get(target1));
		}
	}
}
