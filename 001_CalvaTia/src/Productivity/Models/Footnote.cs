using System;
using Microsoft.Office.Core;

namespace CalvaTia.Productivity.Models
{
    /// <summary>
    /// Class containing footnote data.
    /// </summary>
    public class Footnote : IComparable, IComparable<Footnote>
    {
        #region Private Fields

        private TextRange2 _label;
        private string _description;

        #endregion

        #region Public Properties

        /// <summary>
        /// PowerPoint text range for footnote.
        /// </summary>
        public TextRange2 Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary>
        /// Description placed at the bottom of trial document corresponding to the footnote reference.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        #endregion
        
        #region Constructors

        /// <summary>
        /// Both members stay null until set, and CompareTo needs Label set first.
        /// </summary>
        public Footnote() { }

        /// <summary> Constructor takes a PowerPoint text range for the footnote. </summary>
        public Footnote(TextRange2 label) : this(label, null) { }

        /// <summary>
        /// Constructor for footnote.
        /// </summary>
        /// <param name="label">PowerPoint text range for footnote.</param>
        /// <param name="description">Description placed at the bottom of trial document corresponding to the footnote reference.</param>
        public Footnote(TextRange2 label, string description)
        {
            Label = label;
            Description = description;
        }

        #endregion

        #region Equals and Hash Functions

        /// <summary> CompareTo uses the comparison based on TextRanges to allow sorting </summary>
        public int CompareTo(object obj)
        {
            return CompareTo(obj as Footnote);
        }
        public int CompareTo(Footnote other)
        {
            // Rows are ordered by top edge first, with left edge only breaking ties. For example,
            // tops 100 and 100 with lefts 50 and 20 put the second footnote first. Both footnotes
            // need a non-null Label, because the bounds are read from it.
            int rt = (Label.BoundTop.CompareTo(other.Label.BoundTop));
            if (rt != 0) { return rt; }
            else
            {
                rt = (Label.BoundLeft.CompareTo(other.Label.BoundLeft));
                // Equal top and left give 0 even when the descriptions differ, so a 0 here does
                // not mean Equals is true.
                return rt;
            }
        }

        /// <summary>
        /// Test for whether two footnotes are equal.
        /// </summary>
        /// <param name="other">Footnote being compared with this footnote.</param>
        /// <returns>True if the footnotes are the same.</returns>
        public override bool Equals(object other)
        {
            return Equals(other as Footnote);
        }

        /// <summary>
        /// Test for whether two footnotes are equal.
        /// </summary>
        /// <param name="other">Footnote being compared with this footnote.</param>
        /// <returns>True if the footnotes are the same.</returns>
        public bool Equals(Footnote other)
        {
            return other != null
                && this.Description == other.Description
                && object.Equals(this.Label, other.Label);
        }

        /// <summary>
        /// Computes the hash code of this footnote.
        /// </summary>
        /// <returns>Hash code for this footnote.</returns>
        public override int GetHashCode()
        {
            // Null members add 0, matching Equals, where two nulls count as equal. Don't reassign
            // Label or Description while the footnote is a hash key, because the hash would
            // change.
            return (this.Description == null ? 0 : this.Description.GetHashCode())
                ^ (this.Label == null ? 0 : this.Label.GetHashCode());
        }

        #endregion
    }
}
