/*
 * Orders library grouping subfolders first by a configured list of name prefixes, then by
 * Data.Value ascending; a pair where either object is not a subfolder compares as equal.
 */
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Extensions;


namespace CalvaTia.Builder.Models
{
    public class ComparerLibrarySubfolderOrder : IComparer<object>
    {
        private IEnumerable<string> order;

        public ComparerLibrarySubfolderOrder(IEnumerable<string> order)
        {
            Order = order;
        }

        public ComparerLibrarySubfolderOrder(params string[] order)
            : this((IEnumerable<string>)order)
        {
        }

        public int Compare(object x, object y)
        {
            int result = 0;
            var a = x as LibraryGroupingSubfolder;
            var b = y as LibraryGroupingSubfolder;
            if (a.IsNotNull() && b.IsNotNull())
            {
                result = CompareFolders(a.Data.Key, b.Data.Key);
                if (result == 0)
                {
                    result = a.Data.Value.CompareTo(b.Data.Value); //Sort Asc
                }
            }
            return result;
        }

        private int CompareFolders(string a, string b)
        {
            // Ranks each key by the position of the first Order prefix it starts with. With Order
            // ("A", "B"), keys "B1" and "A2" give 1 - 0 = 1, so "A2" sorts first.
            return Order.IndexOf(s => a.StartsWith(s)) -
                   Order.IndexOf(s => b.StartsWith(s));
        }

        public IEnumerable<string> Order
        {
            get { return order; }
            set { order = value; }
        }
    }
}
