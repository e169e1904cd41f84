/*
 * Toggles a named template shape on the selected slide, or on its slide master when the name
 * carries the presentation-wide marker. The command shows as checked while a visible,
 * non-placeholder shape with that exact name exists and copies are not allowed. Checking builds a
 * chain of tasks: find the template in the default library, paste it into the target shapes, clear
 * default prompt text, then lay it out, select it, clear the clipboard, collect garbage, restore
 * clipboard text and end the undo step. The tasks are created before any of them runs, so shared
 * DocObj holders carry the template shape and the pasted range from one task to the next.
 * Unchecking deletes the visible copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Exceptions;
using CalvaTia.Common.Models;
using CalvaTia.Common.Tasks;
using CalvaTia.Library.Index;
using CalvaTia.Library.Tasks;
using CalvaTia.Placeholder.Models;
using CalvaTia.Placeholder.Tasks;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using static MelmeTor.Threading.Tasks;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace CalvaTia.Placeholder.Commands
{
    public class CommandInsertSpPlaceholder : CommandCustomOnOff
    {
        //---------------------------------------------------------------------------

        public CommandInsertSpPlaceholder(Container container, string placeholderName)
            : this(
                container,
                new LocalizedTextFormatted(typeof (CommandInsertSpPlaceholder).Name,
                                           PlaceholderUtils.PlaceholderNameToDisplayName(placeholderName)),
                placeholderName)
        {
        }

        /// <summary>
        /// The icon is derived from the title, and only one copy is allowed.
        /// </summary>
        public CommandInsertSpPlaceholder(Container container, LocalizedText title, string placeholderName)
            : this(container, title, title.TitleToIconId(), placeholderName, false)
        {
        }

        public CommandInsertSpPlaceholder(Container container, LocalizedText title, IconId iconId,
                                          string placeholderName, bool allowMultiple)
            : base(container, title, iconId)
        {
            // The command can only execute while there is an active window context.
            ExecuteConditions = new[] {new ActiveWindowContextCondition(container)};

            PlaceholderName = placeholderName;
            AllowMultiple = allowMultiple;
            // Defaults to UniquePosition, so inserts add a TaskLayout step unless a caller sets
            // LayoutHints to None.
            LayoutHints = LayoutHints.UniquePosition;

            // The description key is the title id plus "Description", formatted with the raw
            // placeholder name rather than the display name.
            Description = new LocalizedTextFormatted(title.Id + "Description", placeholderName);

            // Fills the [Inject] PptApi property, which every insert, delete and lookup path
            // relies on.
            Container.ResolveDependencies(this);
        }

        //---------------------------------------------------------------------------

        /// <summary>
        /// A template shape's name is "@ $Name$", where the display name stands between the
        /// internal markers.
        /// </summary>
        public static readonly string PlaceholderPrefix = "@ ";
        public static readonly string PlaceholderInternalPrefix = "$";
        public static readonly string PlaceholderInternalSuffix = "$";

        public string PlaceholderName { get; protected set; }
        /// <summary>
        /// When true, the command is never shown as checked, and each check pastes another copy
        /// even if one already exists.
        /// </summary>
        public bool AllowMultiple { get; set; }
        public LayoutHints LayoutHints { get; set; }
        /// <summary>
        /// Passed to TaskFindPlaceholder together with the default library file name and the
        /// placeholder name.
        /// </summary>
        public Func<Shape> CreateDefaultTemplate { get; set; }

        protected override bool GetIsChecked()
        {
            // Passes false to SelectedSlide, unlike the insert and delete paths, which pass true.
            return !AllowMultiple && IsAvailable && FindInsertedPlaceholders(false).Any();
        }

        /// <summary>
        /// Checking inserts the placeholder (a further copy where copies are allowed); unchecking
        /// deletes the visible copies.
        /// </summary>
        protected override void SetIsChecked(bool value)
        {
            // The chosen task tree runs in slices on the UI thread.
            ProcessSlicedInUiThread(value ? CreateInsertTask() : CreateDeleteTask());
        }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        //---------------------------------------------------------------------------

        public TaskBase CreateInsertTask()
        {
            Slide slideToInsert = PptApi.SelectedSlide(true);
            if (slideToInsert.IsNull())
            {
                // With no selected slide, an empty Node is returned, so checking does nothing.
                return new Node(Container);
            }

            // Interactive inserts select the new shape and open their own undo step.
            return CreateInsertTask(slideToInsert, true, true);
        }

        public virtual TaskBase CreateInsertTask(Slide slideToInsert, bool selectShapeAfterInsert, bool startUndo)
        {
            // Created before the copy-paste tasks run; its Dispose is queued after ClearClipboard,
            // so saved clipboard text is put back once the paste is done.
            ClipboardTextRestorer clipboardRestorer = new ClipboardTextRestorer();

            List<TaskBase> tasks = new List<TaskBase>();

            WindowContext context = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;

            // The same master-or-slide choice as FindInsertedPlaceholders, so the insert targets
            // the collection the checked state is read from.
            Shapes shapes = IsMasterPlaceholder(PlaceholderName)
                                ? slideToInsert.Master.Shapes
                                : slideToInsert.Shapes;

            // The returned holder is either filled later by TaskCopyPaste or already holds the
            // existing shape.
            DocObj<ShapeRange> placeholders = AddTasksBeforeCopyPaste(tasks, shapes, startUndo);

            if (LayoutHints != LayoutHints.None)
            {
                tasks.Add(new TaskLayout(Container, context.Presentation, placeholders, shapes, LayoutHints));
            }

            if (selectShapeAfterInsert)
            {
                // Selection runs after layout, so the shape is selected at its final position.
                tasks.Add(new TaskFinish(Container, context.Window, PptApi.PPTVersion, placeholders));
            }

            tasks.Add(new ClearClipboard(Container));

            tasks.Add(new MelmeTor.Threading.Tasks.GC(Container));

            tasks.Add(new Invoke(Container, clipboardRestorer.Dispose));

            // EndUndo is queued on every path, including when AddTasksBeforeCopyPaste opened no
            // undo step.
            tasks.Add(new Invoke(Container, PptApi.EndUndo));

            return new Node(Container, tasks.ToArray());
        }

        private DocObj<ShapeRange> AddTasksBeforeCopyPaste(List<TaskBase> tasks, Shapes shapes, bool startUndo)
        {
            DocObj<ShapeRange> placeholders = new DocObj<ShapeRange>(Container);

            // A copy is pasted only when no visible copy exists or copies are allowed; otherwise
            // layout and selection act on the shape already there.
            if (!FindInsertedPlaceholders(true).Any() || AllowMultiple)
            {
                if (startUndo)
                {
                    // The undo step opens now, while the tasks are still being built, not when
                    // they run.
                    PptApi.StartUndo(Title.ToString());
                }

                // Empty until TaskFindPlaceholder runs, then read by TaskCopyPaste.
                DocObj<Shape> playholder = new DocObj<Shape>(Container);

                tasks.Add(new TaskFindPlaceholder(Container, playholder, TemplateFinder.DEFAULT_LIBRARY_FILE_NAME, PlaceholderName, CreateDefaultTemplate));

                tasks.Add(new TaskCopyPaste(Container, playholder, placeholders, shapes));

                // Must follow TaskCopyPaste, since it reads the first shape of the filled range.
                tasks.Add(new TaskPlaceholderProcessing(Container, placeholders));
            }
            else
            {
                // First matches by name only, without the visibility and placeholder filters that
                // FindInsertedPlaceholders applied to reach this branch.
                placeholders.Value = shapes
                    .ToEnumerable()
                    .First(a => a.Name == PlaceholderName)
                    .ShapeRange();
            }

            return placeholders;
        }

        //---------------------------------------------------------------------------

        public TaskBase CreateDeleteTask()
        {
            Node statement = new Node(Container);

            // Where is lazy, so the filter runs once for Any now and again when the delete task
            // executes.
            IEnumerable<Shape> toDelete = FindInsertedPlaceholders(true);
            if (toDelete.Any())
            {
                statement.AddNode(new Invoke(Container, () => toDelete.ForEach(a => a.Delete())));
            }

            return statement;
        }

        //---------------------------------------------------------------------------

        public IEnumerable<Shape> FindInsertedPlaceholders(bool selectSlide)
        {
            Slide selectedSlide = PptApi.SelectedSlide(selectSlide);
            if (selectedSlide.IsNull())
            {
                return Enumerable.Empty<Shape>();
            }

            // Searches the same collection that an insert of this name would paste into.
            Shapes shapes = IsMasterPlaceholder(PlaceholderName)
                                ? selectedSlide.Master.Shapes
                                : selectedSlide.Shapes;

            // Keeps only visible shapes whose name equals PlaceholderName exactly and that are not
            // PowerPoint layout placeholders.
            return shapes.ToEnumerable()
                         .Where(a => !IsPlaceholder(a) && a.Name == PlaceholderName && a.Visible.ToBool());
        }

        //---------------------------------------------------------------------------

        public static IEnumerable<string> ExtractPlaceholderNames(Presentation presentation)
        {
            // Collects the names of non-placeholder shapes on the slide master, with duplicates
            // removed and sorted with the default string comparer; the menu builds one command per
            // name.
            return
                 presentation.SlideMaster.Shapes
                 .ToEnumerable(true)
                 .Where(a => !IsPlaceholder(a))
                 .Select(a => a.Name)
                 .ToArray()
                 .Distinct()
                 .OrderBy(a => a);
        }

        public static bool IsPlaceholder(Shape shape)
        {
            return ExceptionExtensions.Call(() => shape.Type == MsoShapeType.msoPlaceholder);
        }

        public static bool IsMasterPlaceholder(string name)
        {
            // The match is case-insensitive and anywhere in the name; such names are inserted on
            // the slide master instead of the slide.
            return name.ContainsCaseInsensitive(PlaceholderUtils.PRESENTATION_WIDE_PLACEHOLDER);
        }

        //---------------------------------------------------------------------------

        #region Nested type: TaskPlaceholderProcessing

        public class TaskPlaceholderProcessing : Invoke
        {
            //---------------------------------------------------------------------------

            public TaskPlaceholderProcessing(Container container, DocObj<ShapeRange> docObjPlaceholders)
                : base(container, () =>
                                      {
                                          // Runs after TaskCopyPaste has filled the holder, so
                                          // Value is the pasted range.
                                          Shape shape = docObjPlaceholders.Value.First();
                                          IEnumerable<ITextPlaceholder> textPlaceholders = Texts.All.Concat(Texts.PpTextPlaceholders);
                                          // If the pasted text equals the default text of any
                                          // known text placeholder, the prompt is cleared so the
                                          // copy starts empty.
                                          if (textPlaceholders.Any(a => a.IsDefaultText(shape.TextFrame2.TextRange.Text)))
                                          {
                                              shape.TextFrame2.TextRange.Text = "";
                                          }
                                      })
            {
            }
        }

        //---------------------------------------------------------------------------

        #endregion
    }
}
