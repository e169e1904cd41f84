/*
 * Value object for a footnote reference: an index string plus flags for whether it sits in a
 * footer and whether it is reliable. All three are set only through the constructors, and equality
 * and hashing both use all three, so instances can serve as dictionary keys or set members.
 */
using System;

namespace CalvaTia.Common.Models
{
    public class Footnote : IEquatable<Footnote>
    {
        private string index;
        private bool isFooter;
        private bool isReliable;

        /// <summary>
        /// The two-argument form marks the footnote as reliable by default.
        /// </summary>
        public Footnote(string index, bool isFooter)
        {
            this.Index = index;
            this.IsFooter = isFooter;
            this.IsReliable = true;
        }

        public Footnote(string index, bool isFooter, bool isReliable)
        {
            this.Index = index;
            this.IsFooter = isFooter;
            this.IsReliable = isReliable;
        }

        public override bool Equals(object obj)
        {
            return obj is Footnote && this.Equals((Footnote)obj);
        }

        /// <summary>
        /// Index is compared with string ==, which is ordinal and case-sensitive, so footnotes with
        /// the same index but different footer or reliability flags are unequal.
        /// </summary>
        public bool Equals(Footnote other)
        {
            if (this.Index == other.Index)
            {
                if (this.IsFooter.Equals(other.IsFooter))
                    return this.IsReliable.Equals(other.IsReliable);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return (this.Index == null ? 0 : this.Index.GetHashCode())
                ^ this.IsFooter.GetHashCode()
                ^ this.IsReliable.GetHashCode();
        }

        public override string ToString()
        {
            return "Footnote Index: " + this.Index;
        }

        public string Index
        {
            get { return this.index; }
            private set { this.index = value; }
        }

        public bool IsFooter
        {
            get { return this.isFooter; }
            private set { this.isFooter = value; }
        }

        public bool IsReliable
        {
            get { return this.isReliable; }
            private set { this.isReliable = value; }
        }
    }
}
