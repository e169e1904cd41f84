/*
 * Combines several child attributes into one attribute whose value is a dictionary that maps each
 * child to its value on a target. Reading asks every child that applies to the target. Writing
 * sends each dictionary entry back through its own child, in the order OrderForSet gives and
 * filtered by IsRelevantAttribute. The nested singletons supply the dictionary-aware comparison,
 * difference, text and reformatting helpers that the constructor assigns, and each one works key
 * by key through the matching child's own comparer, calculator or converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Math;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using MelmeTor.Model;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Attributes
{
    public class MultiAttribute : TreeNode, IAttribute
    {
        [SerializeAttribute]
        public LocalizedText Description { get; set; }

        [SerializeAttribute]
        public LocalizedText ShortName { get; set; }

        [SerializeElements]
        public IEnumerable<IAttribute> Attributes { get; set; }

        public LocalizedText Name
        {
            get
            {
                // Prefers the short name; otherwise it joins the children's names with the list
                // separator, and with no children set it falls back to empty text.
                if (!LocalizedText.IsNullOrEmpty(this.ShortName))
                {
                    return this.ShortName;
                }
                if (Utils.IsNotNull(this.Attributes))
                {
                    return new UnlocalizedText(this.Attributes.Select(a => a.Name).Join(Messages.ListEntrySeparator));
                }
                return LocalizedText.Empty;
            }
        }

        public Type TargetType { get; protected set; }

        public Type ValueType
        {
            get { return typeof(Dictionary<IAttribute, object>); }
        }
        public bool IsReadOnly
        {
            get
            {
                // With an empty child list All returns true, so a composite with no children
                // counts as read-only.
                return this.Attributes.All(a => a.IsReadOnly);
            }
        }

        public IEqualityComparer<object> ValueEqualityComparerEquals { get; protected set; }
        public IEqualityComparer<object> ValueEqualityComparerEqualsConsistent { get; protected set; }
        public IEqualityComparer<object> ValueEqualityComparerSimilar { get; protected set; }
        public IEqualityComparer<object> ValueEqualityComparerNoVisualImpact { get; protected set; }
        public IComparer<object> ValueComparer { get; protected set; }

        public ICalculator ValueCalculator { get; protected set; }
        public IValueReformater ValueReformater { get; set; }
        public IConverter ValueToVisualConverter { get; protected set; }
        public IConverter<TreeNode, LocalizedText> NodeDescriptionConverter { get; protected set; }
        public IConverter<TreeNode, LocalizedText> GroupDescriptionConverter { get; protected set; }
        public IAttributeValueGrouping ValueGrouping { get; protected set; }
        public IEnumerable<object> ValueSet { get; protected set; }
        public IEnumerable<Type> AttributesThatMustBeSetBefore { get; protected set; }

        /// <summary>
        /// Decides the order in which Set writes children; the base returns the keys unchanged, so
        /// writes follow the dictionary's enumeration order.
        /// </summary>
        public virtual IEnumerable<IAttribute> OrderForSet(IEnumerable<IAttribute> attrs)
        {
            return attrs;
        }

        public MultiAttribute(Container container)
            : base(container)
        {
            this.ValueToVisualConverter = Singleton<DictConverter>.Instance;
            // Every comparer slot gets the same DictComparer, so the equality, consistency,
            // similarity and no-visual-impact checks all reduce to per-child equality on shared
            // keys.
            this.ValueEqualityComparerEquals = Singleton<DictComparer>.Instance;
            this.ValueEqualityComparerEqualsConsistent = Singleton<DictComparer>.Instance;
            this.ValueEqualityComparerSimilar = Singleton<DictComparer>.Instance;
            this.ValueEqualityComparerNoVisualImpact = Singleton<DictComparer>.Instance;
            this.ValueCalculator = Singleton<DictDifferenceCalculator>.Instance;
            this.NodeDescriptionConverter = Singleton<ConverterShapeNode>.Instance;
            this.GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
            this.ValueGrouping = new DefaultAttributeValueGrouping(this);
            this.ValueReformater = Singleton<DictValueReformater>.Instance;
            this.TargetType = typeof(IShape);
            this.AttributesThatMustBeSetBefore = Enumerable.Empty<Type>();
        }

        public virtual bool Has(object target)
        {
            // The composite applies when at least one child applies, so its value may cover only
            // some of its children.
            return this.Attributes.Any(a => a.Has(target));
        }

        public virtual object Get(object target)
        {
            // Only children that apply to the target get an entry, so the key set varies by
            // target; each child is both the key and the source of its value.
            return this.Attributes.Where(a => a.Has(target)).ToDictionary(a => a, a => a.Get(target));
        }

        public virtual void Set(object target, object p)
        {
            var attrVal = p as Dictionary<IAttribute, object>;

            // An entry is skipped when its child is read-only, does not apply to this target or is
            // judged not relevant, so a dictionary read from one shape can be written to a shape
            // that lacks some of those children.
            foreach (IAttribute a in this.OrderForSet(attrVal.Keys))
            {
                if (!a.IsReadOnly && a.Has(target))
                {
                    if (IsRelevantAttribute(a, target))
                        a.Set(target, attrVal[a]);
                }
            }
        }

        public virtual object[] GetDefaults(object item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Per-entry filter that Set consults after the read-only and Has checks; the base accepts
        /// every entry.
        /// </summary>
        public virtual bool IsRelevantAttribute(IAttribute attribute, object target)
        {
            return true;
        }

        public class DictComparer : Singleton<DictComparer>, IEqualityComparer<object>
        {
            public bool Equals(object x, object y)
            {
                var dictX = x as Dictionary<IAttribute, object>;
                var dictY = y as Dictionary<IAttribute, object>;

                // Each shared key is compared with its child's own equality comparer; for example
                // {A:1,B:2} and {A:1,C:5} are equal because only A is shared and its values match.
                foreach (var a in dictX.Keys.Intersect(dictY.Keys).ToArray())
                {
                    if (!a.ValueEqualityComparerEquals.Equals(dictX[a], dictY[a]))
                    {
                        return false;
                    }
                }
                return true;
            }


            /// <summary>
            /// Equals compares only shared keys, so dictionaries with different key sets can be
            /// equal; the returned hash is therefore the same for every dictionary.
            /// </summary>
            public int GetHashCode(object obj)
            {
                return 0;
            }
        }

        public class DictConverter : Singleton<DictConverter>, IConverter<object, object>
        {
            public object Convert(object target)
            {
                // Each entry becomes the child's name, a colon and the value passed through that
                // child's visual converter, and the entries are joined with the list separator.
                return (target as Dictionary<IAttribute, object>).Select(a => a.Key.Name + Messages.Colon + ((IConverter<object, object>)a.Key.ValueToVisualConverter).Convert(a.Value).ToString()).Join(Messages.ListEntrySeparator);
            }

            public Type SupportedType()
            {
                return typeof(Dictionary<IAttribute, object>);
            }
        }

        public class DictDifferenceCalculator : Singleton<DictDifferenceCalculator>, ICalculator
        {
            public object Scale(object value, float scale)
            {
                throw new NotSupportedException();
            }
            public object Subtract(object value0, object value1)
            {
                var ret = new Dictionary<IAttribute, object>();

                var entriesA = (value0 as Dictionary<IAttribute, object>);
                var entriesB = (value1 as Dictionary<IAttribute, object>);

                // Only keys present in both values whose child has a calculator get a difference;
                // other keys are left out of the result rather than stored as null.
                foreach (var a in entriesA.Keys.Intersect(entriesB.Keys).Distinct().Where(a => Utils.IsNotNull(a.ValueCalculator)))
                {
                    ret[a] = a.ValueCalculator.Subtract(entriesA[a], entriesB[a]);
                }
                return ret;
            }

            public IConverter ValueToVisualConverter { get; private set; }

            void SetValueToVisualConverter(IConverter a)
            {
                this.ValueToVisualConverter = a;
            }
            public IConverter ValueToFloatConverter { get; private set; }
            void SetValueToFloatConverter(IConverter a)
            {
                this.ValueToFloatConverter = a;
            }
            public DictDifferenceCalculator()
            {
                // Gives a difference dictionary a single float measure through DictMaxConverter.
                this.SetValueToFloatConverter(Singleton<DictMaxConverter>.Instance);
            }

            internal sealed class DictMaxConverter : Singleton<DictMaxConverter>, IConverter<object, object>
            {
                public object Convert(object a)
                {

                    // Starting from zero makes an empty dictionary yield 0 and keeps negative
                    // per-child values from lowering the result; for example, children converting
                    // to 0.5 and 2 give 2.
                    float dMax = 0.0f;

                    var dictEntries = (a as Dictionary<IAttribute, object>);

                    foreach (var key in dictEntries.Keys)
                    {
                        dMax = Math.Max(dMax, (float)((IConverter<object, object>)key.ValueCalculator.ValueToFloatConverter).Convert(dictEntries[key])
);
                    }
                    return dMax;
                }

                public Type SupportedType()
                {
                    return typeof(Dictionary<IAttribute, object>);
                }
            }
        }

        public class DictValueReformater : Singleton<DictValueReformater>, IValueReformater
        {
            public IEnumerable<object> Reformat(IEnumerable<object> values)
            {
                var ret = new List<object>();

                // For each value, keeps only the entries that differ from at least one other value
                // holding that child, so settings shared by all values are hidden; for example
                // {X:1,Y:2} and {X:1,Y:3} render as just their Y entries.
                foreach (var dict in values.Cast<Dictionary<IAttribute, object>>())
                {
                    var mainDict = dict;
                    var ret0 = new Dictionary<IAttribute, object>();
                    // Other values are excluded by reference, so the same dictionary object listed
                    // twice is not compared with itself.
                    var others = values.Cast<Dictionary<IAttribute, object>>().Where(d => d != mainDict);

                    foreach (var other in others)
                    {
                        foreach (var attr in mainDict.Keys)
                        {
                            var val0 = mainDict[attr];
                            var val1 = other.ContainsKey(attr) ? other[attr] : null;

                            // A child missing from the other value, or null there, does not count
                            // as a difference.
                            if (Utils.IsNotNull(val1) && !attr.ValueEqualityComparerEquals.Equals(val0, val1))
                            {
                                ret0[attr] = val0;
                            }
                        }
                    }
                    ret.Add(Singleton<DictConverter>.Instance.Convert(ret0));
                }
                return ret;
            }
        }

        public class DictValueReformaterVariant : Singleton<DictValueReformaterVariant>, IValueReformater
        {
            public IEnumerable<object> Reformat(IEnumerable<object> values)
            {
                // DictComparer's constant hash makes every lookup fall back to its Equals, so
                // values it treats as equal share one label.
                var dictValueToLabel = new Dictionary<object, AnnotatedValue>(Singleton<DictComparer>.Instance);
                var i = 0;
                // Distinct keeps the first of each equal group, and labels are numbered in that
                // order starting from index 0.
                foreach (var v in values.Distinct(Singleton<DictComparer>.Instance))
                {
                    dictValueToLabel[v] = new AnnotatedValue { Value = Messages.Variant + i.ToAZ(), Annotation = Singleton<DictConverter>.Instance.Convert(v).ToString() };
                    ++i;
                }
                // Returns one annotated label per input in input order, repeating the label for
                // equal values.
                return values.Select(v => dictValueToLabel[v]).ToArray();
            }
        }
    }
}
