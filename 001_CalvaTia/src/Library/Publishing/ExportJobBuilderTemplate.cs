/*
 * Sets up template export. It supplies a PresentationSaverTemplate saver, passes groups through
 * unchanged, and builds one slide export job per group using the first entry type. A group is
 * processed only when it holds exactly one slide with SlideIndex 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using MelmeTor.Extensions;

namespace CalvaTia.Library.Publishing
{
    public class ExportJobBuilderTemplate : IExportJobBuilder
    {
        public ExportJobBuilderTemplate()
        {}

        public IPresentationSaver CreateSaver()
        {
            return new PresentationSaverTemplate();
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
            // Single() throws unless the group has exactly one slide, which is the same condition
            // MustProcessSlide checks.
            return new[]
            {
                new ExportJobSlide(
                    description,
                    groups.Single(),
                    EntryTypes.First())
            };
        }

        /// <summary>
        /// A template publishes from every format its saver keeps (see PresentationSaverTemplate.MasterTypes).
        /// </summary>
        public bool AcceptsSlide(Presentation presentation, SlideGroup group)
        {
            // A new saver is created just for this lookup, and a null master type rejects the
            // presentation.
            return new PresentationSaverTemplate().MastertypeByPresentation(presentation) != null;
        }

        public bool MustProcessSlide(SlideGroup group)
        {
            // A lone slide with SlideIndex 1 passes; a lone slide at index 2, or any group of two
            // slides, does not.
            return group.Count() == 1 && group.Single().SlideIndex == 1;
        }

        public IndexEntryType[] EntryTypes
        {
            get { return IndexEntryType.Template.ToScalarArray(); }
        }

        public Type PublishType
        {
            get { return typeof (PublishTypeTemplate); }
        }
    }
}
