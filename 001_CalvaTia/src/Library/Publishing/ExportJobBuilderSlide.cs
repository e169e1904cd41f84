/*
 * Publishes single slides: each group holding exactly one slide whose speaker notes are not the
 * do-not-publish marker becomes one slide job. Groups pass through unchanged, and no rewriter is
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
namespace CalvaTia.Library.Publishing
{
    public class ExportJobBuilderSlide : IExportJobBuilder
    {
        /// <summary>
        /// This marker is compared with the upper-cased speaker notes as a whole, so any letter
        /// case matches but added text does not; the deck builder uses the same check.
        /// </summary>
        public static readonly string DO_NOT_PUBLISH = "DO NOT PUBLISH";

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
            // Single throws unless the group holds exactly one slide, which MustProcessSlide
            // checks.
            return new ExportJobSlide(description, groups.Single(), IndexEntryType.Slide).ToScalarArray();
            }

        public bool AcceptsSlide(Presentation presentation, SlideGroup group)
            {
            return !BuilderUtils.IsMaster(presentation);
            }

        public bool MustProcessSlide(SlideGroup group)
            {
            // Example: a group with two slides, or a slide whose notes are "Do Not Publish", is
            // skipped.
            return @group.Count() == 1 && group.Single().SpeakerNotes().ToUpperInvariant() != DO_NOT_PUBLISH;
            }

        public IndexEntryType[] EntryTypes
            {
            get { return IndexEntryType.Slide.ToScalarArray(); }
            }

        public Type PublishType
            {
            get { return typeof(PublishTypeSlides); }
            }

        #endregion
        }
    }
