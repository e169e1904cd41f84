/*
 * Opens Windows Explorer on the directory of one library path, with that directory selected. The
 * command is enabled only while the path's state is Online. When asked to observe the path, it
 * listens to the state's property changes and raises can-execute changed, so anything bound to the
 * command re-checks it as the path goes online or offline.
 */
namespace CalvaTia.Library.Commands
{
    using CalvaTia.Library.Models;
    using MelmeTor.Application.Localization;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Os;

    public class CommandShowLibraryPathInExplorer : CommandCustomBase
    {
        private LibraryPath m_path;

        public CommandShowLibraryPathInExplorer(Container container, LibraryPath path, LocalizedText title, bool observePath)
            : base(container, title, new IconId(1580191434))
        {
            Path = path;

            // The handler is attached once, to the path passed in here; assigning Path later does
            // not move it to the new path.
            if (observePath) {
                Path.State.PropertyChanged += OnStateChanged;
            }
        }

        public LibraryPath Path
        {
            get
            {
                return m_path;
            }

            set
            {
                m_path = value;
            }
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return Path.State.Value == LibraryPathState.Online;
        }

        protected override void ExecuteCore(object param)
        {
            var executable = Programs.WindowsExplorer;
            var args = "/e, /select, \"" + Path.Dir().FullName + "\"";

            Container.Factory.Create<ProcessStarter>().Run(executable, args);
        }

        public void OnStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyCanExecuteChanged();
        }
    }
}
