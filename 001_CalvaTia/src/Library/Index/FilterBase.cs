/*
 * Abstract base for tree-node search filters; each subclass builds its own Lucene query, and two
 * filters count as equal by runtime type alone.
 */
using System;
using Lucene.Net.Search;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Library.Index
{
    public abstract class FilterBase : TreeNode, IEquatable<FilterBase>
    {
        public FilterBase(Container container)
            : base(container)
        {
        }

        public override bool Equals(object obj)
        {
            // A non-filter object becomes null through the cast, so it compares unequal.
            return this.Equals(obj as FilterBase);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool Equals(FilterBase other)
        {
            // No fields are compared, so any two instances of one subclass are equal.
            return Utils.IsNotNull(other) && this.GetType().Equals(other.GetType());
        }

        public abstract Query ToQuery(LuceneEngine engine);
    }


}
