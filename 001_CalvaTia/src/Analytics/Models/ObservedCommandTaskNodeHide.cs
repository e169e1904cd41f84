/*
 * Tracks each run of a matched CommandTaskNodeHide with a TaskType property. That property is the
 * Type of the command's Context, read as a Task and turned into text, and the event name comes
 * from the observed type.
 */
using System;
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Common.Nodes;

namespace CalvaTia.Analytics.Models {
	public class ObservedCommandTaskNodeHide : ObservedTypeBase {
		public ObservedCommandTaskNodeHide(Container container, Analytics analytics) : base(container, analytics, typeof(CommandTaskNodeHide)) {}

		public override void ObjectCreated(object target) {
			((CommandBase) ((CommandTaskNodeHide) target)).AfterCommandExecuted += OnAfterExecuted;
		}

		public void OnAfterExecuted(object sender, EventArgs e) {
			Execute.Call(() => this.Analytics.Track(
				AnalyticsEventFactory.Create(this.Type.FullName, new Dictionary<string, string>() {
					{"TaskType", (((CommandTaskNodeHide) sender).Context as Task).Type + ""}
				})), Execute.Mode.Catch);
		}
	}
}
