using System;
using System.Collections.Generic;

namespace MelmeTor.Patterns.Enumeration
{
    /// <summary>
    /// Walks a tree given by a function from an item to its children.
    /// </summary>
    public static class TreeEnumeration
    {
        /// <summary>
        /// The root, then each child followed by its own descendants (depth first, in the
        /// children's order). Lazy: children are asked for only as the walk reaches them.
        /// </summary>
        public static IEnumerable<T> SelfAndDescendants<T>(this T root, Func<T, IEnumerable<T>> children)
        {
            var stack = new Stack<IEnumerator<T>>();
            yield return root;
            stack.Push(children(root).GetEnumerator());
            try
            {
                while (stack.Count > 0)
                {
                    var current = stack.Peek();
                    if (current.MoveNext())
                    {
                        yield return current.Current;
                        stack.Push(children(current.Current).GetEnumerator());
                    }
                    else
                    {
                        stack.Pop().Dispose();
                    }
                }
            }
            finally
            {
                while (stack.Count > 0) stack.Pop().Dispose();
            }
        }
    }
}
