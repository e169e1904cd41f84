/*
 * Describes the schema of a Lucene index as a set of columns, each of which turns a raw object
 * value into a Lucene field with its own name, boost and storage settings. The layout keeps the
 * columns twice: as the array passed in, used by the integer indexer and by equality and hashing,
 * and as a name-keyed dictionary built once in the constructor, used by CreateField, the string
 * indexer and the ID and SearchFields queries. Callers hand a field name and value to CreateField,
 * which dispatches to the matching column. Columns and layouts compare by value rather than by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lucene.Net.Documents;
using AbstractField = Lucene.Net.Documents.Field;
using MelmeTor.Extensions;
using MelmeTor;

namespace CalvaTia.Library.Index
{
    public class IndexLayout : IEquatable<IndexLayout>
    {
        /// <summary>
        /// Contract for every column: a name that serves as the dictionary key in the layout, a
        /// score boost copied onto each created field, and a factory that casts the untyped value
        /// to the column's own type.
        /// </summary>
        public interface IIndexColumn
        {
            string Name { get; }
            float Boost { get; }
            AbstractField CreateField(object value);
        }

        /// <summary>
        /// Holds the name and boost shared by all column kinds; subclasses supply CreateField and
        /// add their own settings to equality.
        /// </summary>
        public abstract class IndexColumnBase : IEquatable<IndexColumnBase>, IIndexColumn
        {
            public string Name { get; private set; }

            public float Boost { get; set; }

            /// <summary>
            /// Defaults the boost to 1.0, the neutral multiplier, so the column does not change
            /// relevance scores.
            /// </summary>
            public IndexColumnBase(string name) : this(name, 1.0f)
            {
            }

            public IndexColumnBase(string name, float boost)
            {
                this.Name = name;
                this.Boost = boost;
            }

            public abstract AbstractField CreateField(object value);

            #region Equatable Overrides

            public override bool Equals(object obj)
            {
                return this.Equals(obj as IndexColumnBase);
            }

            public override int GetHashCode()
            {
                // Hashes the same two values that Equals compares, so equal columns produce equal
                // hash codes.
                return this.Name.SafeGetHashCode() ^ this.Boost.GetHashCode();
            }

            #endregion //  Equatable Overrides

            #region Equatable Methods

            public bool Equals(IndexColumnBase other)
            {
                // A null argument is never equal, and the GetType check keeps a subclass instance
                // from equalling a different column type that shares name and boost.
                return 
                    other.IsNotNull() && 
                    this.GetType() == other.GetType() && 
                    this.Name.AreEqual(other.Name) && 
                    this.Boost.AreEqual(other.Boost);

            }

            #endregion //  Equatable Methods
        }

        /// <summary>
        /// Text column; IsAnalyzed decides whether values are split into tokens when indexed, and
        /// whether the layout lists the column among SearchFields.
        /// </summary>
        public class IndexColumnString : IndexColumnBase, IEquatable<IndexColumnString>
        { 
            /// <summary>
            /// Set to true by IndexColumnID; the layout's ID property finds the identifier column
            /// by its type, not by this flag.
            /// </summary>
            public bool IsID { get; set; }
            public bool IsAnalyzed { get; private set; }

            public IndexColumnString(string name, bool isAnalyzed) : this(name, isAnalyzed, 1.0f)
            {
            }

            public IndexColumnString(string name, bool isAnalyzed, float boost) : base(name, boost)
            {
                this.IsAnalyzed = isAnalyzed;
            }

            public override AbstractField CreateField(object value)
            {
                // The value must be a string or the cast throws, and it passes through Pad before
                // storage. Every string field is stored, indexed and keeps term vectors; only
                // analyzed columns are tokenized, so an unanalyzed column is indexed as a single
                // term.
                return new Field(this.Name, ((string)value).Pad(),
                  new FieldType { IsStored = true, IsIndexed = true,
                  IsTokenized = this.IsAnalyzed,
                  StoreTermVectors = true })
                  {
                      Boost = this.Boost
                  };
            }

            #region Equatable Overrides

            public override bool Equals(object obj)
            {
                return this.Equals(obj as IndexColumnString);
            }

            public override int GetHashCode()
            {
                // Adds both flags to the base hash, in step with the extra checks in
                // Equals(IndexColumnString).
                return base.GetHashCode() ^ this.IsID.GetHashCode() ^ this.IsAnalyzed.GetHashCode();
            }

            #endregion //  Equatable Overrides

            #region Equatable Methods

            public bool Equals(IndexColumnString other)
            {
                // base.Equals rejects null and mismatched types first, so other is only
                // dereferenced for the flags once it is known to be non-null.
                return
                    base.Equals(other) &&
                    this.IsID.AreEqual(other.IsID) &&
                    this.IsAnalyzed.AreEqual(other.IsAnalyzed);
            }

            #endregion //  Equatable Methods
        }

        /// <summary>
        /// Identifier column: never analyzed and flagged as ID, so each value is one term; the
        /// engine deletes documents by matching this column's name.
        /// </summary>
        public class IndexColumnID : IndexColumnString
        {
            public IndexColumnID(string name) : base(name, false)
            {
                this.IsID = true;
            }
        }

        public class IndexColumnFloat : IndexColumnBase, IEquatable<IndexColumnFloat>
        {
            public IndexColumnFloat(string name) : base(name)
            {
                this.Boost = 1.0f;
            }

            public override AbstractField CreateField(object value)
            {
                // The field is created with 0 and then set to the real value, which must be a
                // boxed float; a boxed double or int fails the unboxing cast.
                Field field = new SingleField(this.Name, 0f, Field.Store.YES);
                field.Boost = this.Boost;
                field.SetSingleValue((float)value);

                return field;
            }

            #region Equatable Overrides

            public override bool Equals(object obj)
            {
                return this.Equals(obj as IndexColumnFloat);
            }

            public override int GetHashCode()
            {
                return this.Name.SafeGetHashCode() ^ this.Boost.GetHashCode();
            }

            #endregion //  Equatable Overrides

            #region Equatable Methods

            /// <summary>
            /// Compares name and boost only; unlike the base Equals there is no runtime-type check.
            /// </summary>
            public bool Equals(IndexColumnFloat other)
            {
                return
                    other.IsNotNull() &&
                    this.Name.AreEqual(other.Name) &&
                    this.Boost.AreEqual(other.Boost);
            }

            #endregion //  Equatable Methods
        }

        public class IndexColumnInt : IndexColumnBase, IEquatable<IndexColumnInt>
        {
            public IndexColumnInt(string name) : base(name)
            {
                this.Boost = 1.0f;
            }

            public override AbstractField CreateField(object value)
            {
                // The value must be a boxed int; a boxed long or short fails the unboxing cast.
                Field field = new Int32Field(this.Name, 0, Field.Store.YES);
                field.Boost = this.Boost;
                field.SetInt32Value((int)value);

                return field;
            }

            #region Equatable Overrides

            public override bool Equals(object obj)
            {
                return this.Equals(obj as IndexColumnInt);
            }

            public override int GetHashCode()
            {
                return this.Name.SafeGetHashCode() ^ this.Boost.GetHashCode();
            }

            #endregion //  Equatable Overrides

            #region Equatable Methods

            public bool Equals(IndexColumnInt other)
            {
                return
                    other.IsNotNull() &&
                    this.Name.AreEqual(other.Name) &&
                    this.Boost.AreEqual(other.Boost);
            }

            #endregion //  Equatable Methods
        }
        
        /// <summary>
        /// Fields
        /// </summary>
        private IIndexColumn[] columns;
        /// <summary>
        /// Name-keyed view of the same columns, built in the constructor; assigning Columns or
        /// Lookup later through the setters does not rebuild the other.
        /// </summary>
        private Dictionary<string, IIndexColumn> lookup;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="columns">columns</param>
        public IndexLayout(params IIndexColumn[] columns)
        {
            this.Columns = columns;
            // ToDictionary throws on a duplicate or null column name, so every column name in a
            // constructed layout is unique.
            this.Lookup = columns.ToDictionary(a => a.Name, a => a);
        }

        /// <summary>
        /// Create Field
        /// </summary>
        /// <param name="field">name</param>
        /// <param name="value">value</param>
        /// <returns>lucene field</returns>
        public AbstractField CreateField(string field, object value)
        {
            // An unknown field name throws KeyNotFoundException from the dictionary indexer.
            return this.Lookup[field].CreateField(value);
        }

        /// <summary>
        /// ID
        /// </summary>
        public IIndexColumn ID
        {
            get
            {
                // First throws if the layout has no IndexColumnID; if it has several, which one is
                // returned is not fixed by this code.
                return this.Lookup.Values.OfType<IndexColumnID>().First();
            }
        }

        /// <summary>
        /// SearchFields
        /// </summary>
        public IEnumerable<IIndexColumn> SearchFields
        {
            get
            {
                // Only analyzed string columns; the engine uses these names as the default fields
                // of its multi-field query parser. The query is evaluated anew on each
                // enumeration.
                return this.Lookup.Values.OfType<IndexColumnString>().Where(a => a.IsAnalyzed);
            }
        }

        #region Properties

        /// <summary>
        /// Gets/sets the columns
        /// </summary>
        public IIndexColumn[] Columns
        {
            get { return this.columns; }
            set { this.columns = value; }
        }

        /// <summary>
        /// Gets/sets the hashmap
        /// </summary>
        public Dictionary<string, IIndexColumn> Lookup
        {
            get { return this.lookup; }
            set { this.lookup = value; }
        }

        /// <summary>
        /// Gets the column at specified index
        /// </summary>
        /// <param name="index">0 based index</param>
        /// <returns>IndexColumn</returns>
        public IIndexColumn this[int index]
        {
            // Indexes the array in constructor order; an out-of-range index throws.
            get { return this.Columns[index]; }
        }

        /// <summary>
        /// Gets the column at specified index
        /// </summary>
        /// <param name="fieldname">fieldname</param>
        /// <returns>IndexColumn</returns>
        public IIndexColumn this[string fieldname]
        {
            get { return this.Lookup[fieldname]; }
        }

        #endregion

        #region GeneratedConstructorOverrides

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IndexLayout);
        }

		public override int GetHashCode()
        {
            // Hashes the column array, matching Equals, which also compares Columns rather than
            // Lookup.
            return Utils.SafeCollectionHashCode(this.Columns);
        }

        #endregion

        #region Equatable Methods

        public bool Equals(IndexLayout other)
        {
            return
                other.IsNotNull() &&
                Utils.AreEqual(this.Columns, other.Columns);
        }

        #endregion
    }
}
