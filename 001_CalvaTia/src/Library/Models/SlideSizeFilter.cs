/*
 * Removes near-duplicate index entries and reports how many were dropped. Entries are grouped by a
 * key that the caller supplies. Within each group, any later entry is dropped when its file
 * reduces to the same ComparisonName as the group's first file. Result carries the drop count and
 * the entries that remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Office.Interop.PowerPoint;

using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using Path = System.IO.Path;

namespace CalvaTia.Library.Models
{
	public class SlideSizeFilter
	{
		// ==================== ==================== ==================== ==================== ==================== 
		Container			mContainer;
		PpSlideSizeType		mSlideSize;



		public SlideSizeFilter(Container container, PpSlideSizeType slideSize)
		{
			Container	= container;
			SlideSize	= slideSize; 
		}


		// ==================== ==================== ==================== ==================== ==================== 
		static readonly char[]			DELIMITERS =  new char[] { ' ', '_', '.' };




		// ==================== ==================== ==================== ==================== ==================== 
		public Container Container
		{
			get { return mContainer; }
			set { mContainer = value; }
		}

		public PpSlideSizeType SlideSize
		{
			get { return mSlideSize; }
			set { mSlideSize = value; }
		}




		// ==================== ==================== ==================== ==================== ==================== 
		public virtual Result Run(IEnumerable<IndexEntry> entries, Func<IndexEntry, object> selector)
		{
			// Distinct files of the input; the group filter below only keeps groups whose first
			// entry's file is in this set.
			var fileNames = entries.Select(l => l.File).Distinct();

			// Within each group, every entry after the first whose comparison name matches the
			// first entry's comparison name is filtered out.
			var filteredParts = (from grp in entries.GroupBy(selector).Where(g => fileNames.Contains(g.First().File)) from entry in grp.Skip(1) where ComparisonName(entry.File) == ComparisonName(grp.First().File) select entry).ToArray();

			// Enumerable.Except returns distinct elements, so an entry listed twice in the input
			// appears once here, and NumDuplicates counts that repeat too.
			var residual = entries.Except(filteredParts).ToArray();

			return new Result()
			{
				NumDuplicates	= entries.Count() - residual.Length,
				Entries			= residual
			};
		}



		// ==================== ==================== ==================== ==================== ====================
		public static string ComparisonName(string name)
		{
			// Strips the .spzip suffix, runs the PascalCaseToSentence extension, lowercases the
			// text and splits it on space, underscore and dot.
			var		nameAlpha	= name.StripEnd(".spzip").PascalCaseToSentence().ToLowerInvariant().Split(DELIMITERS);
			// Joins every token except the last. For example, the tokens intro, deck, 2 give
			// introdeck, so names that differ only in their final token compare equal. Math.Max
			// keeps a single-token name whole instead of reducing it to an empty string.
			return string.Join(string.Empty, nameAlpha.Take(Math.Max(1, nameAlpha.Count() - 1)));
		}




		// ==================== ==================== ==================== ==================== ==================== 
		public class Result
		{
			/// <summary>
			/// Input count minus the number of residual entries, set by Run.
			/// </summary>
			int								mNumDuplicates;
			IEnumerable<IndexEntry>			mEntries;


			public Result()
			{
			}


			public int NumDuplicates
			{
				get { return mNumDuplicates; }
				set { mNumDuplicates = value; }
			}

			public IEnumerable<IndexEntry> Entries
			{
				get { return mEntries; }
				set { mEntries = value; }
			}
		}
	}
}
