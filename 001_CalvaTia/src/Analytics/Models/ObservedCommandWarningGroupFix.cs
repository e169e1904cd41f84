/*
 * Tracks each run of a matched CommandWarningGroupFix as a property-less event; this observer does
 * not change NumFixes.
 */
using System;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Proofing.Nodes;

namespace CalvaTia.Analytics.Models {
	public class ObservedCommandWarningGroupFix : ObservedTypeBase {
		public ObservedCommandWarningGroupFix(Container container, Analytics analytics) : base(container, analytics, typeof(CommandWarningGroupFix)) {}

		public override void ObjectCreated(object target) {
			((CommandBase) ((CommandWarningGroupFix) target)).AfterCommandExecuted += OnAfterExecuted;
		}

		public void OnAfterExecuted(object sender, EventArgs e) {
			Execute.Call(() => this.Analytics.Track(AnalyticsEventFactory.Create(this.Type.FullName)), Execute.Mode.Catch);
		}
	}
}
