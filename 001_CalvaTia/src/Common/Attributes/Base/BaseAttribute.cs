/*
 * Base for attributes that read and write one kind of value on targets of type T. The constructors
 * fill in defaults (name and description from the concrete type, equality comparers, grouping and
 * a string converter), and subclass constructors replace them. The untyped Has, Get, Set and
 * GetDefaults cast the target to T and forward to the typed overloads that subclasses implement.
 * Two attributes count as equal when their concrete types match.
 */
using System;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using System.Collections.Generic;
using CalvaTia.Common.Attributes.EqualityComparer;
using MelmeTor.Patterns;
using CalvaTia.Common.Attributes.Comparer;

namespace CalvaTia.Common.Attributes.Base
{
    public abstract class BaseAttribute<T> : TreeNode, IEquatable<BaseAttribute<T>>, IAttribute where T: class
    {
        #region constructor

        protected BaseAttribute(Container container):
            base(container)
        {
            // Name and description are looked up from the concrete subclass type; the fullest
            // constructor overwrites them afterwards.
            this.Name = Texts.NameFromType(this.GetType(), new object[0]);
            this.Description = Texts.DescriptionFromType(this.GetType(), new object[0]);
            this.TargetType = typeof(T);
            this.ValueEqualityComparerEquals = EqualityComparerEquals.Instance;
            this.ValueEqualityComparerEqualsConsistent = EqualityComparerEquals.Instance;
            this.ValueEqualityComparerNoVisualImpact = EqualityComparerEquals.Instance;
            this.ValueGrouping = new DefaultAttributeValueGrouping(this);
			this.ValueToVisualConverter = ConverterToString.Instance;
            // ValueEqualityComparerSimilar, ValueComparer, the calculator, the reformater, both
            // description converters and ValueSet stay null here unless a subclass sets them.
            this.AttributesThatMustBeSetBefore = Enumerable.Empty<Type>();
        }

        protected BaseAttribute(Container container, Type type, bool isReadOnly):
            this(container)
        {
            this.ValueType = type;
            this.IsReadOnly = isReadOnly;
        }

        protected BaseAttribute(Container container, LocalizedText name, LocalizedText description, Type type, bool isReadOnly):
            this(container, type, isReadOnly)
        {
            this.Name = name;
            this.Description = description;
        }

        #endregion

        #region attributes

        public Type TargetType { get; private set; }

        public Type ValueType { get; private set; }

        public LocalizedText Name { get; private set; }

        public LocalizedText Description { get; private set; }

        public bool IsReadOnly { get; private set; }

        #endregion

        #region methods

        public bool Has(object target)
        {
            // A target of another type becomes null through the as-cast, so the result is whatever
            // Has(T) gives for null; the default passes it to Utils.IsNotNull.
            return this.Has(target as T);
        }

        public object Get(object target)
        {
            // Unlike Has and Set, this uses a hard cast, so a target that is not a T throws
            // InvalidCastException.
            return this.Get((T)target);
        }

        public T1 Get<T1>(object target)
        {
            return (T1)this.Get(target);
        }

        public void Set(object target, object value)
        {
            // A target of the wrong type reaches Set(T) as null.
            this.Set(target as T, value);
        }
        
        public object[] GetDefaults(object target)
        {
            return this.GetDefaults((T)target);
        }

        public abstract object Get(T item);

        public virtual bool Has(T item)
        {
            return Utils.IsNotNull(item);
        }

        /// <summary>
        /// Attributes that do not override this cannot be written: any Set throws
        /// NotSupportedException.
        /// </summary>
        public virtual void Set(T item, object p)
        {
            throw new NotSupportedException();
        }

        public virtual object[] GetDefaults(T item)
        {
            throw new NotSupportedException();
        }

        #region Comparer

        public IEqualityComparer<object> ValueEqualityComparerEquals { get; set; }

        public IEqualityComparer<object> ValueEqualityComparerEqualsConsistent { get; set; }

        public IEqualityComparer<object> ValueEqualityComparerSimilar { get; set; }

        public IEqualityComparer<object> ValueEqualityComparerNoVisualImpact { get; set; }

        public IComparer<object> ValueComparer { get; protected set; }

        #endregion

        #region Calculation

        public ICalculator ValueCalculator { get; set; }

        public IValueReformater ValueReformater { get; set; }

        #endregion

        #region UI

        public IConverter ValueToVisualConverter { get; protected set; }

		public IConverter<TreeNode, LocalizedText> NodeDescriptionConverter { get; protected set; }

		public IConverter<TreeNode, LocalizedText> GroupDescriptionConverter { get; protected set; }

        public IAttributeValueGrouping ValueGrouping { get; protected set; }

        public IEnumerable<object> ValueSet { get; protected set; }

        #endregion

        #region Dependency

        public IEnumerable<Type> AttributesThatMustBeSetBefore { get; protected set; }

		#endregion

		#endregion

		#region inherited

		public override string ToString() 
		{
            // This returns the concrete type name, which is also the name AttributeFactory accepts
            // when it creates this attribute.
            return this.GetType().Name;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as BaseAttribute<T>);
        }

        /// <summary>
        /// Equality ignores all state and compares only runtime types, so List.IndexOf in
        /// AttributeSetSorter finds the first attribute of the same class.
        /// </summary>
        public bool Equals(BaseAttribute<T> other)
        {
            if ((object)other == null) {
                return false;
            }
            if (!this.GetType().Equals(other.GetType())) {
                return false;
            }

            return true;
        }

		#endregion
	}
}
