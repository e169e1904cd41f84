using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Interfaces;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Common.Commands;
using Utils = MelmeTor.Utils;
using MelmeTor.Extensions;
using CalvaTia.Common;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// Represents an ordered view of a <see cref="LibraryDocument"/>. 
    /// This is similar to a Windows Explorer view of a specific folder in that
    /// you can order it based upon a specific metadata information (Date, Title, etc.) 
    /// as well as filtering it using a demographic (By SCORM, Name, vs. Date Listed).
    /// </summary>
    public class LibraryGrouping : LibraryNode
    {
        /// <summary>
        /// A back-door constructor for creating a testing
        /// library grouping.
        /// </summary>
        public LibraryGrouping()
            : base(null, null)
        {
        }

        /// <summary>
        /// Creates a new library grouping for the supplied document
        /// using the key, index and grouper to populate its children.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="libraryDocument"></param>
        /// <param name="key"></param>
        /// <param name="autoCollapse"></param>
        /// <param name="index"></param>
        /// <param name="grouper"></param>
        public LibraryGrouping(Container container, LibraryDocument libraryDocument, object key, bool autoCollapse, IIndex index, ILibraryGrouper grouper)
            : base(container, key.ToString())
        {
            LibraryDocument = libraryDocument;
            Key = key;
            AutoCollapse = autoCollapse;
            Index = index;
            Grouper = grouper;
            // The builder is created through the container's factory with the same container and
            // document, so the container must be set by the base constructor before this line
            // runs.
            LibraryResultsBuilder = Container.Factory
                                             .Create<LibraryResultsBuilder>(Container, LibraryDocument);
            // Subscribing here means every expand or collapse runs auto-collapse, lazy loading and
            // inline moves in that order.
            IsExpanded.PropertyChanged += OnIsExpandedPropertyChanged;
            // Children of a grouping are ordered by file, slide index and title through the shared
            // comparer.
            SortingComparer = LibraryItemComparer.Instance;
        }

        /// <summary>
        /// The document used to re-order and present
        /// the information using this grouping.
        /// </summary>
        private LibraryDocument _LibraryDocument;
        /// <summary>
        /// The document used to re-order and present
        /// the information using this grouping.
        /// </summary>
        public LibraryDocument LibraryDocument
        {
            get { return _LibraryDocument; }
            set { _LibraryDocument = value; }
        }
        /// <summary>
        /// The key used to divide/organizae the information
        /// within the document.  For example we may want to break
        /// the grouping by "Date" where this groupings key would be
        /// something like 2012/01/16.
        /// </summary>
        private object _Key;
        /// <summary>
        /// The key used to divide/organizae the information
        /// within the document.  For example we may want to break
        /// the grouping by "Date" where this groupings key would be
        /// something like 2012/01/16.
        /// </summary>
        public object Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        /// <summary>
        /// The auto collapse is true then when an additional grouping
        /// is expanded it will cause the current grouping to collapse
        /// </summary>
        private bool _AutoCollapse;
        /// <summary>
        /// The auto collapse is true then when an additional grouping
        /// is expanded it will cause the current grouping to collapse
        /// </summary>
        public bool AutoCollapse
        {
            get { return _AutoCollapse; }
            set { _AutoCollapse = value; }
        }
        /// <summary>
        /// The current library node is all about creating groupings
        /// from the index.  Therefore we need to access the index
        /// itself to build the collection.
        /// </summary>
        private IIndex _Index;
        /// <summary>
        /// The current library node is all about creating groupings
        /// from the index.  Therefore we need to access the index
        /// itself to build the collection.
        /// </summary>
        public IIndex Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        /// <summary>
        /// Defines what should be used to decide the filter
        /// to use when populating this pivot.
        /// </summary>
        private ILibraryGrouper _Grouper;
        /// <summary>
        /// Defines what should be used to decide the filter
        /// to use when populating this pivot.
        /// </summary>
        public ILibraryGrouper Grouper
        {
            get { return _Grouper; }
            set { _Grouper = value; }
        }
        /// <summary>
        /// The library results builder is a pivot that is used 
        /// to build the collection of library models to use.
        /// </summary>
        private LibraryResultsBuilder _LibraryResultsBuilder;
        /// <summary>
        /// The library results builder is a pivot that is used 
        /// to build the collection of library models to use.
        /// </summary>
        public LibraryResultsBuilder LibraryResultsBuilder
        {
            get { return _LibraryResultsBuilder; }
            set { _LibraryResultsBuilder = value; }
        }
        /// <summary>
        /// A model should be defined that can be used to show a preview of
        /// the information 
        /// </summary>
        public LibraryGroupingPreview Preview
        {
            get { return new LibraryGroupingPreview(this); }
        }

        /// <summary>
        /// Callback after the Is Expanded property changes value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnIsExpandedPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Exceptions are logged and swallowed because this runs inside a property change
            // notification, where throwing would break the view that flipped the flag.
            try
            {
                // Siblings are collapsed first so their inline items return to them before this
                // grouping moves its own items up.
                if (AutoCollapse && Parent.IsNotNull())
                {
                    UpdateAutoCollapseGroupings(this.Parent);
                }
                // Children are loaded only on the first expand; an empty result leaves the count
                // at zero, so the index is queried again on the next expand.
                if (IsExpanded.Value && Children.Count == 0)
                {
                    UpdateLoadChildren();
                }
                // A root grouping has no parent, so its items simply stay as its own children.
                if (Parent.IsNotNull())
                {
                    UpdateInlineChildren(Parent);
                }

            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
        /// <summary>
        /// Callback used to load children based upon our index
        /// and this grouping
        /// </summary>
        public virtual void UpdateLoadChildren()
        {
            // The testing constructor leaves the index null, so nothing is loaded in that case.
            if (Index.IsNotNull())
            {
                // An empty search string with the grouper's filter for this key returns every
                // entry that belongs to this grouping.
                AddNodeRange(LibraryResultsBuilder.ParseLibraryItems(Index.Find(string.Empty, Grouper.CreateFilter(this.Key))));
            }
        }
        /// <summary>
        /// Callback used to automatically collapse inline groupings
        /// </summary>
        /// <param name="parent"></param>
        public void UpdateAutoCollapseGroupings(TreeNode parent)
        {
            // Only an expanding grouping collapses its siblings; a collapse never cascades.
            if (IsExpanded.Value)
            {
                // The array is taken before the loop because collapsing a sibling raises its own
                // handler, which moves nodes in the parent's children.
                var list = parent.Children.OfType<LibraryGrouping>()
                                          .Except(this)
                                          .ToArray();
                foreach (var item in list)
                {
                    item.IsExpanded.Value = false;
                }
            }
        }
        /// <summary>
        /// Inlines children are children that are shown in place
        /// because they are in-between the current node and the next
        /// group node.
        /// </summary>
        /// <param name="parent"></param>
        public void UpdateInlineChildren(TreeNode parent)
        {
            // The position is read before any nodes move, so expanded items land directly after
            // this grouping.
            var index = parent.Children.IndexOf(this) + 1;
            if (IsExpanded.Value == false)
            {
                // On collapse the items that were shown inline after this node are moved back
                // under it.
                var lastItems = AncestorLibraryItems();
                parent.RemoveNodeRange(lastItems);
                AddNodeRange(lastItems);
            }
            else
            {
                // On expand the items move out of this node into the parent, just after it, so the
                // tree shows them in place; for example, a grouping at position 2 places three
                // items at positions 3 to 5.
                var newItems = ChildrenLibraryItems();
                RemoveNodeRange(newItems);
                parent.AddNodeRange(newItems, index);
            }
        }
        /// <summary>
        /// Gets the information about the library items
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LibraryNode> LibraryItems()
        {
            var libraryItems = Enumerable.Empty<LibraryNode>();
            // When expanded the items sit in the parent after this node, not in the children, so
            // they are read from there.
            if (IsExpanded.Value && Parent.IsNotNull())
            {
                libraryItems = AncestorLibraryItems();
            }
            else
            {
                // A collapsed grouping that was never expanded has no children yet, so they are
                // loaded here for previews.
                if (Children.None())
                {
                    UpdateLoadChildren();
                }
                libraryItems = ChildrenLibraryItems();
            }
            return libraryItems;
        }
        /// <summary>
        /// Ancestor library items are the library items directly following this node.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LibraryNode> AncestorLibraryItems()
        {
            // Items run from the node after this one up to the first node that is neither an item
            // nor an empty marker, such as the next grouping.
            return Parent.Children
                          .SkipWhile(item => !Utils.AreEqual(item, this))
                          .Skip(1)
                          .TakeWhile(item => item is LibraryItem || item is LibraryEmpty)
                          .OfType<LibraryNode>()
                          .ToArray();
        }
        /// <summary>
        /// Children library items are items that are children of this node.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LibraryNode> ChildrenLibraryItems()
        {
            return Children.Where(item => item is LibraryItem || item is LibraryEmpty)
                           .OfType<LibraryNode>()
                           .ToArray();
        }
    }
}
