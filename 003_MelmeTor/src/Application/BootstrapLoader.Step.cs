using System;
using System.Linq;
using MelmeTor.Logging;

namespace MelmeTor.Application
{
    public partial class BootstrapLoader
    {
        private sealed partial class Step
        {
            /// <summary>
            /// "Namespace.Type.Method" of the action, the name the blacklist uses.
            /// </summary>
            public String FullName
            {
                get { return Action.Method.DeclaringType.FullName + "." + Action.Method.Name; }
            }

            /// <summary>
            /// Runs the action. A failure of a Continue step, or an exception of one of the
            /// AllowedExceptionTypes, is logged here and the sequence goes on as if it had worked;
            /// any other failure goes to the caller.
            /// </summary>
            public void Run()
            {
                Logger.Debug("Startup step {0}", FullName);
                try
                {
                    Action();
                }
                catch (Exception e) when (ErrorHandling == ErrorHandling.Continue || IsAllowed(e))
                {
                    Logger.LogException(e, FullName);
                }
            }

            /// <summary>
            /// Handles the failure of Run. A Throw step saves the exception to the emergency file
            /// (when a name is set, see Logger.LogExceptionToDesktop) and returns true: the caller
            /// rethrows. Otherwise (MustAlwaysRun) the failure is only logged and false returned.
            /// </summary>
            public Boolean SaveEmergency(Exception e)
            {
                Logger.LogException(e, FullName);
                if (ErrorHandling != ErrorHandling.Throw)
                    return false;
                if (!String.IsNullOrEmpty(EmergencyFileName))
                    Logger.LogExceptionToDesktop(e, EmergencyFileName);
                return true;
            }

            private Boolean IsAllowed(Exception e)
            {
                return AllowedExceptionTypes != null && AllowedExceptionTypes.Any(type => type.IsInstanceOfType(e));
            }
        }
    }
}
