/*
 * Provides a toggle command for one PowerPoint placeholder type on the selected slide. The command
 * is enabled when the slide's layout defines that type, and it reads as checked when the slide
 * already holds one. On toggle it hands a task tree to ProcessSlicedInUiThread that either inserts
 * and selects the placeholder or deletes the existing ones. The static table limits which types
 * are supported. ExtractPlaceholderTypes lists the supported types that a slide's layout offers,
 * one command per type.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Placeholder.Commands
{
    /// <summary>
    /// Insert PPT placeholder shape command
    /// </summary>
    public class CommandInsertPptPlaceholder : CommandCustomOnOff
    {
        /// <summary>
        /// Keys are the supported placeholder types and values are their localized name ids.
        /// Several types share an id: both title types and the vertical title map to the title
        /// text, and the subtitle maps to the body text.
        /// </summary>
        public static readonly Dictionary<PpPlaceholderType, string> PlaceholderLocalizedTextIds =
            new Dictionary<PpPlaceholderType, string>()
            {
                { PpPlaceholderType.ppPlaceholderTitle, "InsertPlaceholderTitle" },
                { PpPlaceholderType.ppPlaceholderCenterTitle, "InsertPlaceholderTitle" },
                { PpPlaceholderType.ppPlaceholderSubtitle, "InsertPlaceholderBody" },
                { PpPlaceholderType.ppPlaceholderVerticalTitle, "InsertPlaceholderTitle" },
                { PpPlaceholderType.ppPlaceholderSlideNumber, "InsertPlaceholderNumber" },
                { PpPlaceholderType.ppPlaceholderHeader, "InsertPlaceholderHeader" },
                { PpPlaceholderType.ppPlaceholderFooter, "InsertPlaceholderFooter" },
                { PpPlaceholderType.ppPlaceholderDate, "InsertPlaceholderDate" },
            };

        public static readonly string NAME_PREFIX = "{0}-CMD-";


        public CommandInsertPptPlaceholder(Container container, PpPlaceholderType type)
            : base(container, new LocalizedTextFormatted("InsertPlaceholder", GetName(type)), IconId.Empty)
        {
            Type = type;

            // The description id is the class name plus ".Description", formatted with the
            // placeholder's localized name.
            Description = new LocalizedTextFormatted(typeof(CommandInsertPptPlaceholder).Name + ".Description", GetName(type));

            // Fills the injected PptApi property, which every slide lookup below dereferences.
            Container.ResolveDependencies(this);
        }

        protected override bool CanExecuteCore(object parameter)
        {
            var slide = PptApi.SelectedSlide(true);
            // Looks at the layout, not the slide, so the command stays enabled even when the
            // placeholder is already present on the slide.
            return
                Utils.IsNotNull(slide) && slide.CustomLayout.Shapes.ToEnumerable<Shape>(false).Any(IsPlaceholderType);
        }

        protected override bool GetIsChecked()
        {
            return FindInsertedPlaceholders().Any();
        }

        /// <summary>
        /// Checking inserts the placeholder and selects it; unchecking deletes the inserted ones.
        /// </summary>
        protected override void SetIsChecked(bool value)
        {
            ProcessSlicedInUiThread(value ? CreateInsertAndSelectTask() : CreateDeleteTask());
        }

        public TaskBase CreateInsertAndSelectTask()
        {
            // Shared by both steps: the first step stores the selected slide and the second
            // selects on it, so the steps must run in the given order.
            Slide slide = null;
            return new Node(
                Container,
                new Invoke(
                    Container,
                    () =>
                    {
                        slide = PptApi.SelectedSlide(true);
                        InsertPlaceholderIfMissing(slide);
                    }
                ),
                new Invoke(
                    Container,
                    () =>
                    {
                        SelectPlaceholder(slide);
                    }
                )
            );
        }

        void InsertPlaceholderIfMissing(Slide slide)
        {
            // Inserts only when the slide lacks a placeholder of this type, so checking again adds
            // no duplicate. The undo entry is opened only when something actually changes.
            if (slide.Shapes.ToEnumerable<Shape>(false).None(IsPlaceholderType))
            {
                PptApi.StartUndo(Title.ToString());

                slide.Shapes.AddPlaceholder(Type, -1, -1, -1, -1);
            }
        }

        void SelectPlaceholder(Slide slide)
        {
            if (slide != null)
            {
                var shape = slide.Shapes.ToEnumerable<Shape>(false).FirstOrDefault(IsPlaceholderType);
                if (shape != null)
                {
                    // Passing msoTrue makes this shape replace the current selection rather than
                    // add to it.
                    shape.Select(MsoTriState.msoTrue);
                }
            }
        }

        public TaskBase CreateDeleteTask()
        {
            var node = new Node(Container);
            // The shapes to delete are found when the task is built, and an empty node is returned
            // when there are none.
            var toDelete = FindInsertedPlaceholders();
            if (toDelete.Any())
            {
                node.AddNode(
                    new Invoke(
                        Container,
                        () =>
                        {
                            foreach (var shape in toDelete)
                            {
                                shape.Delete();
                            }
                        }
                    )
                );
            }
            return node;
        }

        public IEnumerable<Shape> FindInsertedPlaceholders()
        {
            var slide = PptApi.SelectedSlide(true);
            if (!Utils.IsNotNull(slide))
            {
                return Enumerable.Empty<Shape>();
            }

            return slide.Shapes.ToEnumerable<Shape>(false).Where(
                s =>
                    IsPlaceholderType(s)
                    && IsIncluded(s)
            );
        }

        bool IsPlaceholderType(Shape shape)
        {
            return CommandInsertPptPlaceholder.IsPlaceholderType(shape, Type);
        }

        /// <summary>
        /// Test whether shape is insertable type at all
        /// </summary>
        public static bool IsIncluded(Shape shape)
        {
            // Reads PlaceholderFormat, so callers test for msoPlaceholder first, as the
            // short-circuiting && in FindInsertedPlaceholders and the filter order in
            // ExtractPlaceholderTypes do.
            return CommandInsertPptPlaceholder.PlaceholderLocalizedTextIds.ContainsKey(shape.PlaceholderFormat.Type);
        }

        static bool IsPlaceholderType(Shape shape, PpPlaceholderType type)
        {
            return shape.Type == MsoShapeType.msoPlaceholder && shape.PlaceholderFormat.Type == type;
        }


        public PpPlaceholderType Type { get; private set; }


        /// <summary>
        /// PowerPoint API
        /// </summary>
        [Inject]
        public PptApi.PptApi PptApi { get; set; }


        /// <summary>
        /// Type of placeholders to generate commands for
        /// </summary>
        public static IEnumerable<PpPlaceholderType> ExtractPlaceholderTypes(Slide slide)
        {
             var shapes = Enumerable.Empty<Shape>();
            if (Utils.IsNotNull(slide))
            {
                shapes = slide.CustomLayout.Shapes.Cast<Shape>();
            }

            // Example: a layout with title, body and date placeholders yields title and date,
            // since the plain body type is not in the table. ToArray reads the COM shapes at call
            // time, and the distinct, name-ordered view is built from that array.
            return shapes
                .Where(s => s.Type == MsoShapeType.msoPlaceholder)
                .Where(s => CommandInsertPptPlaceholder.IsIncluded(s))
                .Select(s => s.PlaceholderFormat.Type)
                .ToArray()
                .Distinct()
                .OrderBy(GetName);
        }

        static LocalizedText GetName(PpPlaceholderType type)
        {
            // The dictionary indexer throws KeyNotFoundException for a type missing from the
            // table, so the constructor accepts only supported types.
            return new LocalizedText(PlaceholderLocalizedTextIds[type]);
        }
    }
}
