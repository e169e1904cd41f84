using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor
{
    /// <summary>
    /// Enumerates items fetched page by page through NextPage(page, pageSize), page counting from
    /// 0, until a page comes back with fewer than |pageSize| items.
    /// </summary>
    public class PageIterator<T> : IEnumerable<T>
    {
        public PageIterator(int pageSize)
        {
            PageSize = System.Math.Abs(pageSize);
        }

        public int PageSize { get; private set; }

        public Func<int, int, IEnumerable<T>> NextPage { get; set; }

        public IEnumerator<T> GetEnumerator()
        {
            for (var page = 0; ; page++)
            {
                var items = NextPage(page, PageSize).ToArray();
                foreach (var item in items)
                    yield return item;
                if (items.Length < PageSize)
                    yield break;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
