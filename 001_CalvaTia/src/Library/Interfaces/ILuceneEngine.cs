/*
 * Wraps a Lucene.Net index in a file-system directory: it adds, removes and lists Lucene
 * documents, returns hits paired with a float, and hands out locks and writers. Its owner disposes
 * it.
 */
using System;
using System.Collections.Generic;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using CalvaTia.Library.Index;

namespace CalvaTia.Library.Interfaces
{
	public interface ILuceneEngine : IDisposable
	{
		bool IsIndexHealthy();
		void Add(IEnumerable<Document> docs, bool optimize);
		void Remove(string id);
		IEnumerable<KeyValuePair<float, Document>> Find(string pattern, FilterBase filter);
		IEnumerable<Document> All();
		IDisposable CreateLock();
		void Optimize();
		IndexWriter CreateWriter();
		IndexLayout Layout { get; set; }
		FSDirectory Directory { get; }
	}
}
