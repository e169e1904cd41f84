/*
 * Lets the user pick a PowerPoint presentation or template file and loads its designs into the
 * template-change document. The chosen file is opened through a disposable wrapper only for the
 * load and is closed afterwards. When the dialog yields no path, the design selection is reset to
 * undefined on the UI thread.
 */
using CalvaTia.Common.Models;
using CalvaTia.TemplateChanger.Models;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Threading;
using MelmeTor.UI;

namespace CalvaTia.TemplateChanger.Commands
{
    public class CommandChooseTemplateFromFile : CommandCustomBase
    {
        private TemplateChangerDocument document;

        public CommandChooseTemplateFromFile(Container container, TemplateChangerDocument document) : base(container)
        {
            TemplateChangerDocument = document;
        }

        protected override void ExecuteCore(object value)
        {
            var path = Container.Factory.Create<FileDialogChooser>().ChooseReadPPTOrPOT();

            if (!string.IsNullOrEmpty(path))
            {
                using (var presentation = new PresentationDisposable(TemplateChangerDocument.PptApi.Application, path))
                {
                    TemplateChangerDocument.Design.LoadDesigns(presentation.Presentation);
                }
            }
            else
            {
                // An empty or null path means nothing was chosen; the reset is queued to the UI
                // thread rather than run inline.
                Container.ComponentByType<WorkerThreadPool>().UiThread.BeginInvoke(ResetIntToPrevious, "Unselect Design template");
            }
        }

        public TemplateChangerDocument TemplateChangerDocument
        {
            get { return document; }
            set { document = value; }
        }

        void ResetIntToPrevious()
        {
            TemplateChangerDocument.Design.Value = DocObjChooser<Master>.undefined;
        }
    }
}
