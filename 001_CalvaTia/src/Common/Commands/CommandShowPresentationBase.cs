/*
 * Command that brings a presentation file to the front in PowerPoint. If a document window already
 * shows a presentation with the file's name, that window is activated; otherwise the file is
 * opened.
 */
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.PptApi;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace CalvaTia.Common.Commands
{
    public class CommandShowPresentationBase : CommandCustomBase
    {
        private FileInfo presentation;


        /// <summary>
        /// Displays a presentation, opening it if it is not loaded yet.
        /// </summary>
        public CommandShowPresentationBase(Container container, IconId iconId, FileInfo file)
            : base(container, iconId)
        {
            Presentation = file;
        }

        protected override void ExecuteCore(object parameter)
        {
            // FileInfo caches its state, so Refresh is needed for Exists to reflect a file that
            // was deleted or created since the object was made or last checked.
            Presentation.Refresh();

            if (!Presentation.Exists)
            {
                throw new FileNotFoundException(string.Format("Cannot show presentation {0} because it is gone.", Presentation.Name), Presentation.FullName);
            }

            var app = Container.ComponentByType<PptApi.PptApi>().Application;

            var window = app.Windows.ToEnumerable<Microsoft.Office.Interop.PowerPoint.DocumentWindow>(false).FirstOrDefault(documentWindow => documentWindow.Presentation.Name == Presentation.Name);

            if (window != null)
            {
                window.Activate();
            }
            else
            {
                // The arguments are ReadOnly false, Untitled false and WithWindow true, so the
                // file opens editable, under its own name, in a new window.
                app.Presentations.Open(Presentation.FullName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
            }
        }

        public FileInfo Presentation
        {
            get { return presentation; }
            set { presentation = value; }
        }
    }
}
