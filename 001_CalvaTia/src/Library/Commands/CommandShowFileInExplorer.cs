/*
 * Opens Windows Explorer with a stored file selected in its folder; the command is enabled only
 * while the file exists.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;

namespace CalvaTia.Library.Commands
{
    public class CommandShowFileInExplorer : CommandCustomBase
    {
        public CommandShowFileInExplorer(Container container, string file)
            : base(container)
        {
            File = file;
        }

        public string File { get; set; }

        protected override bool CanExecuteCore(object parameter)
        {
            return System.IO.File.Exists(File);
        }

        protected override void ExecuteCore(object param)
        {
            var programName = Programs.WindowsExplorer;
            // /select opens the containing folder with the file highlighted; quoting keeps a path
            // with spaces intact.
            var args = string.Format(@"/select,""{0}""", File);
            Container.Factory.Create<ProcessStarter>().Run(programName, args);
        }
    }
}
