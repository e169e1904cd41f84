/*
 * Default observer for commands: it hooks each matched command's AfterCommandExecuted and tracks a
 * property-less event named "application_" plus the observed type's FullName.
 */
using System;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Analytics.Models {
	public class ObservedCommandBase : ObservedTypeBase {
		public ObservedCommandBase(Container container, Analytics analytics) : this(container, analytics, typeof(CommandBase)) {}
		/// <summary>
		/// Lets subclasses observe a narrower command type while keeping this subscription.
		/// </summary>
		public ObservedCommandBase(Container container, Analytics analytics, Type type) : base(container, analytics, type) {}

		public override void ObjectCreated(object target) {
			((CommandBase) target).AfterCommandExecuted += OnAfterExecuted;
		}

		public virtual void OnAfterExecuted(object sender, EventArgs e) {
			Execute.Call(() => this.Analytics.Track(AnalyticsEventFactory.Create(this.Type.FullName)), Execute.Mode.Catch);
		}
	}
}
