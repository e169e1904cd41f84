/*
 * After a registration runs, resends the identify and application_active events so the licence
 * tier and install data are recomputed. It then lets the base class track the plain command event.
 */
using System;
using MelmeTor;
using MelmeTor.Model;
using CalvaTia.Limitations.Commands;

namespace CalvaTia.Analytics.Models {
	public class ObservedCommandRegister : ObservedCommandBase {
		public ObservedCommandRegister(Container container, Analytics analytics) : base(container, analytics, typeof(CommandRegister)) {}

		public override void OnAfterExecuted(object sender, EventArgs e) {
			Execute.Call(() => {
				this.Analytics.Identify(AnalyticsEventFactory.CreateIdentify(Container, this.Analytics));
				this.Analytics.Track(AnalyticsEventFactory.CreateActive(Container));
			}, Execute.Mode.Catch);
			base.OnAfterExecuted(sender, e);
		}
	}
}
