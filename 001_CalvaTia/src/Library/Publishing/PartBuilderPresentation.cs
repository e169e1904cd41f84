/*
 * Publishes a PowerPoint presentation as a zipped part. Build creates a fresh temp directory.
 * Prepare saves a copy of the deck there, optionally rewrites it, groups its slides, turns each
 * group into export jobs through a matching builder, runs the jobs and saves an index of their
 * entries. Finish zips the directory's files to the output path. The static builder table fixes
 * the order in which builders are picked, regroup slides and are sorted.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalvaTia.Library.Helpers;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Library.Publishing
{
    public class PartBuilderPresentation
    {
        /// <summary>
        /// Passed to IndexFile.Save and used to show the confirmation dialog; set through the
        /// constructor or the Container property.
        /// </summary>
        private Container mContainer;

        /// <summary>
        /// When true, Process asks the user before running jobs flagged as possibly very long; it
        /// is false by default, so no dialog appears.
        /// </summary>
        private bool mWithUI;

        public PartBuilderPresentation(Container container)
        {
            Container = container;
        }

        /// <summary>
        /// Order matters: DefaultBuilder takes the first match, Group applies builders in sorted
        /// order, and ExportJobBuilderComparer sorts by position here, so Template always sorts
        /// before Deck.
        /// </summary>
        private static readonly IExportJobBuilder[] sExportJobBuilders =
        {
            new ExportJobBuilderTemplate(),
            new ExportJobBuilderShape(),
            new ExportJobBuilderAgenda(),
            new ExportJobBuilderSlide(),
            new ExportJobBuilderDeck()
        };

        /// <summary>
        /// Prepare fills the temp directory and Finish zips it to output; the finally block removes
        /// the temp directory whether either step throws or not.
        /// </summary>
        public virtual void Build(PublishTypeBase publishType, Presentation presentation, FileInfo output, IEnumerable<IndexEntryType> existingEntryTypes)
        {
            var partPath = new PartPath(output);
            var tmpDir = CreateTmpDirectory();

            try
            {
                Prepare(publishType, presentation, partPath, tmpDir, existingEntryTypes);
                Finish(tmpDir, output);
            }
            finally
            {
                FileUtils.DeleteNoThrow(tmpDir, true);
            }
        }

        public void Prepare(PublishTypeBase publishType, Presentation presentation, PartPath partPath, DirectoryInfo tmpDir, IEnumerable<IndexEntryType> existingEntryTypes)
        {
            // A null default builder means the publish type matched no builder, so the default
            // saver is used and no rewriter runs.
            var defaultBuilder = DefaultBuilder(publishType, existingEntryTypes);
            var saver = Utils.IsNotNull(defaultBuilder) ? defaultBuilder.CreateSaver() : new PresentationSaverDefault();
            var path = saver.SavePresentationAs(presentation, tmpDir);
            IPresentationRewriter rewriter = null;

            if (Utils.IsNotNull(defaultBuilder))
            {
                rewriter = defaultBuilder.CreateRewriter();
                if (Utils.IsNotNull(rewriter))
                {
                    // From here on presentation refers to whatever Rewrite returned, so processing
                    // reads the rewritten deck.
                    presentation = rewriter.Rewrite(presentation, path);
                }
            }

            IEnumerable<IndexEntry> entries;
            try
            {
                entries = Process(publishType, presentation, tmpDir, partPath, existingEntryTypes);
            }
            finally
            {
                // Only a presentation obtained through a rewriter is closed, even when Process
                // throws; without a rewriter the caller's presentation stays open.
                if (Utils.IsNotNull(rewriter))
                {
                    presentation.Close();
                    presentation = null;
                }
            }

            // The index is saved before the emptiness check; on an empty result AssertCreated then
            // throws and Finish is never reached.
            IndexFile.Save(Container, entries, tmpDir);
            AssertCreated(entries);
        }

        public void Finish(DirectoryInfo tmpDir, FileInfo zipFile)
        {
            // Refuses to replace an output file that already exists.
            FileUtils.ThrowIfExists(zipFile);

            // GetFiles lists only the top level of tmpDir, so files in subdirectories are not
            // zipped; lock files are left out.
            var files = tmpDir.GetFiles()
                .Where(a => !FileUtils.IsLockFile(a))
                .ToArray();

            // The zip is built inside tmpDir after the file list is taken, so it never contains
            // itself, and is then moved to the output path.
            var compressed = new FileInfo(Path.Combine(tmpDir.FullName, zipFile.Name));
            FileUtils.CompressZIP(files, compressed);
            File.Move(compressed.FullName, zipFile.FullName);
        }

        public static DirectoryInfo CreateTmpDirectory()
        {
            // The name carries a timestamp down to the second, so a second call within the same
            // second finds the directory present and ThrowIfExists throws.
            var tmpPath = Path.Combine(Path.GetTempPath(), Constants.PRODUCT_NAME + "_" + DateTime.Now.ToString("yyMMd_HHmmss"));
            var tmpDir = new DirectoryInfo(tmpPath);
            FileUtils.ThrowIfExists(tmpDir);
            tmpDir.Create();
            FileUtils.ThrowIfNotExists(tmpDir);
            return tmpDir;
        }

        private IEnumerable<IndexEntry> Process(PublishTypeBase publishType, Presentation presentation, DirectoryInfo tmpDir, PartPath partPath,
            IEnumerable<IndexEntryType> existingEntryTypes)
        {
            var pptVersion = presentation.Application.ToVersion();
            // Author falls back to String.Empty when the document property has no value.
            var author = BuilderUtils.Properties(presentation).Get(Evvotix.Constants.DOCPROPERTY_AUTHOR, String.Empty);
            var jobs = new List<IExportJob>();
            var builders = Builders(publishType, presentation, existingEntryTypes);
            var groupedSlides = Group(presentation, builders);

            foreach (var group in groupedSlides)
            {
                // Takes the first builder in sorted order that intersects the group, else the
                // slides builder; if neither exists the group is skipped and yields no job.
                var builder = builders.FirstOrDefault(a => a.Intersects(group)) ?? builders.FirstOrDefault(a => a.PublishType == typeof(PublishTypeSlides));

                if (Utils.IsNotNull(builder))
                {
                    // The prototype holds the fields shared by every entry from this group; the
                    // category is derived from the group's first slide and the builder's first
                    // entry type.
                    var description = new ExportJobDescription
                    {
                        PPTVersion = pptVersion,
                        PartPath = partPath,
                        Dir = tmpDir,
                        Prototype = new IndexEntry
                        {
                            Author = author,
                            Category = BuilderUtils.Category(presentation, group.First(), builder.EntryTypes.First(), builders),
                            SlideSize = presentation.PageSetup.SlideSize,
                            SlideWidth = presentation.PageSetup.SlideWidth,
                            SlideHeight = presentation.PageSetup.SlideHeight,
                            SlideOrientation = presentation.PageSetup.SlideOrientation,
                        }
                    };

                    jobs.AddRange(builder.Build(description, group));
                }
            }

            if (WithUI)
            {
                ConfirmationTooManyEntries(Container, jobs);
            }

            // Jobs run only after any confirmation, in order; ToArray makes each Run happen
            // exactly once instead of on every enumeration of the result.
            return jobs.Select(a => a.Run()).ToArray();
        }

        /// <summary>
        /// With a default builder that builder is the only one; otherwise each slide adds the first
        /// slides-type builder intersecting it, and the HashSet drops duplicates, so three slides
        /// matching one builder add it once.
        /// </summary>
        public static IExportJobBuilder[] Builders(PublishTypeBase publishType, Presentation presentation, IEnumerable<IndexEntryType> existingEntryTypes)
        {
            var defaultBuilder = DefaultBuilder(publishType, existingEntryTypes);
            var builders = new HashSet<IExportJobBuilder>();

            if (Utils.IsNotNull(defaultBuilder))
            {
                builders.Add(defaultBuilder);
            }
            else
            {
                foreach (var virginSlide in presentation.Slides.Cast<Slide>())
                {
                    builders.Add(sExportJobBuilders.FirstOrDefault(builder => builder.PublishType == typeof(PublishTypeSlides) && builder.Intersects(virginSlide.ToScalarArray())));
                }
            }

            // When exactly a slides builder and an agenda builder remain, the agenda one is
            // dropped and its groups fall back to the slides builder in Process.
            if (builders.Count == 2)
            {
                if (builders.Any(builder => builder.PublishType == typeof(PublishTypeSlides)))
                {
                    if (builders.Any(builder => builder.PublishType == typeof(PublishTypeAgenda)))
                    {
                        builders.RemoveWhere(builder => builder.PublishType == typeof(PublishTypeAgenda));
                    }
                }
            }

            return builders.OrderBy(builder => builder, new ExportJobBuilderComparer()).ToArray();
        }

        /// <summary>
        /// Starts with one group per slide and lets each builder regroup the previous builder's
        /// output, so a later builder sees groups an earlier one already merged.
        /// </summary>
        public static IEnumerable<SlideGroup> Group(Presentation presentation, IEnumerable<IExportJobBuilder> builders)
        {
            var virginSlides = presentation.Slides.Cast<Slide>().Select(a => new SlideGroup(a.ToScalarArray())).ToArray() as IEnumerable<SlideGroup>;

            foreach (var builder in builders)
            {
                virginSlides = builder.Group(virginSlides);
            }

            return virginSlides;
        }

        /// <summary>
        /// Delegates to the publish type; the result is null when it selects no builder.
        /// </summary>
        public static IExportJobBuilder DefaultBuilder(PublishTypeBase publishType, IEnumerable<IndexEntryType> existingEntryTypes)
        {
            return publishType.SelectExportBuilder(sExportJobBuilders, existingEntryTypes);
        }

        private static void ConfirmationTooManyEntries(Container container, List<IExportJob> jobs)
        {
            // Any job flagged as possibly very long triggers one modal Yes/No dialog showing their
            // count.
            var count = jobs.Count(a => a.RunMightTakeVeryLong());
            var runningTimeConfirmationNeeded = count > 0;

            if (runningTimeConfirmationNeeded)
            {
                var dlgModel = new MessageBoxModel(
                    container,
                    new LocalizedText(nameof(CommonTexts.Title)).ToString(),
                    new LocalizedTextFormatted(nameof(CommonTexts.FormatSlidesConfirmationToMuchSlides), count, 100).ToString(),
                    MessageBoxModel.Button.Yes, MessageBoxModel.Button.No);

                container.ComponentByType<ViewRegistry>().Show(dlgModel, WindowShowMode.Modal);

                // Only No aborts, and because Process calls this before running jobs, no job has
                // run yet.
                if (dlgModel.Pressed == MessageBoxModel.Button.No)
                {
                    throw new UserCanceledException();
                }
            }
        }

        private void AssertCreated(IEnumerable<IndexEntry> entries)
        {
            // No entries means nothing in the presentation could be exported, reported as an
            // unsupported format.
            if (entries.None())
            {
                throw new PartBuilderException(new LocalizedText(nameof(CommonTexts.FormatSlidesNotSupported)));
            }
        }

        public Container Container { get => mContainer; set => mContainer = value; }

        public bool WithUI { get => mWithUI; set => mWithUI = value; }

        public class ExportJobBuilderComparer : IComparer<IExportJobBuilder>
        {
            /// <summary>
            /// Sorts by table position: Shape at index 1 against Slide at index 3 gives 1 - 3 = -2,
            /// so Shape comes first.
            /// </summary>
            public int Compare(IExportJobBuilder x, IExportJobBuilder y)
            {
                var xIndex = sExportJobBuilders.IndexOfRef(x);
                var yIndex = sExportJobBuilders.IndexOfRef(y);
                return xIndex - yIndex;
            }
        }
    }
}
