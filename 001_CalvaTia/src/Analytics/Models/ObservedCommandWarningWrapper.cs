/*
 * Claims CommandWarningWrapper instances but attaches nothing, so objects matched here first
 * produce no analytics.
 */
using MelmeTor.Model;
using CalvaTia.Proofing.Nodes;

namespace CalvaTia.Analytics.Models {
	public class ObservedCommandWarningWrapper : ObservedTypeBase {
		public ObservedCommandWarningWrapper(Container container, Analytics analytics) : base(container, analytics, typeof(CommandWarningWrapper)) {}

		public override void ObjectCreated(object target) {}
	}
}
