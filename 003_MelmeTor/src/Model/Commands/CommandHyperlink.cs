/*
 * Opens a URL through ProcessStarter.RunSafe when executed, raising the before and after events
 * around it. Availability combines an optional Available predicate, called with the command
 * itself, and the base check.
 */
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Os;

namespace MelmeTor.Model.Commands
{
    public class CommandHyperlink : CommandBase
    {
        public CommandHyperlink(Container container, string url) : base(container)
        {
            Url = url;
        }

        public CommandHyperlink(Container container, string url, IconId iconId)
            : base(container, iconId)
        {
            Url = url;
        }

        public CommandHyperlink(Container container, string url, LocalizedText text, IconId iconId)
            : base(container, text, iconId)
        {
            Url = url;
        }

        string url;
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public override void Execute(object parameter)
        {
            OnBeforeCommandExecuted();

            var process = new ProcessStarter();
            // Url is read at execute time, so a value changed after construction is used on the
            // next run.
            process.RunSafe(Url);

            OnAfterCommandExecuted();
        }

        public override bool CanExecute(object parameter)
        {
            // A null Available counts as available.
            return (Available != null ? Available(this) : true)
                   && base.CanExecute(parameter);
        }

        public Predicate<object> Available { get; set; }
    }
}
