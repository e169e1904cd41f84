/*
 * Turns agenda slides into export jobs: Group merges runs of neighbouring groups that hold agenda
 * slides into sets owned by this builder, and Build turns each set into slide jobs. A set of
 * several slides shares one id from GuidFactory, and each slide's index entry type is read from
 * its layout name. Groups without agenda slides pass through the grouper unchanged, and
 * MustProcessSlide claims only the groups whose Key is this builder. The nested rewriter reopens a
 * cloned file and rebuilds it so that it holds one slide for each agenda layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Agenda.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Os;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using PowerPointAPI = CalvaTia.PptApi;
using Utils = MelmeTor.Utils;
namespace CalvaTia.Library.Publishing
{
    public class ExportJobBuilderAgenda : IExportJobBuilder
    {
        public ExportJobBuilderAgenda()
            {
            // Build takes each set's group id from this factory; the property is settable, so
            // another factory can replace it after construction.
            GuidFactory = new GuidFactory();
            }

        public IPresentationSaver CreateSaver()
            {
            return new PresentationSaverDefault();
            }

        public IPresentationRewriter CreateRewriter()
            {
            return new PresentationRewriter();
            }

        public IEnumerable<SlideGroup> Group(IEnumerable<SlideGroup> groups)
            {
            var grouper = new AgendaGrouper(this);
            grouper.AddGroups(groups);
            return grouper;
            }

        public IEnumerable<IExportJob> Build(ExportJobDescription description, SlideGroup group)
            {

            var agendaSlides = group.Count();
            // Several agenda slides in one group are published as a set sharing one group id; a
            // lone slide keeps the shared description unchanged.
            var publishAsSet = agendaSlides > 1;
            if (publishAsSet)
                {
                // One id is drawn per call, so all slides of this set share it and the next set
                // gets a new one.
                var coverId = GuidFactory.Create().ToString();
                return group.Select(delegate(Slide slide, int index)
                    {
                    // Each slide gets its own clone so that setting GroupIndex and GroupId does
                    // not change the shared description or the other jobs.
                    var d = description.Clone();
                    // The position in the group is zero-based here, so the first slide of a set
                    // gets GroupIndex 0, unlike the deck builder, which starts at 1.
                    d.GroupIndex = index;
                    d.GroupId = coverId;
                    // A slide whose layout name matches none of the agenda names makes EntryType
                    // throw, which aborts the whole Build call.
                    return new ExportJobSlide(d, slide, EntryType(slide.CustomLayout.Name));
                    }).ToArray();
                }

            // A lone slide's job holds the shared description object itself, with no group index
            // or id set.
            return group.Select(
                slide => new ExportJobSlide(description, slide, EntryType(slide.CustomLayout.Name))).ToArray();
            }

        /// <summary>
        /// The TOC prefix is tested first, so a name that also contains the divider name still maps
        /// to TOC. Divider accepts the deprecated agenda prefix or the divider name anywhere in the
        /// string; any other name throws.
        /// </summary>
        public static IndexEntryType EntryType(string name)
            {
            if (name.StartsWithSafe(AgendaConsts.LAYOUT_NAME_TOC))
                return IndexEntryType.TOC;

            if ((name.StartsWithSafe(AgendaConsts.LAYOUT_NAME_AGENDA_DEPRECATED)) || 
                (name.Contains(AgendaConsts.LAYOUT_NAME_DIVIDER)))
                return IndexEntryType.Divider;

            throw new ArgumentException("Specified shapeIdentity not is valid [" + name + "]");
            }

        public bool AcceptsSlide(Presentation presentation, SlideGroup group)
            {
            // One agenda slide is enough, even if the group also holds other slides.
            return group.Any(slide => slide.IsAgendaSlide());
            }

        public virtual bool MustProcessSlide(SlideGroup group)
            {
            // This is a reference comparison of the group's Key with this instance.
            return group.Key == this;
            }

        public IndexEntryType[] EntryTypes
            {
            get { return new[] { IndexEntryType.TOC, IndexEntryType.Divider }; }
            }

        public Type PublishType
            {
            get { return typeof(PublishTypeAgenda); }
            }

        public GuidFactory GuidFactory { get; set; }

        /// <summary>
        /// Builds the merged group list: Current is the open set, or null when no set is open.
        /// </summary>
        public class AgendaGrouper : List<SlideGroup>
            {
            public AgendaGrouper(IExportJobBuilder builder)
                {
                Builder = builder;
                }

            /// <summary>
            /// Example: A (agenda with TOC), B (agenda divider), C (plain), D (TOC), E (TOC) give
            /// [A+B], C, [D], [E]. B joins A because it has no TOC, C closes the set, and E starts
            /// a new set because D already holds a TOC.
            /// </summary>
            public void AddGroups(IEnumerable<SlideGroup> groups)
                {
                foreach (var group in groups)
                    {
                    if (group.Any(slide => slide.IsAgendaSlide()))
                        {
                        // A group with a TOC closes the open set only if that set already has a
                        // TOC, so TOCs mark where sets begin.
                        if (HasTocInGroup())
                            {
                            if (group.Any(slide => slide.IsAgendaSlide(AgendaSlideType.TOC)))
                                EndGroupIfNeeded();
                            }

                        StartGroupIfNeeded();
                        AddToGroup(group);
                        }
                    else
                        {
                        // A plain group closes any open set, so no set spans across it, and the
                        // plain group is kept as it came.
                        EndGroupIfNeeded();
                        Add(group);
                        }
                    }

                // Flushes a set still open after the last group.
                EndGroupIfNeeded();
                }

            public void AddToGroup(IEnumerable<Slide> slide)
                {
                // Current must already be set, so StartGroupIfNeeded runs first.
                Current.AddRange(slide);
                }

            public bool HasTocInGroup()
                {
                return Utils.IsNotNull(Current) && Current.Any(slide => slide.IsAgendaSlide(AgendaSlideType.TOC));
                }

            public void StartGroupIfNeeded()
                {
                if (Utils.IsNull(Current))
                    {
                    Current = new List<Slide>();
                    }
                }

            public void EndGroupIfNeeded()
                {
                if (Utils.IsNotNull(Current))
                    {
                    // The slides are copied into the new group before Current is cleared, so the
                    // next set starts with a fresh list.
                    Add(new SlideGroup(Builder, Current.ToArray()));
                    Current = null;
                    }
                }

            public IExportJobBuilder Builder { get; set; }
            public List<Slide> Current { get; set; }
            }

        #region Nested type: PresentationRewriter

        private sealed class PresentationRewriter : IPresentationRewriter
            {

            public Presentation Rewrite(Presentation presentation, System.IO.FileInfo clone)
                {

                // The clone is opened in the same PowerPoint application, not read-only, not
                // untitled and with no window; from here on the method works on that copy.
                presentation = presentation.Application.Presentations.Open(clone.FullName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
                var l = presentation.AgendaLayouts().ToArray();
                // The rewrite needs at least one agenda layout, so with none it stops with a
                // localized error.
                if (!l.Any())
                    {
                    throw new PartBuilderException(new LocalizedText("No agenda layouts were found (and..wtf??)"));
                    }

                //Preserve the agenda layouts
                foreach (var layout in l)
                    layout.Preserved = PowerPointAPI.Extensions.PptUtils.ToTriState(true);

                // The agenda layouts were marked preserved first so that they survive being left
                // without slides. The other layouts are then deleted from an array snapshot, so
                // the loop does not walk a collection it is shrinking.
                presentation.DeleteAllSections(false);
                presentation.DeleteAllSlides();

                //Delete the other layouts..
                foreach (var layout in presentation.Layouts().Except(l).ToArray())
                    layout.Delete();


                //Plop those layouts down as slides in the presentation
                foreach (var layout in l)
                    {
                    //Make visible for toc generation
                    layout.Shapes.SetVisibilityOfAgendaShapes(true);

                    //Now create the right slide..
                    var slide = presentation.Slides.AddSlide(presentation.Slides.Count + 1, layout);

                    //Find titles and copy them across as well
                    var shape = layout.Shapes.ToEnumerable<Shape>(false).FirstOrDefault(a => a.IsTitlePlaceholder());
                    // A title is copied only when the layout has a title placeholder.
                    if (Utils.IsNotNull(shape))
                        slide.Shapes.Title.TextFrame2.TextRange.Text = shape.ShapeText();
                    }

                presentation.Save();
                // The returned presentation is the saved clone, not the one passed in.
                return presentation;
                }

            }

        #endregion
        }
    }
