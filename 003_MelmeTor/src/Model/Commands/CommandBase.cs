/*
 * Base for model commands exposed through ICommand: subclasses implement Execute, and CanExecute
 * is true only when every ExecuteCondition agrees. ExecuteProgramInitiated runs an action inside a
 * transaction on ProgramInitiatedCounter. Before- and after-execution handlers sit in delegate
 * fields that are updated lock-free. Hotkey matching uses both the Hotkeys list and a key taken
 * from the title's underscore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MelmeTor.Application.Localization;
using MelmeTor.Os;

namespace MelmeTor.Model.Commands
{
	public abstract partial class CommandBase : ModelBase, ICommand
	{
		/// <summary>
		/// Each concrete command implements this; it does not check CanExecute, so callers that
		/// want that guard use ExecuteIfCan.
		/// </summary>
		public abstract void Execute(object parameter);

		/// <summary>
		/// Passing null text makes the main constructor build a title from the runtime type name
		/// and use an empty icon.
		/// </summary>
		protected CommandBase(Container container) : this(container, null)
		{ }

		protected CommandBase(Container container, IconId iconId) : this(container, null, iconId)
		{ }

		public virtual void NotifyCanExecuteChanged(EventArgs args = null)
		{
			m_canExecuteChangedEvent.Raise(this, args);
		}

		private SmartWeakEvent<EventHandler> m_canExecuteChangedEvent = new SmartWeakEvent<EventHandler>();
		public event EventHandler CanExecuteChanged
		{
			add
			{
				m_canExecuteChangedEvent.Add(value);
			}
			remove
			{
				m_canExecuteChangedEvent.Remove(value);
			}
		}

		protected CommandBase(Container container, LocalizedText text, IconId iconId) : base(container)
		{
			// These empty defaults mean CanExecute and HandlesHotkey never enumerate null before a
			// subclass assigns its own lists.
			Hotkeys = Enumerable.Empty<Hotkey>();
			ExecuteConditions = Enumerable.Empty<IExecuteCondition>();

			// A null text gives a title keyed by the class name, so a class named OpenCommand gets
			// LocalizedText("OpenCommand").
			Title = text.IsNull() ? new LocalizedText(GetType().Name) : text;
			IconId = iconId.IsNull() ? Model.IconId.Empty : iconId;
			IsVisible = new DocObj<bool>(container, true);
			ProgramInitiatedCounter = new DocObj<int>(container);
		}

		public virtual bool CanExecute(object parameter)
		{
			// All over an empty sequence is true, so a command with no conditions can always
			// execute.
			return ExecuteConditions.All(_ => _.CanExecute());
		}

		public void ExecuteProgramInitiated(object parameter)
		{
			CallProgramInitiated(() => Execute(parameter));
		}

		protected void CallProgramInitiated(Action action)
		{
			// The using block disposes the transaction even if action throws.
			using(DocFactory.CreateTransaction(ProgramInitiatedCounter))
			{
				action();
			}
		}

		public void ExecuteIfCan(object parameter)
		{
			if(CanExecute(parameter))
				Execute(parameter);
		}

		protected void OnBeforeCommandExecuted()
		{
			if(HasBeforeCommandExecutedDelegates())
				m_beforeCommandExecutedEvent(this, null);
		}

		public bool HasBeforeCommandExecutedDelegates()
		{
			return m_beforeCommandExecutedEvent != null;
		}

		protected void OnAfterCommandExecuted()
		{
			if(m_afterCommandExecutedEvent != null)
				m_afterCommandExecutedEvent(this, null);
		}

		private EventHandler m_beforeCommandExecutedEvent, m_afterCommandExecutedEvent;

		public event EventHandler BeforeCommandExecuted
		{
			add
			{
				// Lock-free add: the handler is combined onto a snapshot, which is published only
				// if the field still holds that snapshot. If another thread changed the field in
				// the meantime, CompareExchange returns the newer value and the loop retries with
				// it. The remove accessors and the after-event use the same loop.
				EventHandler newEvent, resultEvent = m_beforeCommandExecutedEvent;
				EventHandler sourceEvent;
				do
				{
					sourceEvent = resultEvent;
					newEvent = (EventHandler)Delegate.Combine(sourceEvent, value);
					resultEvent = System.Threading.Interlocked.CompareExchange(ref m_beforeCommandExecutedEvent, newEvent, sourceEvent);
				} while(resultEvent != sourceEvent);
			}
			remove
			{
				EventHandler newEvent, resultEvent = m_beforeCommandExecutedEvent;
				EventHandler sourceEvent;
				do
				{
					sourceEvent = resultEvent;
					newEvent = (EventHandler)Delegate.Remove(sourceEvent, value);
					resultEvent = System.Threading.Interlocked.CompareExchange(ref m_beforeCommandExecutedEvent, newEvent, sourceEvent);
				} while(resultEvent != sourceEvent);
			}
		}

		public event EventHandler AfterCommandExecuted
		{
			add
			{
				EventHandler newEvent, resultEvent = m_afterCommandExecutedEvent;
				EventHandler sourceEvent;
				do
				{
					sourceEvent = resultEvent;
					newEvent = (EventHandler)Delegate.Combine(sourceEvent, value);
					resultEvent = System.Threading.Interlocked.CompareExchange(ref m_afterCommandExecutedEvent, newEvent, sourceEvent);
				} while(resultEvent != sourceEvent);
			}
			remove
			{
				EventHandler newEvent, resultEvent = m_afterCommandExecutedEvent;
				EventHandler sourceEvent;
				do
				{
					sourceEvent = resultEvent;
					newEvent = (EventHandler)Delegate.Remove(sourceEvent, value);
					resultEvent = System.Threading.Interlocked.CompareExchange(ref m_afterCommandExecutedEvent, newEvent, sourceEvent);
				} while(resultEvent != sourceEvent);
			}
		}

		private LocalizedText m_title;
		public LocalizedText Title
		{
			get { return m_title; }
			set
			{
				m_title = value;
				InternalNotifyPropertyChanged("Title");
			}
		}

		private LocalizedText m_description;
		public LocalizedText Description
		{
			get
			{
				// Without an explicit description, a new text is built from the title id on every
				// get and is not stored, so id "Open" gives "Open_Description".
				if(m_description == null)
					return new LocalizedText(Title.Id + "_Description");

				return m_description;
			}
			set
			{
				m_description = value;
				InternalNotifyPropertyChanged("Description");
			}
		}

		public DocObj<bool> IsVisible { get; set; }
		public DocObj<int> ProgramInitiatedCounter { get; set; }
		public IconId IconId { get; set; }
		public object VisualRepresentation { get; set; }
		public Func<Dictionary<string, string>> CreateAdditionalLoggingParamsFunc { get; set; }

		public bool HandlesHotkey(Keys key)
		{
			// A title without an underscore parses to Keys.None, so the None guard stops that case
			// from matching a key of None.
			return Hotkeys.Any(_ => _.Key == key) || (key != Keys.None && ParseKey(Title).Key == key);
		}

		public IEnumerable<Hotkey> Hotkeys { get; set; }
		public IEnumerable<IExecuteCondition> ExecuteConditions { get; set; }
		public IEnumerable<IEventNotifier> EventNotifiers { get; set; }

		public static Hotkey ParseKey(LocalizedText text)
		{
			var key = Keys.None;
			if(text != null && text.ToString().Contains("_"))
			{
				var str = text.ToString();
				// Takes the single character after the first underscore and uppercases it, so
				// "_Save" gives "S" and then Keys.S. Enum.Parse throws if that character names no
				// Keys member.
				key = (Keys)Enum.Parse(typeof(Keys), str.Substring(str.IndexOf('_') + 1, 1).ToUpper());
			}
			return new Hotkey(Modifiers.None, key);
		}

		public override string ToString()
		{
			return Title.ToString();
		}
	}
}
