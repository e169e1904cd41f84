/*
 * Opens a library item in PowerPoint. It picks the first existing file among the item's candidate
 * names, reuses a presentation already open on that file or opens it, then activates the
 * presentation's window and optionally jumps to a slide. Whether the command may run is decided by
 * an AsyncCanExecute helper that calls CanExecuteFunction. That function needs the item's library
 * root to be known and online, and at least one candidate file to exist. FileNames is public and
 * static, so the delete command can use the same candidate list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalvaTia.Common.Exceptions;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.PptApi;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Library.Commands
{
    public class CommandEditItem : CommandCustomBase
    {
        public CommandEditItem(Container container, IndexEntry entry)
            : this(container, new PartPath(entry))
        {
            // The chained constructor first sets SlideIndex to -1, so this assignment must come
            // after it to keep the entry's slide.
            SlideIndex = entry.SlideIndex;
        }

        public CommandEditItem(Container container, PartPath path)
            : base(container, new LocalizedText("OPEN_IN_POWERPOINT"), IconId.Empty)
        {
            Container = container;
            Path = path;
            // -1 means no slide jump; ActivateWindow only navigates for positive indexes.
            SlideIndex = -1;
            // CanExecuteCore hands every query to this helper, which is wired to
            // CanExecuteFunction and starts out asynchronous; the Asynchronous property below
            // reads and writes its flag.
            AsyncCanExecute = new AsyncCanExecute(Container);
            AsyncCanExecute.Parent = this;
            AsyncCanExecute.Asynchronous = true;
            AsyncCanExecute.CanExecuteFunc = CanExecuteFunction;
        }

        public PartPath Path { get; set; }
        public int SlideIndex { get; set; }
        public AsyncCanExecute AsyncCanExecute { get; set; }

        public bool Asynchronous
        {
            get { return AsyncCanExecute.Asynchronous; }
            set { AsyncCanExecute.Asynchronous = value; }
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return AsyncCanExecute.CanExecute(parameter);
        }

        protected override void ExecuteCore(object param)
        {
            // Returns null when no candidate file exists, in which case the command does nothing.
            var fileName = FirstExistingFileName(Path);

            if (!string.IsNullOrEmpty(fileName))
            {
                var app = Container.ComponentByType<PptApi.PptApi>().Application;

                // OpenPresentation returns null when no open presentation matches the file, and
                // only then is the file opened anew.
                var presentation = OpenPresentation(app, fileName)
                                   ?? OpenNewPresentaion(app, fileName);

                ActivateWindow(presentation, SlideIndex);
            }
        }

        /// <summary>
        /// Order matters: the first existing name wins, so if both Intro.ppt and Intro.pptx exist,
        /// Intro.ppt is the one opened because it comes earlier in the array.
        /// </summary>
        private static readonly string[] EXTENSIONS =
        {
            ".visx",
            ".evvotix_bookmark",
            ".potx",
            ".ppt",
            ".sldm",
            ".pptx"
        };

        private string FirstExistingFileName(PartPath a)
        {
            return FileNames(a).FirstOrDefault(b => File.Exists(b));
        }

        private PowerPoint.Presentation OpenPresentation(PowerPoint.Application application, string fileName)
        {
            // Both the target file and every open presentation's FullName go through the same
            // converter, so the match compares unified forms, not raw strings.
            var unifier = new NetworkPathConverter(Container);
            var reference = unifier.UnifyFile(fileName);

            PowerPoint.Presentation presentation = null;
            try
            {
                presentation = application.Presentations.ToEnumerable<PowerPoint.Presentation>(false).FirstOrDefault(b => unifier.UnifyFile(b.FullName) == reference);
            }
            catch (System.Runtime.InteropServices.COMException exception)
            {
                // A COM error carrying the automation-rights message becomes a localized
                // InvalidOperationException; any other COM error is rethrown unchanged.
                if(exception.IsA(PptExceptionMessages.MESSAGE_AUTOMATION_RIGHTS_ARE_NOT_GRANTED))
                    ThrowUtils.Throw<InvalidOperationException>(new LocalizedText("NOT_ALLOWED_ACCESS_PRESENTATION"));
                else throw;
            }

            return presentation;
        }

        private PowerPoint.Presentation OpenNewPresentaion(PowerPoint.Application application, string fileName)
        {
            // The PowerPoint Open arguments are ReadOnly false, Untitled false and WithWindow
            // true, so the presentation gets a window for ActivateWindow to find.
            return application.Presentations.Open(fileName, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);
        }

        private void ActivateWindow(PowerPoint.Presentation a, int slideIndex)
        {
            // Takes the first window showing this presentation; if there is none, nothing is
            // activated and no slide jump happens.
            var window = a.Windows.ToEnumerable<PowerPoint.DocumentWindow>(false).FirstOrDefault(b => b.Presentation == a);
            if (window != null)
            {
                window.Activate();
                // PowerPoint slide indexes start at 1. A jump needs a positive index no larger
                // than the slide count, so SlideIndex 5 on a three-slide deck only activates the
                // window.
                if (slideIndex > 0)
                    if(a.Slides.Count >= slideIndex)
                        window.View.GotoSlide(slideIndex);
            }
        }

        private bool CanExecuteFunction()
        {
            // FindLibraryPath gives null for a root outside any known library, which makes the
            // result false before the state or files are checked.
            var libraryPath = Container.ComponentByType<Library>().Paths.FindLibraryPath(Path.Root);
            return libraryPath != null
                   && libraryPath.State.Value == LibraryPathState.Online
                   && FileNames(Path).Any(b => File.Exists(b));
        }

        /// <summary>
        /// Gets the candidate file names of the entry, one for each known extension.
        /// </summary>
        public static IEnumerable<string> FileNames(PartPath entry)
        {
            // Yields six strings, each being the combined root, path and name with one extension
            // appended, in array order. Select is lazy, so callers using FirstOrDefault or Any
            // stop checking File.Exists at the first hit.
            var a = FileUtils.CombineSafe(entry.Root, entry.Path, entry.Name);
            return EXTENSIONS.Select(b => a + b);
        }
    }
}
