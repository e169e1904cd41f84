using System;
using System.Linq;
using MelmeTor.Model;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace CalvaTia.ExcelLink.Models
{
    /// <summary>
    /// Finds a running Excel instance.
    /// </summary>
    public class ResolverApplications : ModelBase
    {
        public ResolverApplications(Container container) : base(container) { }

        /// <summary>
        /// The first running instance that matches, wrapped so that it is released but not quit;
        /// null when none matches. An instance whose test throws (busy, closing) does not match.
        /// </summary>
        public DisposableApplication RunningApplication(Func<Application, bool> predicate)
        {
            var application = Application.Running.FirstOrDefault(excel => Matches(excel, predicate));
            return application == null ? null : new DisposableApplication(application, false);
        }

        private bool Matches(Application excel, Func<Application, bool> predicate)
        {
            try
            {
                return predicate(excel);
            }
            catch (Exception e)
            {
                Logger.Debug("Excel instance skipped: {0}", e.Message);
                return false;
            }
        }
    }
}
