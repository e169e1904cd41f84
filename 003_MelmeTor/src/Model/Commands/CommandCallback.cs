/*
 * Wraps a plain Action as a command. Availability is the optional Available predicate combined
 * with the base check. Execute runs the action between the before and after events, inside a log
 * scope named after the title id, through MelmeTor.Execute.Call in NeverFailLogExceptions mode.
 */
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Logging;

namespace MelmeTor.Model.Commands
{
    public class CommandCallback : CommandBase
    {
        Action cmd;
        public Predicate<object> Available { get; set; }

        public CommandCallback(Container container, Action cmd, LocalizedText displayName)
            : base(container, displayName, IconId.Empty)
        {
            Cmd = cmd;
        }

        public CommandCallback(Container container, Action cmd, Predicate<object> available, LocalizedText displayName)
            : base(container, displayName, IconId.Empty)
        {
            Cmd = cmd;
            Available = available;
        }

        /// <summary>
        /// Bindable form of CanExecute(null); NotifyCanExecuteChanged raises its change notice so
        /// bound views read it again.
        /// </summary>
        public bool IsAvailable
        {
            get { return CanExecute(null); }
        }

        public override void NotifyCanExecuteChanged(EventArgs e = null)
        {
            base.NotifyCanExecuteChanged(e);
            InternalNotifyPropertyChanged("IsAvailable");
        }

        public override bool CanExecute(object parameter)
        {
            // A null Available counts as available, and the predicate receives this command, not
            // parameter.
            return (Available != null ? Available(this) : true)
                   && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            // E.g. a title id "Save" gives the scope name "Save.Execute".
            string scopeName = string.Format("{0}.Execute", this.Title.Id);
            using (new LogScope(Logging.Logger.Instance, scopeName))
            {
                MelmeTor.Execute.Call(DoExecute, MelmeTor.Execute.Mode.NeverFailLogExceptions);
            }
        }

        Action Cmd
        {
            get { return cmd; }
            set { cmd = value; }
        }

        /// <summary>
        /// If Cmd throws, the exception leaves this method before OnAfterCommandExecuted, so the
        /// after event is skipped for that run.
        /// </summary>
        void DoExecute()
        {
            OnBeforeCommandExecuted();
            Cmd();
            OnAfterCommandExecuted();
        }
    }
}
