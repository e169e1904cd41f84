/*
 * Counts warning fixes without sending any event itself. Each run of a matched command increments
 * the preference-backed NumFixes, and the total reaches analytics only as no_of_fixes in the next
 * identify event.
 */
using System;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Proofing.Nodes;

namespace CalvaTia.Analytics.Models {
	public class ObservedCommandWarningFix : ObservedTypeBase {
		//Never set back to 0, since analytics is sent at launch
		public DocObj<int> NumFixes { get; set; }

		public ObservedCommandWarningFix(Container container, Analytics analytics) : base(container, analytics, typeof(CommandWarningFix)) {
			NumFixes = DocFactory.CreatePref(container, "PREFERENCE_NUM_FIXES", 0);
		}

		public override void ObjectCreated(object target) {
			((CommandBase) ((CommandWarningFix) target)).AfterCommandExecuted += OnAfterExecuted;
		}

		public void OnAfterExecuted(object sender, EventArgs e) {
			Execute.Call(() => {
				NumFixes.Value++;
			}, Execute.Mode.Catch);
		}
	}
}
