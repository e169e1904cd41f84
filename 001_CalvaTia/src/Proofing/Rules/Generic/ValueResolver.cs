/*
 * Resolves an attribute value through a dotted path such as "1.0.X". The leading numbers pick
 * nested child shapes, step by step, starting from a target shape. The final part names an
 * attribute, which the AttributeFactory singleton creates. Setting Path parses the path once into
 * the indices and attribute fields. Every IAttribute member then forwards to that attribute, and
 * Has, Get and Set first walk the target down the indices. Equality and hashing depend on Path,
 * and equality also requires the same runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes;
using CalvaTia.Common.Commands;
using CalvaTia.Common.Interfaces;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules.Generic
{
    public class ValueResolver : TreeNode, IEquatable<ValueResolver>, IAttribute
    {
        /// <summary>
        /// These fields are filled from Path by Update. They stay null until Path is assigned, so
        /// an instance built with the path-less constructor has neither indices nor attribute.
        /// </summary>
        string path;
        int[] indices;
        IAttribute attribute;

        public ValueResolver(Container container) : base(container)
        {

        }

        public ValueResolver(Container container, string path) : base(container)
        {
            Path = path;
        }

        /// <summary>
        /// Does no checking of its own. The text goes straight to the Path setter, so a malformed
        /// path throws from here.
        /// </summary>
        public static ValueResolver Parse(Container container, string text)
        {
            return new ValueResolver(container, text);
        }

        public override string ToString()
        {
            return Path;
        }

        #region IAttribute

        /// <summary>
        /// Each IAttribute member below forwards to the attribute parsed from Path, so Path must be
        /// set before any of them is used.
        /// </summary>
        public MelmeTor.Application.Localization.LocalizedText Name
        {
            get
            {
                return Attribute().Name;
            }
        }

        public MelmeTor.Application.Localization.LocalizedText Description
        {
            get
            {
                return Attribute().Description;
            }
        }

        public Type TargetType
        {
            get
            {
                return Attribute().TargetType;
            }
        }

        public Type ValueType
        {
            get
            {
                return Attribute().ValueType;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return Attribute().IsReadOnly;
            }
        }

        /// <summary>
        /// Unlike Get and Set, this returns false without asking the attribute when the target is
        /// not an IShape or the path leads outside the shape tree.
        /// </summary>
        public bool Has(object target)
        {
            IShape shape = target as IShape;
            bool result = false;
            IShape resolved = Resolve(shape);
            if(resolved != null)
            {
                result = Attribute().Has(resolved);
            }
            return result;
        }

        public object Get(object target)
        {
            // If resolution fails, null is passed on to the attribute, so the attribute's handling
            // of null decides the outcome. Set below behaves the same way.
            return Attribute().Get(Resolve(target as IShape));
        }

        public void Set(object target, object p)
        {
            Attribute().Set(Resolve(target as IShape), p);
        }

        public object[] GetDefaults(object target)
        {
            // A path-based resolver offers no default values and always throws.
            throw new NotSupportedException();
        }

        public IEqualityComparer<object> ValueEqualityComparerEquals
        {
            get
            {
                return Attribute().ValueEqualityComparerEquals;
            }
        }

        public IEqualityComparer<object> ValueEqualityComparerEqualsConsistent
        {
            get
            {
                return Attribute().ValueEqualityComparerEqualsConsistent;
            }
        }

        public IEqualityComparer<object> ValueEqualityComparerSimilar
        {
            get
            {
                return Attribute().ValueEqualityComparerSimilar;
            }
        }

        public IEqualityComparer<object> ValueEqualityComparerNoVisualImpact
        {
            get
            {
                return Attribute().ValueEqualityComparerNoVisualImpact;
            }
        }

        public IComparer<object> ValueComparer
        {
            get
            {
                return Attribute().ValueComparer;
            }
        }

        public IConverter ValueToVisualConverter
        {
            get
            {
                return Attribute().ValueToVisualConverter;
            }
        }

        public IConverter<TreeNode, MelmeTor.Application.Localization.LocalizedText> GroupDescriptionConverter
        {
            get
            {
                return Attribute().GroupDescriptionConverter;
            }
        }

        public IConverter<TreeNode, MelmeTor.Application.Localization.LocalizedText> NodeDescriptionConverter
        {
            get
            {
                return Attribute().NodeDescriptionConverter;
            }
        }

        public IAttributeValueGrouping ValueGrouping
        {
            get
            {
                return Attribute().ValueGrouping;
            }
        }

        public IEnumerable<object> ValueSet
        {
            get
            {
                return Attribute().ValueSet;
            }
        }

        public ICalculator ValueCalculator
        {
            get
            {
                return Attribute().ValueCalculator;
            }
        }

        public IValueReformater ValueReformater
        {
            get
            {
                return Attribute().ValueReformater;
            }
        }

        public IEnumerable<Type> AttributesThatMustBeSetBefore
        {
            get
            {
                return Attribute().AttributesThatMustBeSetBefore;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Walks down one child level per index. For example, indices [1, 0] take the shape's child
        /// at position 1, then that child's child at position 0. An index outside 0 to Count() - 1
        /// makes the result null, and once it is null the remaining indices change nothing. With no
        /// indices, the input shape is returned unchanged.
        /// </summary>
        private IShape Resolve(IShape shape)
        {
            IShape result = shape;
            foreach (int index in Indices())
            {
                if (result != null)
                {
                    if(index.IsInRange(0, result.Shapes.Count() - 1))
                    {
                        result = result.Shapes.ElementAt(index);
                    }
                    else
                    {
                        result = null;
                    }
                }
            }
            return result;
        }

        #endregion

        #region Properties

        [SerializeAttribute]
        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
                // Reparsing on every assignment keeps indices and attribute in step with the path
                // text.
                Update();
            }
        }

        private void Update()
        {
            IEnumerable<string> parts = Path.SplitByPeriod();

            // Every part before the last goes through int.Parse, so a non-numeric step makes the
            // setter throw FormatException.
            Indices(parts.SkipLast().Select(i => int.Parse(i)).ToArray());

            // The last part is the attribute name handed to the factory, together with this node's
            // Container.
            string attribute = parts.Last();

            // When the last part equals this object's own type name, no attribute is created and
            // the previous one is kept, which is null on a new instance.
            if (!attribute.Equals(GetType().Name))
            {
                Attribute(Singleton<AttributeFactory>.Instance.Create(Container, attribute));
            }
        }

        private int[] Indices() { return indices; }

        private void Indices(int[] p) { indices = p; }

        private IAttribute Attribute() { return attribute; }

        private void Attribute(IAttribute p) { attribute = p; }

        #endregion

        #region IEquatable

        /// <summary>
        /// Hashing on path alone matches Equals, which compares Path, so equal resolvers give equal
        /// hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return path == null ? 0 : path.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ValueResolver);
        }

        public bool Equals(ValueResolver other)
        {
            // The cast to object keeps this null test a plain reference comparison.
            if ((object)other == null)
            {
                return false;
            }
            // Instances of different runtime types never compare equal, even when their paths
            // match.
            if (!GetType().Equals(other.GetType()))
            {
                return false;
            }

            return Path == other.Path;
        }

        #endregion
    }
}
