using System;
using MelmeTor.Model;
using MelmeTor.Logging;
using System.Collections.Generic;
using System.Linq;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// This class is used to show a scaled down preview of
    /// LibraryGrouping
    /// </summary>
    public class LibraryGroupingPreview
        : ModelBase
    {
        /// <summary>
        /// The library grouping SHALL NOT be publically
        /// accessible because it is expected to be a child
        /// this prohibits audit-loop recursion.
        /// </summary>
        private LibraryGrouping _Grouping;
        /// <summary>
        /// The library grouping SHALL NOT be publically
        /// accessible because it is expected to be a child
        /// this prohibits audit-loop recursion.
        /// </summary>
        public LibraryGrouping Grouping { get { return _Grouping; } }


        /// <summary>
        /// A parking lot constructor for creating testing
        /// libraly groupings.
        /// </summary>
        public LibraryGroupingPreview()
            : base()
        {
        }

        /// <summary>
        /// Creates a new preview of the supplied LibraryGrouping
        /// </summary>
        /// <param name="grouping"></param>
        public LibraryGroupingPreview(LibraryGrouping grouping)
            : this()
        {
            _Grouping = grouping;
        }

        /// <summary>
        /// Gets the key used to group the data
        /// </summary>
        public Object Key { get { return Grouping.Key; } }

        /// <summary>
        /// Defines the items in the grouping to filter out.
        /// </summary>
        public IEnumerable<LibraryNode> Items
        {
            get
            {
                var results = Enumerable.Empty<LibraryNode>();
                try
                {
                    // At most nine items are shown, and the array fixes the set at the moment of
                    // reading.
                    results = Grouping.LibraryItems().Take(9).ToArray();
                }
                catch (Exception ex)
                {
                    // A failing load gives an empty preview rather than breaking the binding that
                    // reads this property.
                    Logger.LogException(ex);
                }
                return results;
            }
        }
    }
}
