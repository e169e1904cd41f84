/*
 * Opens Windows Explorer with the source file of one index entry selected. Whether the command may
 * run is decided by CalculateCanExecute. That method is handed to an AsyncCanExecute helper set to
 * asynchronous mode, so the file-system checks go through that helper rather than being computed
 * directly in CanExecuteCore.
 */
namespace CalvaTia.Library.Commands
{
    using Index;
    using CalvaTia.Library.Models;
    using System.IO;
    using MelmeTor;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Os;

    public class CommandShowPartInExplorer : CommandCustomBase
    {
        private IndexEntry m_entry;
        private AsyncCanExecute m_asyncCanExecute;

        public CommandShowPartInExplorer(Container container, IndexEntry entry) : base(container)
        {
            Entry = entry;
            AsyncCanExecute = new AsyncCanExecute(container) {
                Parent = this, 
                Asynchronous = true,
                CanExecuteFunc = CalculateCanExecute
            };
        }

        public IndexEntry Entry
        {
            get
            {
                return m_entry;
            }

            set
            {
                m_entry = value;
            }
        }

        public AsyncCanExecute AsyncCanExecute
        {
            get
            {
                return m_asyncCanExecute;
            }

            set
            {
                m_asyncCanExecute = value;
            }
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return AsyncCanExecute.CanExecute(parameter);
        }

        protected override void ExecuteCore(object param)
        {
            var executable = Programs.WindowsExplorer;
            // The path is quoted so that spaces survive; /select makes Explorer open the
            // containing folder with the file highlighted.
            var args = "/e, /select, \"" + SourcePathFileInfo(Entry).FullName + "\"";

            Container.Factory.Create<ProcessStarter>().Run(executable, args);
        }

        public bool CalculateCanExecute()
        {
            var libraryPath = Container.ComponentByType<CalvaTia.Library.Library>().Paths.FindLibraryPath(new PartPath(Entry).Root);
            // True only when the entry's root maps to a known library path, that path is Online
            // and the located source file exists. A missing library path short-circuits before
            // State is read.
            return libraryPath.IsNotNull() && libraryPath.State.Value == LibraryPathState.Online && SourcePathFileInfo(Entry).Exists;
        }

        private static FileInfo SourcePathFileInfo(IndexEntry entry)
        {
            return new PartPath(entry).LocateSourceFile();
        }
    }
}
