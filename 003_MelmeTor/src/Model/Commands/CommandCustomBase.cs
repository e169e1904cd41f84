/*
 * Base for commands whose work runs through an exception guard; subclasses supply ExecuteCore and
 * may override CanExecuteCore and ExecutePrecondition. CanExecute combines the base check with
 * CanExecuteCore, and any exception there becomes a logged false. Execute checks the precondition
 * first and shows a modal message keyed by the type name when it fails. Otherwise it runs the
 * before event, ExecuteCore and the after event through ExceptionHandler, which every constructor
 * sets to an ExceptionGuardCatchAndShowMessage. Error supplies the text used by OnError, the
 * default exception callback of the sliced UI-thread helpers.
 */
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Logging;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;

namespace MelmeTor.Model.Commands
{
    public abstract class CommandCustomBase : CommandBase
    {
        /// <summary>
        /// Explicit error text; while it is null, Error derives a key from the title instead.
        /// </summary>
        LocalizedText error;
        IExceptionGuard exceptionHandler;
        protected abstract void ExecuteCore(object value);

        public CommandCustomBase(Container container)
            : base(container)
        {
            // The guard can be swapped later through ExceptionHandler, and Execute uses whichever
            // guard is set at call time.
            ExceptionHandler = new ExceptionGuardCatchAndShowMessage(Container, this);
        }

        public CommandCustomBase(Container container, IconId iconId)
            : base(container, iconId)
        {
            ExceptionHandler = new ExceptionGuardCatchAndShowMessage(Container, this);
        }

        public CommandCustomBase(Container container, LocalizedText title, IconId iconId)
            : base(container, title, iconId)
        {
            ExceptionHandler = new ExceptionGuardCatchAndShowMessage(Container, this);
        }

        protected virtual bool CanExecuteCore(object value)
        {
            return true;
        }

        protected virtual bool ExecutePrecondition(object value)
        {
            return true;
        }

        public override bool CanExecute(object parameter)
        {
            try
            {
                // Short-circuits, so CanExecuteCore is not called when the base check already
                // fails.
                return base.CanExecute(parameter) && CanExecuteCore(parameter);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return false;
            }
        }

        public override void Execute(object parameter)
        {
            // Runs outside the guard, so an exception thrown by ExecutePrecondition reaches the
            // caller.
            if (!ExecutePrecondition(parameter))
            {
                ShowPreconditionMessage(ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE);
                return;
            }

            // The before and after events run inside the guard: a limitation check that cancels
            // the command (UserCanceledException) skips ExecuteCore and the after event.
            ExceptionHandler.Call(delegate { OnBeforeCommandExecuted(); ExecuteCore(parameter); OnAfterCommandExecuted(); });
        }

        public virtual void ShowPreconditionMessage(LocalizedText title)
        {
            // E.g. a subclass named CommandExport looks up the key
            // "CommandExport.Precondition.Failed".
            var error = new LocalizedText(GetType().Name + ".Precondition.Failed");
            var messageBox = new MessageBoxModel(Container, title, error);
            Container.ComponentByType<ViewRegistry>().Show(messageBox, WindowShowMode.Modal);
        }

        public LocalizedText Error
        {
            get
            {
                // With no explicit error, a title id "Export" yields "Export.Invalid". The result
                // stays an UnlocalizedText when the title is one, and a new object is built on
                // every read.
                return error == null ? Title is UnlocalizedText ? new UnlocalizedText(Title.Id + ".Invalid")
                                                           : new LocalizedText(Title.Id + ".Invalid") : error;
            }
            set
            {
                error = value;
                InternalNotifyPropertyChanged("Error");
            }
        }

        public IExceptionGuard ExceptionHandler
        {
            get { return exceptionHandler; }
            set { exceptionHandler = value; }
        }

        protected virtual void OnError(Exception ex)
        {
            MelmeTor.Execute.OnExceptionUIErrorMessage(Container, ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE, Error, ex);
        }

        /// <summary>
        /// Passes OnError as the callback, so failures of the sliced task are reported with this
        /// command's Error text.
        /// </summary>
        protected void ProcessSlicedInUiThread(MelmeTor.Threading.Tasks.TaskBase node)
        {
            MelmeTor.Threading.Tasks.ProcessSlicedInUiThread(Container, node, OnError);
        }

        protected void ProcessSlicedInUiThread(MelmeTor.Threading.Tasks.TaskBase node, Action<Exception> onException)
        {
            MelmeTor.Threading.Tasks.ProcessSlicedInUiThread(Container, node, onException);
        }
    }
}
