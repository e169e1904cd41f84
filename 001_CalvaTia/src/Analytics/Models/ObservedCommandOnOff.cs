/*
 * Tracks each run of a matched CommandOnOff, sending its IsChecked state as text under "value";
 * the event name comes from this observer's Type.
 */
using System;
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Analytics.Models {
	public class ObservedCommandOnOff : ObservedTypeBase {
		public ObservedCommandOnOff(Container container, Analytics analytics) : base(container, analytics, typeof(CommandOnOff)) {}

		public override void ObjectCreated(object target) {
			((CommandBase) ((CommandOnOff) target)).AfterCommandExecuted += OnAfterExecuted;
		}

		public virtual void OnAfterExecuted(object sender, EventArgs e) {
			Execute.Call(() => this.Analytics.Track(AnalyticsEventFactory.Create(this.Type.FullName, new Dictionary<string, string>() {
				{"value", ((CommandOnOff) sender).IsChecked + ""}
			})), Execute.Mode.Catch);
		}
	}
}
