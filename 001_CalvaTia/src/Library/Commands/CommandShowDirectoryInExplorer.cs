/*
 * Opens Windows Explorer on a stored directory path, available only while that directory exists.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;

namespace CalvaTia.Library.Commands
{
    public class CommandShowDirectoryInExplorer : CommandCustomBase
    {
        public CommandShowDirectoryInExplorer(Container container, string directory)
            : base(container)
        {
            Directory = directory;
        }

        public string Directory { get; set; }

        protected override bool CanExecuteCore(object parameter)
        {
            return System.IO.Directory.Exists(Directory);
        }

        protected override void ExecuteCore(object param)
        {
            var programName = Programs.WindowsExplorer;
            // /n opens a new window and /select highlights the directory inside its parent folder;
            // the quotes keep a path with spaces as one argument.
            var args = string.Format(@"/n,/select,""{0}""", Directory);
            Container.Factory.Create<ProcessStarter>().Run(programName, args);
        }
    }
}
