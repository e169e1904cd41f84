using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Index;
using MelmeTor.Model;
using MelmeTor.Patterns;
using Utils = MelmeTor.Utils;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// This class is used to compare any library grouping items.
    /// </summary>
    public class LibraryItemComparer
        : Singleton<LibraryItemComparer>, IComparer<TreeNode>, IComparer<LibraryItem>
    {
        /// <summary>
        /// Compares two <see cref="LibraryItem"/>s by the <see cref="IndexEntry.File"/>, 
        /// <see cref="IndexEntry.SlideIndex"/> and <see cref="IndexEntry.Title"/> of their first entries
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(TreeNode x, TreeNode y)
        {
            // A node that is not a library item becomes null here and so sorts after every library
            // item.
            return Compare(x as LibraryItem, y as LibraryItem);
        }
        /// <summary>
        /// Compares two <see cref="LibraryItem"/>s by the <see cref="IndexEntry.File"/>, 
        /// <see cref="IndexEntry.SlideIndex"/> and <see cref="IndexEntry.Title"/> of their first entries
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(LibraryItem x, LibraryItem y)
        {
            var value = 0;

            // Nulls sort last: two nulls are equal, a null x gives 1 and a null y gives -1.
            if (Utils.IsNull(x) || Utils.IsNull(y))
            {
                value = Utils.IsNull(x) ? Utils.IsNull(y) ? 0 : 1 : -1;
            }
            else
            {
                // Only the first entry of each item is compared, so every item is expected to have
                // at least one entry.
                value = x.Entries.First().File.CompareTo(y.Entries.First().File);

                // Slide index breaks ties within one file, and title breaks ties within one slide
                // index.
                if (value == 0)
                {
                    value = x.Entries.First().SlideIndex.CompareTo(y.Entries.First().SlideIndex);
                }

                if (value == 0)
                {
                    value = x.Entries.First().Title.CompareTo(y.Entries.First().Title);
                }
            }
            return value;
        }
    }
}
