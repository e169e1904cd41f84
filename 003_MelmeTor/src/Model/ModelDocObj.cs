/*
 * Defines two event-argument carriers and DocObj, an observable value whose storage lives in a
 * replaceable backing store. Writes go through Value, which skips a value the store already holds
 * unless forced, can move the work to the UI thread, and then stores the value with notification
 * suppressed. Afterwards it raises one Value change carrying the store's old and new contents. Doc
 * and Data are aliases of Value, and subclasses override InternalNotifyPropertyChanged to raise
 * further notifications.
 */
using System;
using System.ComponentModel;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Logging;

namespace MelmeTor.Model
{
	public class ExceptionArgs : EventArgs
	{
		public Exception Exception
		{
			get
			{
				return _exception;
			}
			set
			{
				_exception = value;
			}
		}

		Exception _exception;

		public ExceptionArgs(Exception exception)
		{
			Exception = exception;
		}
	}

	public class LocalizedTextArgs : EventArgs
	{
		public LocalizedText Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		LocalizedText _text;

		public LocalizedTextArgs(LocalizedText text)
		{
			Text = text;
		}
	}

	public class DocObj<T> : AnnotatedModelBase
	{
		// settings
		public bool ForceUiThreadOnly
		{
			get
			{
				return _forceUiThreadOnly;
			}
			set
			{
				_forceUiThreadOnly = value;
			}
		}

		public bool ForceNotifyOnValueChanged
		{
			get
			{
				return _forceNotifyOnValueChanged;
			}

			set
			{
				_forceNotifyOnValueChanged = value;
			}
		}

		// observed value
		/// <summary>
		/// The value, under the name some callers use.
		/// </summary>
		public T Doc
		{
			get { return Value; }
			set { Value = value; }
		}

		/// <summary>
		/// The value, under another name some callers use.
		/// </summary>
		public T Data
		{
			get { return Value; }
			set { Value = value; }
		}

		public virtual T Value
		{
			get
			{
				return BackingStore.Value;
			}
			set
			{
				// AreSame decides equality; with ForceNotifyOnValueChanged set, an equal value is
				// still written and notified.
				if (ForceNotifyOnValueChanged || !value.AreSame(BackingStore.Value))
				{
					if (ForceUiThreadOnly)
						Container.ComponentByType<Threading.WorkerThreadPool>().RunInUiThread(() => InternalSetValue(value), x => Logger.LogException(x), true, GetType().Name);
					else
						InternalSetValue(value);
				}
			}
		}

		public IBackingStore<T> BackingStore
		{
			get
			{
				return _backingStore;
			}
			set
			{
				_backingStore = value;
				// Swapping the store raises a Value change because the visible value now comes
				// from the new store; the constructor does this too.
				InternalNotifyPropertyChanged(DocObjConsts.PROPERTY_NAME_VALUE);
			}
		}
		
		// octor
		public DocObj(Container container, IBackingStore<T> backingStore)
			: base(container)
		{
			BackingStore = backingStore;
		}

		public DocObj(Container container)
			: this(container, new BackingStoreMemory<T>())
		{
		}

		/// <summary>
		/// The value goes into a fresh memory store, and the setter skips it if AreSame matches it
		/// with the store's initial content.
		/// </summary>
		public DocObj(Container container, T value)
			: this(container)
		{
			Value = value;
		}

		public DocObj(Container container, T value, IBackingStore<T> backingStore)
			: this(container, backingStore)
		{
			Value = value;
		}

		// methods
		protected void SetValue(Action action)
		{
			SetSuppressValueNotify(true);

			T oldValue = BackingStore.Value;
			
			try
			{
				action();
			}
			finally
			{
				SetSuppressValueNotify(false);
			}
			
			T newValue = BackingStore.Value;

			NotifyValueChanged(oldValue, newValue);
		}

		public void NotifyValueChanged()
		{
			if (!IsSuppressValueNotify())
				InternalNotifyPropertyChanged(DocObjConsts.PROPERTY_NAME_VALUE);
		}

		public void NotifyValueChanged(object oldValue, object newValue)
		{
			if (!IsSuppressValueNotify())
				InternalNotifyPropertyChanged(DocObjConsts.PROPERTY_NAME_VALUE, oldValue, newValue);
		}

		public override string ToString()
		{
			// Prints <null> for a null value instead of calling ToString on it.
			return !Value.IsNull() ? Value.ToString() : "<null>";
		}

		bool IsSuppressValueNotify()
		{
			return _isSuppressValueNotify;
		}

		void SetSuppressValueNotify(bool value)
		{
			_isSuppressValueNotify = value;
		}

		void InternalSetValue(T newValue)
		{
			// Suppression stops notifications raised during the store write. The new value is read
			// back from the store, so the notification carries what the store holds, which may
			// differ from newValue.
			SetSuppressValueNotify(true);
			T oldValue = BackingStore.Value;
			try
			{
				BackingStore.Value = newValue;
			}
			finally
			{
				SetSuppressValueNotify(false);
			}

			T backingStoreNewValue = BackingStore.Value;

			NotifyValueChanged(oldValue, backingStoreNewValue);
		}

		bool _forceUiThreadOnly;
		bool _forceNotifyOnValueChanged;
		IBackingStore<T> _backingStore;
		/// <summary>
		/// A single flag, not a counter: a nested SetValue clears it when its inner scope ends.
		/// </summary>
		bool _isSuppressValueNotify;
	}
}
