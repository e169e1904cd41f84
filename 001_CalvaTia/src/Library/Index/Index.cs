/*
 * Wraps an ILuceneEngine behind IIndex. It converts IndexEntry objects to Lucene documents on Add
 * and back to entries on Find and All, and it rewrites search text before it reaches the engine.
 * Dispose releases the engine once and then clears it, so members that reach Engine afterwards
 * find it null.
 */
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Model;

using Version = Lucene.Net.Util.LuceneVersion;

namespace CalvaTia.Library.Index {
	public class Index : ModelBase, IDisposable, IIndex
	{

		#region Class

		private bool disposedValue;

		public Index(ILuceneEngine engine) {
			Engine = engine;
		}

		~Index() {
			Dispose(false);
		}

		private ILuceneEngine Engine { get; set; }

		public bool IsIndexHealthy() {
			return Engine.IsIndexHealthy();
		}

		#endregion

		#region IIndex

		public void Add(IEnumerable<IndexEntry> entries, bool optimize) {
			Engine.Add(entries.Select(e => e.ToDocument()), optimize);
		}
		public void Remove(string id) {
			Engine.Remove(id);
		}

		public IEnumerable<IndexEntry> Find(string text, FilterBase filter) {
			// Each result pair carries the score as Key and the document as Value; the score
			// becomes the entry's Score.
			return Engine.Find(PrepareSearchTerm(text), filter).Select(d => IndexEntry.FromDocument(d.Value, d.Key));
		}

		public IEnumerable<IndexEntry> All() {
			// All returns no scores, so each entry gets Score 1.
			return Engine.All().Select(d => IndexEntry.FromDocument(d, 1));
		}

		public IDisposable CreateLock() {
			return Engine.CreateLock();
		}

		public void Optimize() {
			Engine.Optimize();
		}

		public IndexLayout Layout {
			get { return Engine.Layout; }
		}

		#endregion

		#region Tools

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if (!disposedValue) {
				// Set before releasing so repeated calls do nothing. When called from the
				// finalizer, disposing is false and Engine is not touched.
				disposedValue = true;
				if (disposing && Engine.IsNotNull()) {
					Engine.Dispose();
					Engine = null;
				}
			}
		}

		public string PrepareSearchTerm(string term) {
			term = (term ?? String.Empty).Trim();
			// An empty or blank term becomes "*", which every entry matches, so the parser is never handed an empty string.
			if (term.Length == 0)
				term = "*";
			// Restores the casing of field prefixes typed in lower case. With the column
			// contentText, the term contenttext:chart becomes contentText:chart. A prefix in any
			// other casing, such as ContentText:, is left as it is, because Contains and Replace
			// are case-sensitive.
			foreach (var column in Engine.Layout.SearchFields.Select(c => c.Name)) {
				var str = column + ":";
				var test = str.ToLower();
				if (term.Contains(test)) {
					term = term.Replace(test, str);
				}
			}
			return term;
		}

		#endregion

	}

}
