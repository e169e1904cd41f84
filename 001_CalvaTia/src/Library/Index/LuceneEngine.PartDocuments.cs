/*
 * Reads back the stored documents of the Lucene index in the engine's directory lazily, in
 * document-number order, skipping deleted ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Document = Lucene.Net.Documents.Document;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using CalvaTia.Properties;
using CalvaTia.Settings.Models;
using CalvaTia.Support.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Index
{
    public partial class LuceneEngine : Base, IDisposable, ILuceneEngine
    {
        public IEnumerable<Document> IteratePartDocuments()
        {
            // An empty directory has no index to open, so nothing is yielded. The reader stays
            // open until enumeration ends or is disposed.
            if (Directory.ListAll().Any())
                using (var reader = DirectoryReader.Open(Directory))
                    for (var i = 0; i < reader.MaxDoc; i++)
                    {
                        // GetLiveDocs is null when the index has no deletions, so null means keep.
                        // Only slots flagged as not live are skipped.
                        if (MultiFields.GetLiveDocs(reader)?.Get(i) == false)
                            continue;
                        yield return reader.Document(i);
                    }
        }
    }
}
