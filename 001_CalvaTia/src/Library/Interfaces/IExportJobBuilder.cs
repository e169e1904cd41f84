/*
 * Supplies the parts of a library export: a saver and a rewriter for presentations, regrouping of
 * slide groups, per-group slide checks, and the export jobs built for one group from a
 * description. EntryTypes lists the index entry kinds it involves.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library.Index;
using CalvaTia.Library.Publishing;

namespace CalvaTia.Library.Interfaces
{
	public interface IExportJobBuilder
	{
		IPresentationSaver CreateSaver();
		IPresentationRewriter CreateRewriter();
		IEnumerable<SlideGroup> Group(IEnumerable<SlideGroup> groups);
		IEnumerable<IExportJob> Build(ExportJobDescription description, SlideGroup groups);
		bool AcceptsSlide(Presentation presentation, SlideGroup group);
		bool MustProcessSlide(SlideGroup group);

		IndexEntryType[] EntryTypes { get; }
		Type PublishType { get; }
	}
}
