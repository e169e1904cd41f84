/*
 * Starts a new presentation. With PowerPoint 2013 or later, or when no window context is active,
 * it runs PowerPoint's built-in FileNew command; otherwise it executes the command registered
 * under the library view title for the Template entry type, so a template is picked from the
 * library.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi;
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Commands
{
    public class CommandNewPresentation : CommandCustomBase
    {
        public CommandNewPresentation(Container container)
            : base(container, new IconId("New-Item-Create"))
        {
        }

        protected override void ExecuteCore(object parameter)
        {
            if (Container.ComponentByType<PptApi.PptApi>().PPTVersion >= PPTVersions.VERSION_2013
                || Utils.IsNull(Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext))
            {
                Container.ComponentByType<PptApi.PptApi>().ExecuteMso(PptApi.Extensions.MsoIds.FileNew);
            }
            else
            {
                Container.CommandById(CommandShowLibraryType.CommandTitle(Index.IndexEntryType.Template)).Execute(null);
            }
        }
    }
}
