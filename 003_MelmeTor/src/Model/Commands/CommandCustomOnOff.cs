/*
 * Turns a command into an on/off toggle: executing it flips IsChecked, and subclasses provide the
 * stored value through GetIsChecked and SetIsChecked. Failures in either accessor are logged or
 * handled rather than propagated. Changes in executability are also announced as IsAvailable
 * property changes.
 */
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Os;

namespace MelmeTor.Model.Commands
{
	public abstract class CommandCustomOnOff : CommandCustomBase
	{
		protected abstract bool GetIsChecked();
		protected abstract void SetIsChecked(bool value);

		protected CommandCustomOnOff(Container container) : base(container)
		{ }

		protected CommandCustomOnOff(Container container, IconId iconId) : base(container, iconId)
		{ }

		protected CommandCustomOnOff(Container container, LocalizedText title, IconId iconId) : base(container, title, iconId)
		{ }

		protected override void ExecuteCore(object value)
		{
			IsChecked = !IsChecked;
		}

		public virtual void SetIsCheckedProgramInitiated(bool value)
		{
			CallProgramInitiated(() => IsChecked = value);
		}

		public virtual bool IsChecked
		{
			get
			{
				// If GetIsChecked throws, the exception is logged and the state is reported as
				// false.
				bool result = false;
				try
				{
					result = GetIsChecked();
				}
				catch(Exception exc)
				{
					Logger.LogException(exc);
				}
				return result;
			}
			set
			{
				ExceptionHandler.Call(() => SetIsChecked(value));
			}
		}

		public virtual void NotifyIsCheckedChanged(EventArgs e = null)
		{
			InternalNotifyPropertyChanged("IsChecked");
		}

		public bool IsAvailable
		{
			get
			{
				return CanExecute(null);
			}
		}

		public override void NotifyCanExecuteChanged(EventArgs e = null)
		{
			base.NotifyCanExecuteChanged(e);
			// IsAvailable is computed from CanExecute(null), so it has to be announced again
			// whenever executability changes.
			InternalNotifyPropertyChanged("IsAvailable");
		}

	}
}
