/*
 * Reuses the ObservedCommandBase subscription for CommandInsertShape but replaces its handler.
 * Each insert is tracked with the entry's IndexEntryType as text under "type", and the
 * property-less base event is not sent.
 */
using System;
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Application.Analytics;
using MelmeTor.Model;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;

namespace CalvaTia.Analytics.Models {
	public class ObservedCommandInsertShape : ObservedCommandBase {
		public ObservedCommandInsertShape(Container container, Analytics analytics) : base(container, analytics, typeof(CommandInsertShape)) {}

		public override void OnAfterExecuted(object sender, EventArgs e) {
			Execute.Call(() => {
				this.Analytics.Track(CreateEvent(((CommandInsertShape) sender).Entry.Type));
			}, Execute.Mode.Catch);
		}

		public AnalyticsEvent CreateEvent(IndexEntryType type) {
			return AnalyticsEventFactory.Create(this.Type.FullName, new Dictionary<string, string>() {
				{"type", type + ""}
			});
		}
	}
}
