/*
 * Wraps a file-system Lucene index in one directory, adding, removing, merging and searching
 * documents shaped by an IndexLayout. Public operations serialize on a single lock object, which
 * CreateLock also wraps for callers. The directory, reader, analyzer and query parsers are created
 * lazily on first use and dropped by Close; Add, Remove and Optimize each call Close before
 * opening a fresh IndexWriter, so the next search reopens a reader that sees the committed
 * changes. Searches parse the pattern across the layout's analyzed columns, turn exact terms into
 * prefix queries, AND in a filter when it has string-field nodes, and return up to MAX_RESULTS
 * scored documents.
 */
using System;
using System.IO;
using System.Linq;
using MelmeTor;
using System.Collections.Generic;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Index
{
    using Lucene.Net.Analysis;
    using Lucene.Net.Documents;
    using Document = Lucene.Net.Documents.Document;
    using Lucene.Net.Index;
    using Lucene.Net.QueryParsers.Classic;
    using Lucene.Net.Analysis.Core;
    using Lucene.Net.Analysis.Util;
    using Lucene.Net.Util;
    using RewriteMethod = Lucene.Net.Search.MultiTermQuery.RewriteMethod;
    using Lucene.Net.Search;
    using Lucene.Net.Store;
    using MelmeTor.Extensions;
    using MelmeTor.Security.Cryptography;
    using MelmeTor.Logging;
    using CalvaTia.Library.Interfaces;

    public partial class LuceneEngine : Base, IDisposable, ILuceneEngine
    {
        /// <summary>
        /// Constants
        /// </summary>
        public static int MAX_RESULTS = 1024;

        /// <summary>
        /// Destructor
        /// </summary>
        ~LuceneEngine()
        { this.Dispose(false); }

        public void Dispose()
        {
            this.Dispose(true);
            // The object is already closed, so the finalizer is suppressed and does not call
            // Dispose(false) later.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of the object
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path closes Lucene resources; under the standard dispose
            // pattern, the finalizer path leaves managed objects alone.
            if (disposing)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Stores the directory, layout and validator without opening anything; the index is first
        /// touched on a search or write.
        /// </summary>
        public LuceneEngine(Container container, DirectoryInfo dir, IndexLayout layout, Func<Document, bool> validator) : base(container)
        {
            // Lucene.Net 4.8 has no FIPS switch (3.0 had a process-wide one); the setting is logged.
            this.Logger.Debug("{0} = {1}", "FIPSCompliant", container.Factory.Create<HashAlgorithmFactory>(container).IsFIPSCompliant());
            this.Dir = dir;
            this.Layout = layout;
            this.DocumentValidator = validator;
        }

        #region Properties

        /// <summary>
        /// Directory
        /// </summary>
        public DirectoryInfo Dir { get; private set; }

        /// <summary>
        /// Gets/sets the layout object
        /// </summary>
        public IndexLayout Layout { get; set; }

        /// <summary>
        /// Document Validator
        /// </summary>
        public Func<Document, bool> DocumentValidator { get; private set; }

        #endregion

        #region Locking

        /// <summary>
        /// Lock
        /// </summary>
        private object locker = new object();

        /// <summary>
        /// CreateLock
        /// </summary>
        /// <returns></returns>
        public IDisposable CreateLock()
        {
            // Wraps the same lock object that the engine's own methods lock on.
            return new Locker(this.locker);
        }

        #endregion

        #region Health Check

        /// <summary>
        /// IsIndexHealthy
        /// </summary>
        /// <returns>bool</returns>
        public bool IsIndexHealthy()
        {
            lock (this.locker)
            {
                // Runs a new health check on every call with the validator given at construction;
                // the reason is logged only when unhealthy, and the returned flag comes from the
                // result's Item1.
                LuceneEngineHealthCheck.Result ret = new LuceneEngineHealthCheck(this.Container, this, this.DocumentValidator).IsHealthy();

                if (!ret.IsHealthy)
                {
                    this.Logger.Debug(ret.Reason);
                }

                return ret.Item1;
            }
        }

        #endregion //  Health Check

        #region Basic API Functions

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="docs">Documents</param>
        /// <param name="optimize">bool</param>
        public void Add(IEnumerable<Document> docs, bool optimize)
        {
            lock (this.locker)
            {
                // Closing first disposes the open reader and directory, so the writer works on a
                // freshly opened directory and later searches reopen a reader that sees this
                // commit.
                this.Close();

                using (var writer = this.CreateWriter())
                {
                    foreach (Document doc in docs)
                    {
                        writer.AddDocument(doc);
                    }

                    // Commit makes the added documents durable before the optional merge;
                    // ForceMerge(1) then merges all segments into one.
                    writer.Commit();

                    if (optimize)
                    {
                        writer.ForceMerge(1);
                    }
                }
            }
        }

        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="id">ID</param>
        public void Remove(string id)
        {
            lock (this.locker)
            {
                this.Close();

                using (var writer = this.CreateWriter())
                {
                    // Deletes every document whose ID column holds exactly this term; an id that
                    // matches nothing deletes nothing. Unlike Add, the merge always runs here.
                    writer.DeleteDocuments(new Term(this.Layout.ID.Name, id));
                    writer.Commit();
                    writer.ForceMerge(1);
                }
            }
        }

        /// <summary>
        /// Find
        /// </summary>
        /// <param name="pattern">Pattern</param>
        /// <returns>Documents</returns>
        public IEnumerable<KeyValuePair<float, Document>> Find(string pattern, FilterBase filter)
        {
            lock (this.locker)
            {
                // HasIndex only checks that the directory contains a file; with an empty directory
                // no reader is opened and an empty sequence is returned.
                if (this.HasIndex())
                {
                    ScoreDoc[] hits = null;

                    try
                    {
                        // A bare "*" starts with constant-score rewriting; any other pattern
                        // starts with the scoring boolean rewrite, which expands each prefix into
                        // one clause per matching term and can exceed BooleanQuery's clause limit.
                        hits = this.SearchValues(pattern, filter, DefaultRewriteMethod(pattern));
                    }
                    catch (Lucene.Net.Search.BooleanQuery.TooManyClausesException)
                    {
                        MelmeTor.Logging.Logger.Debug(
                            "{0} occured in {1}{2}",
                            typeof(Lucene.Net.Search.BooleanQuery.TooManyClausesException).Name,
                            typeof(LuceneEngine).Name,
                            ", performing search again with memory heavy RewriteMethod");

                        // Retries with the constant-score automatic rewrite, which can use a
                        // filter instead of one clause per term; if this attempt throws too, the
                        // exception leaves Find.
                        hits = this.SearchValues(pattern, filter, MultiTermQuery.CONSTANT_SCORE_AUTO_REWRITE_DEFAULT);
                    }

                    var results = new List<KeyValuePair<float, Document>>();

                    for (var i = 0; i < hits.Length; i++)
                    {
                        // Documents are loaded through the same searcher while the lock is still
                        // held, so Close cannot dispose its reader between search and load; each
                        // pair keeps the hit's score and follows rank order.
                        results.Add(new KeyValuePair<float, Document>(hits[i].Score, this.IndexSearcher.Doc(hits[i].Doc)));
                    }

                    return results;
                }

                return Enumerable.Empty<KeyValuePair<float, Document>>();
            }
        }



        /// <summary>
        /// All
        /// </summary>
        /// <returns>all documents in store</returns>
        public IEnumerable<Document> All()
        {
            // Each page request runs the same wildcard search and ignores page and pageSize, so a
            // page holds at most MAX_RESULTS documents.
            return new PageIterator<Document>(int.MinValue + 1)
            {
                NextPage = (page, pageSize) =>
                {
                    return
                        this.Find("*", null)
                            .Select(a => a.Value);
                }
            };
        }

        /// <summary>
        /// Optimize
        /// </summary>
        public void Optimize()
        {
            lock (this.locker)
            {

                this.Close();

                using (var writer = this.CreateWriter())
                {
                    // Merges the existing segments into one without adding or removing documents.
                    writer.ForceMerge(1);
                }
            }
        }

        #endregion

        #region API

        /// <summary>
        /// CreateWriter
        /// </summary>
        /// <returns>IndexWriter</returns>
        public IndexWriter CreateWriter()
        {
            // APPEND when the directory already holds files, CREATE otherwise, so the first write
            // sets up a new index. The writer shares the search analyzer, so indexed and queried
            // terms are lower-cased alike. The caller owns and must dispose the writer, which
            // holds the index write lock while open.
            return new IndexWriter(this.Directory, new IndexWriterConfig(LuceneVersion.LUCENE_48, this.Analyzer) { OpenMode = this.HasIndex() ? OpenMode.APPEND : OpenMode.CREATE });
        }

        /// <summary>
        /// DefaultRewriteMethod
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        public static RewriteMethod DefaultRewriteMethod(string pattern)
        {
            // Example: "*" matches every document equally, so constant scoring fits; for "abc" the
            // scoring rewrite lets each expanded term add to relevance.
            if (pattern == "*")
            {
                return MultiTermQuery.CONSTANT_SCORE_AUTO_REWRITE_DEFAULT;
            }

            return MultiTermQuery.SCORING_BOOLEAN_QUERY_REWRITE;
        }

        /// <summary>
        /// SearchValue
        /// </summary>
        /// <param name="patterns">Patterns</param>
        /// <returns>IQL document index</returns>
        private ScoreDoc[] SearchValues(string pattern, FilterBase filter, RewriteMethod method)
        {
            // The parser is shared, so its rewrite method is set on every call; this method is
            // reached only from Find, under the lock.
            this.QueryParser.MultiTermRewriteMethod = method;
            // Example: with search fields a and b and AND as default operator, "Foo bar" parses to
            // +(a:foo b:foo) +(a:bar b:bar); the rewrite keeps that structure and turns each term
            // into a prefix, so "foobar" in a and "barn" in b match.
            Lucene.Net.Search.Query query = QueryRewriter.RewriteToPrefixed(this.QueryParser.Parse(pattern), method);

            // A filter narrows the search only when it contains a FilterFieldString node;
            // otherwise it is ignored. Both clauses are MUST, so a hit has to match the filter
            // query and the pattern.
            if (filter.IsNotNull() && filter.AllNodes().OfType<FilterFieldString>().Any())
            {
                var clauses = new BooleanQuery();
                clauses.Add(filter.ToQuery(this), Occur.MUST);
                clauses.Add(query, Occur.MUST);
                query = clauses;
            }

            // Only the top MAX_RESULTS hits by score are returned; further matches are dropped.
            return this.IndexSearcher.Search(query, MAX_RESULTS).ScoreDocs;
        }
        #endregion

        #region Utility Functions
        /// <summary>
        /// Close
        /// </summary>
        public void Close()
        {
            lock (this.locker)
            {
                // Each resource is set to null after release, so the lazy properties recreate it
                // on next use and a second Close does nothing.
                if (this.analyzer != null)
                {
                    this.analyzer.Dispose();
                    this.analyzer = null;
                }

                if (this.indexSearcher != null)
                {
                    // Disposing the searcher's reader releases its open index files; the
                    // IndexSearcher itself has nothing to dispose.
                    this.indexSearcher.IndexReader.Dispose();
                    this.indexSearcher = null;
                }

                if (this.directory != null)
                {
                    this.directory.Dispose();
                    this.directory = null;
                }

                if (this.queryParser != null)
                {
                    // Dropped so its next use rebuilds it with a new analyzer and the layout's
                    // current SearchFields.
                    this.queryParser = null;
                }

                // The field parsers hold the analyzer just released.
                this.fieldQueryParsers.Clear();
            }
        }

        /// <summary>
        /// Returns true if the lucene index is ready
        /// </summary>
        /// <returns>true/false</returns>
        private bool HasIndex()
        {
            // True once the directory contains any file; subdirectories are not searched, and a
            // directory that does not exist throws.
            return this.Dir.GetFiles().Any();
        }

        #endregion

        #region Propert properties

        /// <summary>
        /// Gets the Store
        /// </summary>
        public FSDirectory Directory
        {
            get
            {
                if (this.directory.IsNull())
                {
                    // Opened on first access after construction or Close; FSDirectory.Open picks
                    // the file-system implementation for the platform.
                    this.directory = FSDirectory.Open(this.Dir);
                }

                return this.directory;
            }
        }

        /// <summary>
        /// Gets the Searcher
        /// </summary>
        private IndexSearcher IndexSearcher
        {
            get
            {
                if (this.indexSearcher.IsNull())
                {
                    // The reader is a point-in-time view; it does not see later commits until
                    // Close drops it and this property opens a new one.
                    this.indexSearcher = new IndexSearcher(DirectoryReader.Open(this.Directory));
                }

                return this.indexSearcher;
            }
        }

        /// <summary>
        /// Analyzer
        /// </summary>
        private Analyzer Analyzer
        {
            get
            {
                if (this.analyzer.IsNull())
                {
                    // The writer, the main parser and the field parsers all share this instance,
                    // which is why Close resets them together.
                    this.analyzer = new CaseInsensitiveWhitespaceAnalyzer();
                }

                return this.analyzer;
            }
        }

        /// <summary>
        /// Query Parser
        /// </summary>
        private QueryParser QueryParser
        {
            get
            {
                if (this.queryParser.IsNull())
                {
                    // Default fields are the analyzed string columns; AND makes every term
                    // required, and leading wildcards allow patterns such as "*abc".
                    this.queryParser = new MultiFieldQueryParser(LuceneVersion.LUCENE_48, this.Layout.SearchFields.Select(a => a.Name).ToArray(), this.Analyzer);
                    this.queryParser.DefaultOperator = Operator.AND;
                    this.queryParser.AllowLeadingWildcard = true;
                }

                return this.queryParser;
            }
        }
        #endregion

        #region Private Declarations

        /// <summary>
        /// Directory
        /// </summary>
        private FSDirectory directory = null;

        /// <summary>
        /// IndexSearcher
        /// </summary>
        private IndexSearcher indexSearcher = null;

        /// <summary>
        /// Analyzer
        /// </summary>
        private Analyzer analyzer = null;

        /// <summary>
        /// Query Parser
        /// </summary>
        private QueryParser queryParser = null;

        /// <summary>
        /// Query parsers per field name
        /// </summary>
        private readonly Dictionary<string, QueryParser> fieldQueryParsers = new Dictionary<string, QueryParser>();

        /// <summary>
        /// FieldQueryParser
        /// </summary>
        /// <param name="fieldName">fieldname</param>
        /// <returns>Query Parser</returns>
        public QueryParser FieldQueryParser(string fieldName)
        {
            // Parsers are cached by field name and hold the analyzer that existed when they were
            // built; Close clears the cache when it releases that analyzer.
            if (!fieldQueryParsers.ContainsKey(fieldName))
            {
                fieldQueryParsers.Add(fieldName, new QueryParser(LuceneVersion.LUCENE_48, fieldName, this.Analyzer));
            }

            return fieldQueryParsers[fieldName];
        }
        #endregion

        #region Nested Types

        /// <summary>
        /// Splits text with the Tokenizer below and lower-cases each token. Example: "Foo\Bar Baz"
        /// yields "foo", "bar" and "baz".
        /// </summary>
        public class CaseInsensitiveWhitespaceAnalyzer : Analyzer
        {
            protected override TokenStreamComponents CreateComponents(string fieldName, TextReader reader)
            {
                var source = new Tokenizer(reader);
                return new TokenStreamComponents(source, new LowerCaseFilter(LuceneVersion.LUCENE_48, source));
            }
        }

        public class QueryRewriter
        {
            public static Lucene.Net.Search.Query RewriteToPrefixed(Lucene.Net.Search.Query query, RewriteMethod rewriteMethod)
            {
                // Rebuilds boolean queries clause by clause, keeping each Occur, so required,
                // optional and excluded parts keep their meaning; the parsed query itself is not
                // modified.
                if (query is BooleanQuery)
                {
                    var bq = new BooleanQuery();
                    foreach (BooleanClause clause in query as BooleanQuery)
                    {
                        bq.Add(new BooleanClause(RewriteToPrefixed(clause.Query, rewriteMethod), clause.Occur));
                    }

                    return bq;
                }

                if (query is TermQuery)
                {
                    // Each exact term becomes a prefix on the same field and text, so "abc" also
                    // matches "abcd"; wildcard, phrase and other query types are returned
                    // unchanged.
                    var pq = new PrefixQuery((query as TermQuery).Term);
                    pq.MultiTermRewriteMethod = rewriteMethod;
                    return pq;
                }

                return query;
            }
        }

        public sealed class Tokenizer : CharTokenizer
        {
            public Tokenizer(TextReader reader)
                : base(LuceneVersion.LUCENE_48, reader)
            {
            }

            protected override bool IsTokenChar(int c)
            {
                // Lucene passes code points as int; the cast to char keeps only the low 16 bits
                // for characters outside the Basic Multilingual Plane.
                return Tokenizer.IsToken((char)c);
            }

            public static bool IsToken(char c)
            {
                // Whitespace and backslash end a token; every other character, punctuation
                // included, is part of one.
                return !char.IsWhiteSpace(c) && c != '\\';
            }
        }

        #endregion
    }
}
