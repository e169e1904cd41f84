/*
 * Publishes a whole presentation as one deck: Group flattens every incoming group into one group
 * owned by this builder, leaving out slides marked do-not-publish. Build then makes one slide job
 * per remaining slide, and the jobs share a new group id.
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
    public class ExportJobBuilderDeck : IExportJobBuilder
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
            // Example: slides whose notes are "do not publish" are dropped, because the
            // upper-cased notes equal the marker, but notes reading "Do not publish!" are kept,
            // since only an exact match counts.
            return new SlideGroup(this, groups.SelectMany(c => c).Where(slide => slide.SpeakerNotes().ToUpperInvariant() != ExportJobBuilderSlide.DO_NOT_PUBLISH).ToArray()).ToScalarArray();
            }

        public IEnumerable<IExportJob> Build(ExportJobDescription description, SlideGroup groups)
            {
            // Each call draws a fresh Guid directly rather than through a factory.
            var groupId = Guid.NewGuid().ToString();
            var max = groups.Count();

            return groups.Select(delegate (Slide slide, int index)
                {
                var d = description.Clone();
                // Deck positions are one-based: a three-slide deck gives 1, 2, 3, all under one
                // new group id.
                d.GroupIndex = index + 1;
                d.GroupId = groupId;
                return new ExportJobSlide(d, slide, IndexEntryType.Deck);
                }).ToArray();
            }

        public bool AcceptsSlide(Presentation presentation, SlideGroup group)
            {
            // Every presentation that is not a master is accepted, whatever the group holds.
            return !BuilderUtils.IsMaster(presentation);

            }

        public bool MustProcessSlide(SlideGroup group)
            {
            return group.Key == this;
            }

        public IndexEntryType[] EntryTypes
            {
            get { return IndexEntryType.Deck.ToScalarArray(); }
            }

        public Type PublishType
            {
            get { return typeof(PublishTypeDeck); }
            }

        #endregion
        }
    }
