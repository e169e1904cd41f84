/*
 * Publishes tagged shapes from single-slide groups as separate library entries. Build takes the
 * group's slide, keeps only shapes with a library tag, and CreateJobs builds one job per shape
 * through CreateJob. CreateJob fills an IndexEntry from the description prototype and the shape,
 * then adjusts the entry's type, category or title for power-shape and style-painter tags. Last,
 * shapes that end up with the same title get numbered names, so the titles within one slide
 * differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Library.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Models;
using MelmeTor;
using MelmeTor.Extensions;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
namespace CalvaTia.Library.Publishing
{
    public class ExportJobBuilderShape : IExportJobBuilder
    {
        #region IExportJobBuilder Members

        public IPresentationSaver CreateSaver()
            {
            return new PresentationSaverDefault();
            }

        public IPresentationRewriter CreateRewriter()
            {
            return null;
            }

        public IEnumerable<SlideGroup> Group(IEnumerable<SlideGroup> groups)
            {
            return groups;
            }

        public IEnumerable<IExportJob> Build(ExportJobDescription description, SlideGroup groups)
            {
            // Only the first slide is used; AcceptsSlide admits only groups with exactly one
            // slide.
            var slide = groups.First();
            var tag = slide.SearchExtractionTagShape(IndexEntryType.Shape);
            // Shapes without a library tag produce no job.
            var shapes = slide.Shapes.Cast<Shape>().Where(s => Tag.Has<LibraryShapeTag>(s)).ToArray();

            var jobs = CreateJobs(description, slide, shapes);
            return DisambiguateDuplicateShapeJobNames(jobs);

            }

        public bool AcceptsSlide(Presentation presentation, SlideGroup group)
            {
            // All three conditions must hold: not a master, exactly one slide, and that slide has
            // a shape extraction tag.
            return !BuilderUtils.IsMaster(presentation) && group.Count() == 1 && group.Single().SearchExtractionTagShape(IndexEntryType.Shape).IsNotNull();
            }

        public bool MustProcessSlide(SlideGroup group)
            {
            // Any accepted group is processed.
            return true;
            }

        /// <inheritdoc />
        public IndexEntryType[] EntryTypes
            {
            get { return new[] { IndexEntryType.Shape, IndexEntryType.PowerShape, IndexEntryType.Style }; }
            }

        /// <inheritdoc />
        public Type PublishType
            {
            get { return typeof(PublishTypeShapes); }
            }

        #endregion

        public IEnumerable<ExportJobShape> CreateJobs(ExportJobDescription description, Slide slide,
                                                      IEnumerable<Shape> shapes)
            {
            // The notes are read once and shared by every entry from this slide.
            var notes = slide.Notes(true);
            var numShapes = shapes.Count();

            // The jobs are materialized so that disambiguation and the caller see the same job
            // instances.
            return shapes.Select(shape => CreateJob(description, slide, notes, numShapes, shape)).ToArray();
            }

        public ExportJobShape CreateJob(ExportJobDescription description, Slide slide, string notes, int numShapes, Shape shape)
            {
            var entry = CreateEntry(description, slide, notes, numShapes, shape);
            // A power-shape tag takes precedence: a shape carrying both tags is treated as a power
            // shape.
            if (Tag.Has<PowerShapeTag>(shape))
                {
                entry = CorrectEntryPowerShape(entry, shape);
                }
            else if (Tag.Has<StylePainterTag>(shape))
                {
                entry = CorrectEntryStylePainter(entry, shape);
                }
            return new ExportJobShape(description, shape, entry);
            }

        public IndexEntry CreateEntry(ExportJobDescription description, Slide slide, string notes, int numShapes, Shape shape)
        {
            // LayoutHints is Wide for a slide with a single tagged shape; with three tagged shapes
            // each entry gets Wide | HighShapeCount.
            return new IndexEntry
                            {
                                GUID = Tag.Load<LibraryShapeTag>(shape).GUID,
                                Root = description.PartPath.Root,
                                Path = description.PartPath.Path,
                                File = description.PartPath.Name,
                                SlideIndex = slide.SlideIndex,
                                SlideSize = description.Prototype.SlideSize,
                                SlideWidth = description.Prototype.SlideWidth,
                                SlideHeight = description.Prototype.SlideHeight,
                                SlideOrientation = description.Prototype.SlideOrientation,
                                ShapeId = shape.Id,
                                Title = shape.Name,
                                Author = description.Prototype.Author,
                                Type = IndexEntryType.Shape,
                                Text = shape.Text(true),
                                Notes = notes,
                                Category = description.Prototype.Category,
                                LayoutHints = numShapes == 1 ? LayoutHints.Wide : LayoutHints.Wide | LayoutHints.HighShapeCount,
                                Language = shape.LanguageID(true)
                            };
        }

        public IndexEntry CorrectEntryPowerShape(IndexEntry entry, Shape shape)
            {
            var powerShapeTag = Tag.Load<PowerShapeTag>(shape);

            // A consolidated power shape is refused with an InvalidOperationException that names
            // the shape and its slide index.
            ThrowUtils.ThrowIfTrue<InvalidOperationException>(powerShapeTag.IsConsolidated, ErrorMessages.InvalidPowerShape, shape.Name, shape.Slide().SlideIndex);
            entry.Type = IndexEntryType.PowerShape;
            entry.Category = ".PowerShape";
            return entry;
            }

        public IndexEntry CorrectEntryStylePainter(IndexEntry entry, Shape shape)
            {
            var stylePainterTag = Tag.Load<StylePainterTag>(shape);
            // The style name replaces the shape name before duplicates are checked, so names are
            // compared after this change.
            entry.Title = stylePainterTag.Name;
            entry.Type = IndexEntryType.Style;
            entry.Category = ".Style";
            return entry;
            }

        private IEnumerable<ExportJobShape> DisambiguateDuplicateShapeJobNames(IEnumerable<ExportJobShape> allJobs)
            {
            // Grouping is by the final titles: three jobs titled "Arrow" become
            // DuplicateShapeName("Arrow", 0), ("Arrow", 1) and ("Arrow", 2), in job order. Titles
            // that appear once stay as they are.
            var duplicateTitledShapes =
                allJobs.GroupBy(s => s.Entry.Title).Where(group => group.Count() > 1).ToArray();

            foreach (var titleGroup in duplicateTitledShapes)
                {
                var itemsInGroup = titleGroup.Count();
                for (var i = 0; i < itemsInGroup; i++)
                    {
                    var entry = titleGroup.ElementAt(i).Entry;
                    entry.Title = new DuplicateShapeName(entry.Title, i).ToString();
                    }
                }
            // The same jobs come back in their original order, with titles changed on their
            // entries.
            return allJobs;
            }
        }
    }
