/*
 * Orders tree nodes: libraries by their position in LibraryPaths.PATHS, directories before spzip
 * files, and nodes of the same type by Name. Any other pair counts as equal.
 */
using System;
using System.Collections.Generic;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Library.Models
{
    public class TreeSortingComparer:Singleton<TreeSortingComparer>,IComparer<TreeNode>
    {
        public int Compare(TreeNode x, TreeNode y)
        {
            if (x is TreeLibrary && y is TreeLibrary)
            {
                var paths = LibraryPaths.PATHS;
                // Array.IndexOf gives -1 for a name that is not listed, so such a library sorts
                // before all listed ones.
                var xRank = Array.IndexOf(paths, (x as TreeLibrary).LibraryPath.Name);
                var yRank = Array.IndexOf(paths, (y as TreeLibrary).LibraryPath.Name);
                return xRank.CompareTo(yRank);
            }
            if (x is TreeDirectory && y is TreeSpzip)
            {
                return -1;
            }
            else if (x is TreeSpzip && y is TreeDirectory)
            {
                return 1;
            }
            else if (x.GetType().Equals(y.GetType()))
            {
                return (x as TreeNodeBase).Name.CompareTo((y as TreeNodeBase).Name);
            }
            return 0;
        }
    }
}
