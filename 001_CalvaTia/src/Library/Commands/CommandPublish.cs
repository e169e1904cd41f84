/*
 * Publishes a presentation into the library as a part file. ExecuteCore optionally copies styles
 * to the master, picks the source presentation (the parameter, the active one, or a temporary copy
 * of the selected slides), derives a target file and, when WithUI is set, lets the publish
 * document's file actions adjust it. It then deletes any old file, builds the part, queues its
 * installation and drops the temporary copy from the cache. With WithUI it finally shows a message
 * and the library view, and the install job's completion later filters the library to the new part
 * on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Agenda;
using CalvaTia.Common.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Jobs;
using CalvaTia.Library.Models;
using CalvaTia.Library.Publishing;
using CalvaTia.PptApi;
using CalvaTia.StylePainter.Tasks;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Threading;
using MelmeTor.UI;

namespace CalvaTia.Library.Commands
{
    public class CommandPublish : CommandCustomBase
    {
        /// <summary>
        /// Leaves the container null and WithUI false, and sets neither NetworkPathConverter nor
        /// CopyStylesToMaster.
        /// </summary>
        public CommandPublish() : base(null, LocalizedText.Empty, IconId.Empty)
        {
        }

        public CommandPublish(Container container)
            : base(container, new IconId("Office-Repair"))
        {
            WithUI = true;
            NetworkPathConverter = container.Factory.Create<NetworkPathConverter>(container);
            // Document preference, false unless set, that decides whether styles are copied to the
            // slide master before each publish.
            CopyStylesToMaster = DocFactory.CreatePref(container, PREFERENCE_COPY_STYLES_MASTER, false);
            Container.ResolveDependencies(this);
        }

        public static readonly string PREFERENCE_COPY_STYLES_MASTER = "CalvaTia.CommandPublish.CopyStylesToMaster";

        [Inject]
        public PptApi.PptApi PptApi { get; set; }
        [Inject]
        public Cache Cache { get; set; }

        public bool WithUI { get; set; }
        public DocObj<bool> CopyStylesToMaster { get; set; }
        private NetworkPathConverter NetworkPathConverter { get; set; }

        protected override bool CanExecuteCore(object parameter)
        {
            // Enabled only while a presentation window context is active.
            return Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.IsNotNull();
        }

        protected override void ExecuteCore(object parameter)
        {
            if(CopyStylesToMaster.Value)
            {
                // Runs synchronously before anything else; with RethrowException a failure in the
                // copy aborts the publish.
                MelmeTor.Threading.Tasks.Process(new TaskCopyStylesToMaster(Container), MelmeTor.Threading.Tasks.RethrowException);
            }
            
            var presentation = Presentation(parameter);
            var file = File(parameter, presentation);
            
            if (WithUI)
            {
                // The publish document's file actions may replace the target, or return null to
                // cancel.
                file = LibraryFile(presentation, file);
            }
            // No target file means the suggested name could not be formed or the actions returned
            // null; only the temporary selected-slides copy is released.
            if (file.IsNull())
            {
                ClearPresCache(presentation);
                return;
            }

            // The old file is removed first so the builder writes a fresh part at the same path.
            DeleteFile(file);
            BuildPart(presentation, file);
            InstallIfRequired(file);
            ClearPresCache(presentation);

            if (WithUI)
            {
                ShowSuccessMessage(file);
                ShowLibrary();
            } 

        }

        public Presentation Presentation(object parameter)
        {
            // In selected-slides mode the source is a temporary copy holding only the selection,
            // not the open presentation; a Presentation passed as the parameter is always used.
            if (!(parameter is Presentation) && Container.ComponentByType<PublishDocument>().PublishMode.Value == PublishMode.SelectedSlides)
            {
                return SelectedSlidesPresentation();
            }
            else
            {
                return ParameterOrActivePresentation(parameter);
            }
        }

        /// <summary>
        /// Falls back to PowerPoint's active presentation when the parameter is not a Presentation.
        /// </summary>
        private Presentation ParameterOrActivePresentation(object a)
        {
            return (a as Presentation) ?? PptApi.Application.ActivePresentation;
        }

        private Presentation SelectedSlidesPresentation()
        {
            // The temporary file takes the publish tree's file name, with a PowerPoint extension
            // added when missing.
            var file = new System.IO.FileInfo(
                Container.ComponentByType<PublishDocument>().Tree.PublishFileInfo.FullName.AddPptExtensionIfNeeeded());

            Container
                .Factory
                .Create<SaveAndSend.PresentationSaver.PresentationSaverPptx>(
                    Container, 
                    file.FullName,
                    false)
                .SaveSelectedSlides();

            // The saved selection is opened through the presentation cache; ClearPresCache later
            // removes it by the same full name.
            return Cache.PresentationCache.Presentation(file.FullName);
        }

        public System.IO.FileInfo File(object parameter, Presentation presentation)
        {
            // A FileInfo parameter overrides the suggested name; any other parameter, a
            // Presentation included, leads to SuggestedFileName, which may return null.
            var file = parameter as System.IO.FileInfo;
            if (file.IsNull())
            {
                file = SuggestedFileName(presentation);
            }

            return file;
        }

        public System.IO.FileInfo LibraryFile(Presentation presentation, System.IO.FileInfo file)
        {
            return PublishDocument().FileActions.ValueT.Process(presentation, file);
        }

        public void DeleteFile(System.IO.FileInfo file)
        {
            file.DeleteIfExist();
        }

        public void BuildPart(Presentation presentation, System.IO.FileInfo file)
        {
            // The builder inherits WithUI, so it shows UI only when this command does.
            var builder = Container.Factory.Create<PartBuilderPresentation>(Container);
            builder.WithUI = WithUI;

            Container.SuppressCheckReminder();
            // The build runs inside a transaction on the agenda's transaction counter, opened
            // after the check reminder is suppressed.
            using (DocFactory.CreateTransaction(Container.ComponentByType<Agenda.Agenda>().TransactionCounter))
            {
                try
                {
                    builder.Build(PublishDocument().PublishTypes.ValueT, presentation, file, PublishTypes(file));
                }
                catch (FileAlreadyExistsException e)
                {
                    // An already existing target becomes an InvalidOperationException whose
                    // localized message names the command title id and the conflicting file.
                    ThrowUtils.Throw<InvalidOperationException>(
                            new LocalizedTextFormatted(
                                string.Format("Template {0} publish error", Title.Id),
                                e.File));
                }
            }
        }

        public void InstallIfRequired(System.IO.FileInfo file)
        {
            // Installation happens only when the file belongs to a registered library path;
            // otherwise nothing is queued.
            var libraryPart = LibraryPart(file);

            if (libraryPart.IsNotNull())
            {
                var library = Library();

                var installJob = new InstallPartJob(
                    Container,
                    libraryPart,
                    new PartPath(libraryPart.Dir(), file),
                    library.Parts,
                    library.Index);

                // When the install job finishes, the handler switches to the UI thread, which in
                // turn queues AddFilter through the worker thread pool; errors passed to either
                // callback are ignored.
                installJob.AfterRun += (a, b) => ThreadUtils.RunInUiThread(
                    Container,
                    () => AddFilterRunInUiThread(file),
                    _ => { });

                // EnqueueFirst puts the install ahead of file jobs already waiting.
                library.FileJobQueue.EnqueueFirst(installJob);
            }
        }

        private void ClearPresCache(Presentation presentation)
        {
            // Only selected-slides mode loads a temporary presentation into the cache, so only
            // then is an entry removed.
            if (Container.ComponentByType<PublishDocument>().PublishMode.Value == PublishMode.SelectedSlides)
            {
                Cache.PresentationCache.Remove(presentation.FullName);
            }
        }

        public void ShowSuccessMessage(System.IO.FileInfo file)
        {
            // Without a matching library path no message is shown; the case is only logged at
            // debug level.
            var libraryPart = LibraryPart(file);
            if (libraryPart.IsNotNull())
            {
                Container.ComponentByType<UiHub.UiHub>()
                    .Display.AddMessage(
                        new MelmeTor.Application.Messages.TextMessage(
                            Container,
                            Common.Models.Icons.None,
                            "Template published".CreateLocalizedText(),
                            new LocalizedTextFormatted(
                                "{0} was added to the Library.",
                                libraryPart.Name),
                            typeof(CommandPublish),
                            typeof(LibraryDocument)
                            )
                        );
            }
            else
            {
                Logger.Debug("Not showing success message for file {0}, because it was not found in the parts.", file.FullName);
            }
        }

        public virtual void ShowLibrary()
        {
            Container.ComponentByType<WindowManagement.WindowManagement>()
                .ShowView(WindowManagement.Models.PaneSize.Big, Container.ComponentByType<LibraryDocument>());
        }

        public void AddFilter(System.IO.FileInfo file)
        {
            var libraryDoc = Container.ComponentByType<LibraryDocument>();
            // Replaces any existing filter with one for the installed part; this runs only from
            // the install job, which exists only when LibraryPart found a path.
            libraryDoc.ClearFilter();
            libraryDoc.AddFilter(new ItemFilterFactory().CreateFilter(
                Container,
                new PartPath(LibraryPart(file).Dir(), file)));
        }

        public void AddFilterRunInUiThread(System.IO.FileInfo file)
        {
            Container.ComponentByType<WorkerThreadPool>().RunInUiThread(
                () => AddFilter(file),
                _ => { },
                false,
                string.Format("{0}: {1}", "CommandPublish", "Add filter"));
        }

        private System.IO.FileInfo SuggestedFileName(Presentation presentation)
        {
            var name = presentation.FullName;
            // The name goes through NetworkPathConverter before the checks below.
            var file = NetworkPathConverter.UnifyFile(name);

            // For "deck.pptx" in an existing folder the result keeps the name and swaps the
            // extension for LibraryPart.FILE_SUFFIX; a name with no extension or a missing folder
            // gives null.
            if (!string.IsNullOrEmpty(file.Extension) && file.Directory.Exists)
            {
                return file.ToDifferentExtension(Models.LibraryPart.FILE_SUFFIX);
            }

            return null;
        }

        private string PresentationName(Presentation presentation)
        {
            try
            {
                return System.IO.Path.GetFileNameWithoutExtension(presentation.Name);
            }
            catch
            {
                return string.Empty;
            }
        }

        private Library Library()
        {
            return Container.ComponentByType<Library>();
        }

        private PublishDocument PublishDocument()
        {
            return Container.ComponentByType<PublishDocument>();
        }

        private bool IsValid(System.IO.FileInfo file)
        {
            return LibraryPart(file).IsNotNull();
        }

        private LibraryPath LibraryPart(System.IO.FileInfo file)
        {
            // Returns the first library path whose File, compared through RelativeTo with the
            // given file, gives a dot-or-slash result, or null when none does; callers treat null
            // as a file outside the library.
            return Library().Paths.ChildrenOfType<LibraryPath>()
                .FirstOrDefault(a => a.File.IsNotNull() && a.File.FullName.RelativeTo(file).IsDotOrSlash());
        }

        private IEnumerable<IndexEntryType> PublishTypes(System.IO.FileInfo file)
        {
            var libraryPart = LibraryPart(file);

            IEnumerable<IndexEntryType> publishTypes = Enumerable.Empty<IndexEntryType>();
            if (libraryPart.IsNotNull())
            {
                // Looks up the part by its path id; a missing part, null IndexEntryTypes or a file
                // outside the library all give an empty sequence.
                publishTypes = Library().Parts.PartById(new PartPath(libraryPart.Dir(), file).ID)
                    .IfNotNull(a => a.IndexEntryTypes) ?? Enumerable.Empty<IndexEntryType>();
            }

            return publishTypes ?? Enumerable.Empty<IndexEntryType>();
        }
    }
}
