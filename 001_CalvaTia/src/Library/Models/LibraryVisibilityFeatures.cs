/*
 * Holds eight mutable on/off flags, one for each part of a library view that can be shown, and
 * compares instances by value. A new instance has every flag on except separators. Each property
 * reads and writes its own backing field directly. Equality and hashing both cover all eight
 * flags.
 */
using System;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Library.Models
{
    public class LibraryVisibilityFeatures : ModelBase, IEquatable<LibraryVisibilityFeatures>
    {


        #region Private members

        /// <summary>
        /// This is the only flag left at the bool default of false; the other seven start as true.
        /// </summary>
        private bool _separators;
        private bool _icon = true;
        private bool _searchBar = true;
        private bool _treeToggleButton = true;
        private bool _onlineSearch = true;
        private bool _filters = true;
        private bool _groupers = true;
        private bool _zoom = true;

        #endregion

        #region Constructors

        public LibraryVisibilityFeatures()
        {
        }

        #endregion

        #region Properties

        public bool IsShowingIcon
        {
            get => this._icon;
            set => this._icon = value;
        }

        public bool IsShowingSearchBar
        {
            get => this._searchBar;
            set => this._searchBar = value;
        }

        public bool IsShowingTreeToggleButton
        {
            get => this._treeToggleButton;
            set => this._treeToggleButton = value;
        }

        public bool IsShowingOnlineSearch
        {
            get => this._onlineSearch;
            set => this._onlineSearch = value;
        }

        public bool IsShowingFilters
        {
            get => this._filters;
            set => this._filters = value;
        }

        public bool IsShowingGroupers
        {
            get => this._groupers;
            set => this._groupers = value;
        }

        public bool IsShowingZoomer
        {
            get => this._zoom;
            set => this._zoom = value;
        }

        public bool IsShowingSeparators
        {
            get => this._separators;
            set => this._separators = value;
        }

        #endregion

        #region Equality members

        /// <summary>
        /// The as cast turns an object of any other type into null, which the typed overload then
        /// turns away through its Utils.IsNotNull check.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as LibraryVisibilityFeatures);

        /// <summary>
        /// Two instances are equal only when all eight flags match. The checks stop at the first
        /// flag that differs.
        /// </summary>
        public bool Equals(LibraryVisibilityFeatures other) => Utils.IsNotNull(other) &&
            Utils.AreEqual(this.IsShowingIcon, other.IsShowingIcon) &&
            Utils.AreEqual(this.IsShowingSearchBar, other.IsShowingSearchBar) &&
            Utils.AreEqual(this.IsShowingTreeToggleButton, other.IsShowingTreeToggleButton) &&
            Utils.AreEqual(this.IsShowingOnlineSearch, other.IsShowingOnlineSearch) &&
            Utils.AreEqual(this.IsShowingFilters, other.IsShowingFilters) &&
            Utils.AreEqual(this.IsShowingGroupers, other.IsShowingGroupers) &&
            Utils.AreEqual(this.IsShowingZoomer, other.IsShowingZoomer) &&
            Utils.AreEqual(this.IsShowingSeparators, other.IsShowingSeparators);

        /// <summary>
        /// A bool hashes to 1 when true and 0 when false, so XOR-ing the eight flags gives 1 when
        /// an odd number are on and 0 otherwise. The defaults, with seven flags on, hash to 1.
        /// </summary>
        public override int GetHashCode() => this.IsShowingIcon.GetHashCode() ^
            this.IsShowingSearchBar.GetHashCode() ^
            this.IsShowingTreeToggleButton.GetHashCode() ^
            this.IsShowingOnlineSearch.GetHashCode() ^
            this.IsShowingFilters.GetHashCode() ^
            this.IsShowingGroupers.GetHashCode() ^
            this.IsShowingZoomer.GetHashCode() ^
            this.IsShowingSeparators.GetHashCode();

        #endregion
    }
}
