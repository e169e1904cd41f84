namespace CalvaTia.Library.Index
{
    using System;
    using System.Linq;
    using Lucene.Net.Documents;
    using Document = Lucene.Net.Documents.Document;
    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using Base = MelmeTor.Model.Base;

    /// <summary>
    /// Determines if the Lucene Engine is in a View that the system can currently use.
    /// </summary>
    public class LuceneEngineHealthCheck : Base
    {
        /// <summary>
        /// Constant to use when we have no issues
        /// </summary>
        public static readonly Result HEALTHY = new Result(true, string.Empty);

        /// <summary>
        /// Initializes a new instance of the <see cref="LuceneEngineHealthCheck"/> class.
        /// </summary>
        /// <param name="container">The DI container.</param>
        /// <param name="luceneEngine">The lucene engine.</param>
        /// <param name="documentValidator">The document validator.</param>
        public LuceneEngineHealthCheck(Container container, Interfaces.ILuceneEngine luceneEngine, Func<Document, bool> documentValidator) : base(container)
        {
            this.LuceneEngine = luceneEngine;
            this.DocumentValidator = documentValidator;
        }

        /// <summary>
        /// Determines whether this instance is healthy.
        /// </summary>
        /// <returns>True if this instance is healthy otherwise returns a tuple with why the check failed.</returns>
        public virtual Result IsHealthy()
        {
            // The checks run in order and stop at the first failure, so the result gives only the
            // first reason; later, costlier checks are skipped when an earlier one fails.
            Result res = HEALTHY;
            if (res.IsHealthy)
            {
                res = this.IsHealthyInternal();
            }

            if (res.IsHealthy)
            {
                res = this.IsHealthyWriteable();
            }

            if (res.IsHealthy)
            {
                res = this.IsHealthyDocuments();
            }

            return res;
        }

        /// <summary>
        /// Determines whether this instance is internally consistent (from Lucene)
        /// </summary>
        /// <returns>True if this instance is healthy otherwise returns a tuple with why the check failed.</returns>
        public virtual Result IsHealthyInternal()
        {
            Result res = HEALTHY;
            var check = this.Container.Factory.Create<Lucene.Net.Index.CheckIndex>(this.LuceneEngine.Directory).DoCheckIndex();
            // Any of these flags counts as unhealthy; missing segments get their own message, and
            // every other case is reported as corruption.
            if (check.CantOpenSegments || check.MissingSegments || check.MissingSegmentVersion || check.NumBadSegments != 0)
            {
                if (check.MissingSegments)
                {
                    res = new Result(false, "Missing lucene segments");
                }
                else
                {
                    res = new Result(false, "Corrupt Lucene segments");
                }
            }

            return res;
        }

        /// <summary>
        /// Determines if the Lucene engine is writeable.
        /// </summary>
        /// <returns> True if this instance is healthy otherwise returns a tuple with why the check failed.</returns>
        public virtual Result IsHealthyWriteable()
        {
            Result res = HEALTHY;

            try
            {
                // Opening and at once disposing a writer tests whether the write lock can be
                // taken; any exception, whatever its cause, is reported as a locked writer.
                using (this.LuceneEngine.CreateWriter())
                {
                }
            }
            catch (Exception exc)
            {
                res = new Result(false, "Writer is locked.");
                exc.TraceToDebugLog();
            }

            return res;
        }

        /// <summary>
        /// Determines if the Lucene search index has valid documents in it.
        /// </summary>
        /// <returns>True if this instance is healthy otherwise returns a tuple with why the check failed.</returns>
        public virtual Result IsHealthyDocuments()
        {
            Result res = HEALTHY;
            // With no validator the documents always pass, so this check never fails.
            if (this.DocumentValidator.IsNotNull())
            {
                // All stops at the first invalid document; an empty index passes.
                if (!this.LuceneEngine.All().All(a => this.DocumentValidator(a)))
                {
                    res = new Result(false, "Old or corrupt Documents");
                }
            }

            return res;
        }

        /// <summary>
        /// Gets or sets the lucene engine.
        /// </summary>
        public Interfaces.ILuceneEngine LuceneEngine { get; set; }

        /// <summary>
        /// Gets or sets the document validator.
        /// </summary>
        public Func<Document, bool> DocumentValidator { get; set; }

        /// <summary>
        /// Typed tuple with bool, and string
        /// </summary>
        public class Result : Tuple<bool, string>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Result"/> class.
            /// </summary>
            /// <param name="isHealthy">If set to <c>true</c> [is healthy].</param>
            /// <param name="reason">The reason.</param>
            public Result(bool isHealthy, string reason) : base(isHealthy, reason)
            {
            }

            /// <summary>
            /// Gets a value indicating whether this instance is healthy.
            /// </summary>
            public bool IsHealthy
            {
                get { return Item1; }
            }

            /// <summary>
            /// Gets the reason.
            /// </summary>
            public string Reason
            {
                get { return Item2; }
            }
        }
    }
}
