/*
 * Holds one entry of warning details: whether another entry comes before or after it, a localized
 * description, and an arbitrary value. Two entries are equal when all four match.
 */
using System;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Nodes {
    public class WarningDetailsItem : MelmeTor.Model.ModelBase, IEquatable<WarningDetailsItem> {
        private bool _hasPredecessor;
        private bool _hasSuccessor;
        private LocalizedText _description;
        private Object _value;

        /// <summary>
        /// Arguments are stored through the setters without checks, so a null description or value
        /// is accepted.
        /// </summary>
        public WarningDetailsItem( bool hasPredecessor, bool hasSuccessor, MelmeTor.Application.Localization.LocalizedText description, Object value ) {
            HasPredecessor = hasPredecessor;
            HasSuccessor = hasSuccessor;
            Description = description;
            Value = value;
        }

        #region Data Model

        public bool HasPredecessor {
            get { return _hasPredecessor; }
            set { _hasPredecessor = value; }
        }

        public bool HasSuccessor {
            get { return _hasSuccessor; }
            set { _hasSuccessor = value; }
        }

        public LocalizedText Description {
            get { return _description; }
            set { _description = value; }
        }

        public Object Value {
            get { return _value; }
            set { _value = value; }
        }

        #endregion

        #region IEquatable Instance Members

        public override Boolean Equals( Object other ) {
            // `as` turns any other type into null, so it fails the same null check as a null
            // argument.
            return Equals( other as WarningDetailsItem );
        }

        /// <summary>
        /// The `&amp;&amp;` chain stops at the first property that differs.
        /// </summary>
        public Boolean Equals( WarningDetailsItem other ) {
            return Utils.IsNotNull( other )
                && Utils.AreEqual( HasPredecessor, other.HasPredecessor )
                && Utils.AreEqual( HasSuccessor, other.HasSuccessor )
                && Utils.AreEqual( Description, other.Description )
                && Utils.AreEqual( Value, other.Value );
        }

        /// <summary>
        /// Uses the four properties Equals compares, so equal entries get equal hashes. Changing a
        /// property while the entry is in a hashed collection changes its hash.
        /// </summary>
        public override Int32 GetHashCode() {
            return HasPredecessor.GetHashCode() ^ HasSuccessor.GetHashCode() ^ Utils.SafeGetHashCode( Description ) ^ Utils.SafeGetHashCode( Value );
        }

        #endregion

        /// <summary>
        /// Shows only the value, not the description or flags.
        /// </summary>
        public override string ToString() {
            return Value.ToString();
        }
    }
}
