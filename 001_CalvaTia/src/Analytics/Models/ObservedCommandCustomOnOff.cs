/*
 * Tracks each run of a matched CommandCustomOnOff, with its IsChecked state as text under "value".
 * The casts cannot miss, because Analytics passes only objects that are instances of the observed
 * type.
 */
using System;
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Analytics.Models {
	public class ObservedCommandCustomOnOff : ObservedTypeBase {
		public ObservedCommandCustomOnOff(Container container, Analytics analytics) : base(container, analytics, typeof(CommandCustomOnOff)) {}

		public override void ObjectCreated(object target) {
			((CommandBase) ((CommandCustomOnOff) target)).AfterCommandExecuted += OnAfterExecuted;
		}

		public virtual void OnAfterExecuted(object sender, EventArgs e) {
			Execute.Call(() => this.Analytics.Track(AnalyticsEventFactory.Create(this.Type.FullName, new Dictionary<string, string>() {
				{"value", ((CommandCustomOnOff) sender).IsChecked + ""}
			})), Execute.Mode.Catch);
		}
	}
}
