using System;
using System.Windows;
using System.Windows.Controls;
using CalvaTia.Common.Models;
using CalvaTia.Common.Runtime;
using CalvaTia.Proofing.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Patterns.Filtering;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;
using MelmeTor.Math;
using MelmeTor.Patterns;
using MelmeTor.Threading;
using Microsoft.Office.Interop.PowerPoint;
using SlideNumberFilter = CalvaTia.Common.Models.SlideNumberFilter;

namespace CalvaTia.Proofing.Commands
{
	/// <summary>
	/// Runs a check over the whole presentation and measures its duration; subclasses narrow the
	/// check by overriding CreateSlideFilter.
	/// </summary>
	public class CommandCheckAllSlides : CommandBase
	{
		public CommandCheckAllSlides(WindowContext context) : this(context, new IconId("Cmd_CheckAllSlides"))
		{
		}


		public CommandCheckAllSlides(WindowContext context, IconId iconId) :
			base(context, iconId)
		{
			Context = context;
			IsExecuting = new DocObj<bool>(Container);
			IsExecuting.PropertyChanged += OnIsExecutingPropertyChanged;
			BeforeCommandExecuted += OnBeforeCommandExecuted;
			AfterCommandExecuted += OnAfterCommandExecuted;
		}


		public override bool CanExecute(object parameter)
		{
			// Blocks a second start while a check is still running; IsExecuting changes raise
			// CanExecuteChanged through OnIsExecutingPropertyChanged.
			return base.CanExecute(parameter) && !IsExecuting.Value;
		}


		public override void Execute(object parameter)
		{
			try
			{
				using (new LogScope(MelmeTor.Logging.Logger.Instance, string.Format("({0}ed)", GetType().DevelopmentName())))
				{
					// Must run before Check so the worker's Finished and Aborted events are hooked
					// before the check can raise them.
					OnBeforeCommandExecuted();

					ExecutionStart = DateTime.UtcNow;
					if (Context.IsNotNull())
					{
						// A null filter means every slide is checked.
						Context.Components.ComponentByType<ProofingDocument>().Check(CreateSlideFilter());
					}
					else
					{
						// Without a context there is no worker, so the finish handler is called
						// directly to record the end of the run.
						OnExecutionFinishedHandler(this, null);
					}
				}
			}
			catch (Exception ex)
			{
				// On failure the worker events are dropped and IsExecuting is reset, otherwise the
				// command would stay disabled.
				MelmeTor.Logging.Logger.LogException(ex);
				WorkerObj = null;
				IsExecuting.Value = false;
			}
		}


		// Реакция модели документа: запускается в конце проверки.
		private void OnExecutionFinishedHandler(object sender, EventArgs e)
		{
			// Ignores worker events that arrive when no run started by this command is active.
			if (IsExecuting.Value)
			{
				OnExecutionFinishedCore();
				// Put the focus inside the tree view of the big pane after a short delay.
				if (Context.IsNotNull() && Context.PaneBySize(PaneSize.Big).CustomTaskPane.IsNotNull())
				{
					// The 100 ms delay lets the pane finish updating before focus is moved; the
					// call is sent to the UI thread.
					TimerUtils.Once(TimeSpan.FromMilliseconds(100), SetFocusToUiElementInCheckPane, MelmeTor.Execute.Mode.UiThread);
				}
			}
		}


		// Реакция модели документа: запускается при прерывании проверки и показывает сообщение.
		private void OnExecutionAbortedHandler(object sender, LocalizedTextArgs e)
		{
			if (IsExecuting.Value)
			{
				OnExecutionFinishedCore();
				Container.ComponentByType<ViewRegistry>().Show(
					new MessageBoxModel(
						Context.Container, 
						ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE, 
						e.Text), 
						WindowShowMode.ShowDialog);
			}
		}


		// Общие действия после завершения проверки.
		private void OnExecutionFinishedCore()
		{
			// IsExecuting is cleared first so the command becomes available again even if later
			// steps throw.
			IsExecuting.Value = false;
			ExecutionFinished = DateTime.UtcNow;
			// Example: start 10:00:00.000 and finish 10:00:02.500 give a duration of 2.5 seconds.
			Duration = ExecutionFinished.Subtract(ExecutionStart);
			OnAfterCommandExecuted();
		}


		// Метод только для переопределения в потомках.
		// По умолчанию (реализация в классе CommandCheckAllSlides) не создаётся фильтр слайдов.
		protected virtual ISequenceFilter<Slide> CreateSlideFilter()
		{
			return null;
		}


		// Сообщает, когда можно выполнить команду.
		private void OnIsExecutingPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			NotifyCanExecuteChanged(null);
		}


		// Признак того, что в данный момент проверка слайдов в процессе.
		public DocObj<bool> IsExecuting { get; set; }

		public WindowContext Context { get; private set; }

		// Продолжительность проверки слайдов (приближенная)
		public TimeSpan Duration { get; private set; }

		// Время начала проверки (относительно UTC)
		private DateTime ExecutionStart;

		// Время завершения проверки (относительно UTC)
		private DateTime ExecutionFinished;

		// Объект, занятый проверкой.
		private Worker m_worker;

		// Подписывается на события объекта проверки и отмечает, что проверка началась.
		private void OnBeforeCommandExecuted(object sender, EventArgs e)
		{
			if (Context.IsNotNull())
			{
				// The worker is taken from the document component, so each run subscribes to the
				// current worker.
				WorkerObj = Context.ComponentByType<ProofingDocument>().Core.Worker;
			}
			IsExecuting.Value = true;
		}


		private void OnAfterCommandExecuted(object sender, EventArgs e)
		{
			// Здесь происходит отписка от событий.
			WorkerObj = null;
		}


		/// <summary>
		/// Setter only: it unsubscribes from the old worker before subscribing to the new one, so
		/// handlers are never attached twice; assigning null only unsubscribes.
		/// </summary>
		private Worker WorkerObj
		{
			set
			{
				if (m_worker.IsNotNull())
				{
					m_worker.Aborted -= OnExecutionAbortedHandler;
					m_worker.Finished -= OnExecutionFinishedHandler;
				}
				m_worker = value;
				if (m_worker.IsNotNull())
				{
					m_worker.Finished += OnExecutionFinishedHandler;
					m_worker.Aborted += OnExecutionAbortedHandler;
				}
			}
		}


		// Sets the focus to the tree view without waiting for the call to complete.
		private void SetFocusToUiElementInCheckPane()
		{
			MelmeTor.Execute.Call(ExecuteFocus, MelmeTor.Execute.Mode.FireAndForget);
		}


		private void ExecuteFocus()
		{
			// The tree view can be missing if the pane has no such child; then focus is left
			// alone.
			TreeView treeView = Context.PaneBySize(PaneSize.Big).WpfPane.FindVisualChild<TreeView>();
			if (treeView.IsNotNull())
			{
				treeView.Focus();
			}
		}
	}
}
