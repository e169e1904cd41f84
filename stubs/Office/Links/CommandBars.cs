// Stand-in for the host (Office runtime), not the real interop: the application's command bars, through which
// the add-in runs built-in commands by their idMso. The stand-in runs none itself: it raises Executing, so that
// a host example or a test can carry a command out (or refuse it by throwing).
using System;

namespace Microsoft.Office.Core
{
    public partial class CommandBars
    {
        /// <summary>Raised with the idMso of each command run.</summary>
        public event Action<string> Executing;

        public void ExecuteMso(string idMso)
        {
            var executing = Executing;
            if (executing != null) executing(idMso);
        }
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Application
    {
        private Microsoft.Office.Core.CommandBars commandBars;

        public Microsoft.Office.Core.CommandBars CommandBars
        {
            get { return commandBars ?? (commandBars = new Microsoft.Office.Core.CommandBars()); }
        }
    }
}
