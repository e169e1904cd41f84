/*
 * Keeps a preference-backed count of slide checks. Before each run of a matched command it may
 * increment NumChecks, and after the run it tracks the total as no_of_checks, which CreateIdentify
 * also reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Proofing.Commands;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Nodes;

namespace CalvaTia.Analytics.Models {
	public class ObservedCommandCheckAllSlides : ObservedTypeBase {
		public ObservedCommandCheckAllSlides(Container container, Analytics analytics) : base(container, analytics, typeof(CommandCheckAllSlides)) {
			NumChecks = DocFactory.CreatePref(container, "PREFERENCE_NUM_CHECKS", 0);
		}

		public DocObj<int> NumChecks { get; set; }

		public override void ObjectCreated(object target) {
			CommandBase cmd = (CommandBase) target;
			cmd.BeforeCommandExecuted += OnBeforeExecuted;
			cmd.AfterCommandExecuted += OnAfterExecuted;
		}

		/// <summary>
		/// Counting before execution means MustCountAsCheck reads the proofing output as it was
		/// before this run.
		/// </summary>
		public void OnBeforeExecuted(object sender, EventArgs e) {
			Execute.Call(() => {
				if (MustCountAsCheck((CommandCheckAllSlides) sender)) {
					NumChecks.Value++;
				}
			}, Execute.Mode.Catch);
		}

		public void OnAfterExecuted(object sender, EventArgs e) {
			Execute.Call(() => {
				this.Analytics.Track(AnalyticsEventFactory.Create(this.Type.FullName, new Dictionary<string, string>() {
					{"no_of_checks", NumChecks.Value + ""}
				}));
			}, Execute.Mode.Catch);
		}

		/// <summary>
		/// A demo presentation never counts, so NumChecks stays the same, though the after-run
		/// event still goes out. Otherwise a run counts only when the current output holds no
		/// WarningNode, and a null command or context always counts.
		/// </summary>
		public virtual bool MustCountAsCheck(CommandCheckAllSlides cmd) {
			bool mustCount = true;
			if (this.Analytics.IsDemoPresentation.Value) {
				mustCount = false;
			} else if (Utils.IsNotNull(cmd) && Utils.IsNotNull(cmd.Context)) {
				mustCount = !cmd.Context.Components.ComponentByType<ProofingDocument>().RootOutput.AllNodes().OfType<WarningNode>().Any();
			}
			return mustCount;
		}
	}
}
