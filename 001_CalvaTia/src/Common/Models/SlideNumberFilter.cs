/*
 * Filters PowerPoint slides down to a given set of slide numbers, passing all slides through when
 * the number list is reported null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Patterns.Filtering;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Models {
	public class SlideNumberFilter : ISequenceFilter<Slide> {
		public SlideNumberFilter(IEnumerable<int> slideNumbers) {
			this.SlideNumbers = slideNumbers;
		}

		public IEnumerable<Slide> Filter(IEnumerable<Slide> slides) {
			if (SlideNumbers.IsNull()) {
				return slides;
			} else {
				// Contains scans SlideNumbers for each slide, and the Where runs lazily on
				// enumeration.
				return slides.Where(slide => SlideNumbers.Contains(slide.SlideNumber));
			}
		}

		public override string ToString() {
			return String.Format("Paging case. {0}", SlideNumbers.ToArray().GroupedToString());
		}

		public IEnumerable<int> SlideNumbers { get; private set; }
	}
}
