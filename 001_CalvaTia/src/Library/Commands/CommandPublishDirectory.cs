/*
 * Publishes every .pptx and .potx file under a chosen directory into the library. It reuses one
 * CommandPublish with WithUI off, so each file gets its suggested target name and no per-file
 * message; after all files it shows one summary message and the library view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library.Models;
using CalvaTia.Library.Publishing;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;

namespace CalvaTia.Library.Commands
{
    public class CommandPublishDirectory : CommandCustomBase
    {
        public CommandPublishDirectory(Container container)
            : base(container, new IconId("Assistance-Help"))
        {
            // Directory picker; an empty or null result cancels the command.
            DirChooser = container.Factory.Create<MelmeTor.UI.FileDialogChooser>();
            // With WithUI false the publisher skips the file actions step, the success message and
            // the library view for each file.
            Publisher = container.Factory.Create<CommandPublish>(container);
            Publisher.WithUI = false;
        }

        private FileDialogChooser DirChooser { get; set; }
        private CommandPublish Publisher { get; set; }
        private PptApi.PptApi PptApi { get { return Container.ComponentByType<PptApi.PptApi>(); } }

        protected override void ExecuteCore(object parameter)
        {
            var dir = DirChooser.ChooseDir();
            if (!string.IsNullOrEmpty(dir))
            {
                var files = FindFiles(dir);
                PublishFiles(files);

                // The count is of files found, including any whose publish failed.
                ShowSuccessMessage(dir, files.Count());
                ShowLibrary();
            }
        }

        public IEnumerable<System.IO.FileInfo> FindFiles(string path)
        {
            // Searches subdirectories too, for both extensions.
            return new System.IO.DirectoryInfo(path).GetFilesRecursive(
                MsoConstants.ExtensionPptx,
                MsoConstants.ExtensionPotx);
        }

        public void PublishFiles(IEnumerable<System.IO.FileInfo> files)
        {
            // Every file in the batch is published with the automatic publish type, set once on
            // the shared publish document.
            Container.ComponentByType<CalvaTia.Library.Models.PublishDocument>()
                .PublishTypes.ValueByType = typeof(PublishTypeAuto);

            foreach (var i in Enumerable.Range(0, files.Count()))
            {
                var file = files.ElementAt(i);
                Presentation pres = null;

                try
                {
                    // Opened read-only, not untitled and without a window.
                    pres = PptApi.Application.Presentations.Open(
                        file.FullName,
                        Microsoft.Office.Core.MsoTriState.msoTrue,
                        Microsoft.Office.Core.MsoTriState.msoFalse,
                        Microsoft.Office.Core.MsoTriState.msoFalse);

                    // Passing the Presentation makes the publisher use this presentation even in
                    // selected-slides mode and derive the target from its file name.
                    Publisher.Execute(pres);
                }
                catch (Exception e)
                {
                    // A failure is logged and the loop moves on to the next file.
                    MelmeTor.Logging.Logger.LogException(e);
                }
                finally
                {
                    // An opened presentation is closed whether or not publishing succeeded.
                    if (pres.IsNotNull())
                    {
                        pres.Close();
                    }
                }

                MelmeTor.Logging.Logger.Instance.Debug("Publishing of {0} done. Number {1} of {2} files.",
                    file.Name, i, files.Count());
            }
        }

        public void ShowSuccessMessage(string dir, int num)
        {
            Container.ComponentByType<CalvaTia.UiHub.UiHub>()
                .Display.AddMessage(
                    new MelmeTor.Application.Messages.TextMessage(
                        Container,
                        Common.Models.Icons.None,
                        "Directory published".CreateLocalizedText(),
                        new LocalizedTextFormatted("{0} files in {1} were added to the Library.", num, dir),
                        typeof(CommandPublishDirectory),
                        typeof(LibraryDocument)
                        )
                    );
        }

        public void ShowLibrary()
        {
            Publisher.ShowLibrary();
        }
    }
}
