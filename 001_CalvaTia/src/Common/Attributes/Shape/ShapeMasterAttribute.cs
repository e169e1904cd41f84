/*
 * ShapeMasterAttribute applies a wrapped attribute to the matching master shape of the enclosing
 * presentation instead of to the shape itself. Every descriptive and comparer member delegates to
 * Attribute. Has, Get and Set first resolve the master shape. When Text is empty, they take the
 * first master placeholder with the same name. Otherwise they take the first same-named master
 * shape whose ShapeValueContainer Position equals the shape's own. Text and Attribute are the
 * serialized state.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using MelmeTor;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Attributes.Shape
{
    // An attribute with the same name as search but other name position in master
    public class ShapeMasterAttribute : TreeNode, IAttribute
    {
        /// <summary>
        /// Without an explicit attribute, the wrapped attribute is ShapeName.
        /// </summary>
        public ShapeMasterAttribute(Container container) : this(container, new ShapeName(container))
        {
        }

        public ShapeMasterAttribute(Container container, IAttribute attribute) : base(container)
        {
            // An empty Text selects name-based master lookup.
            Text = string.Empty;
            Attribute = attribute;
        }

        public LocalizedText Name { get { return Attribute.Name; } }
        public LocalizedText Description { get { return Attribute.Description; } }
        public System.Type TargetType { get { return Attribute.TargetType; } }
        public System.Type ValueType { get { return Attribute.ValueType; } }
        public bool IsReadOnly { get { return Attribute.IsReadOnly; } }

        /// <summary>
        /// Non-shape targets become null through the as-cast before reaching the IShape overloads.
        /// </summary>
        public bool Has(object target)
        {
            return Has( target as IShape );
        }
        public object Get(object target)
        {
            return Get( target as IShape );
        }
        public void Set(object target, object p)
        {
            Set( target as IShape, p );
        }
        public object[] GetDefaults(object target)
        {
            return GetDefaults( target as IShape );
        }
        public IEnumerable<System.Type> AttributesThatMustBeSetBefore
        {
            get
            {
                return Attribute.AttributesThatMustBeSetBefore;
            }
        }

        public IEqualityComparer<object> ValueEqualityComparerEquals { get { return Attribute.ValueEqualityComparerEquals; } }
        public IEqualityComparer<object> ValueEqualityComparerEqualsConsistent { get { return Attribute.ValueEqualityComparerEqualsConsistent; } }
        public IEqualityComparer<object> ValueEqualityComparerSimilar { get { return Attribute.ValueEqualityComparerSimilar; } }
        public IEqualityComparer<object> ValueEqualityComparerNoVisualImpact { get { return Attribute.ValueEqualityComparerNoVisualImpact; } }
        public IComparer<object> ValueComparer { get { return Attribute.ValueComparer; } }
        public ICalculator ValueCalculator { get { return Attribute.ValueCalculator; } }
        public IValueReformater ValueReformater { get { return Attribute.ValueReformater; } }

        public IConverter ValueToVisualConverter { get { return Attribute.ValueToVisualConverter; } }
        public IConverter<TreeNode, LocalizedText> NodeDescriptionConverter { get { return Attribute.NodeDescriptionConverter; } }
        public IConverter<TreeNode, LocalizedText> GroupDescriptionConverter { get { return Attribute.GroupDescriptionConverter; } }
        public IAttributeValueGrouping ValueGrouping{ get { return Attribute.ValueGrouping; } }

        public IEnumerable<object> ValueSet { get { return Attribute.ValueSet; } }


        /// <summary>
        /// Existence is derived from Get, so a master shape whose wrapped value is null counts as
        /// absent.
        /// </summary>
        public bool Has(IShape item)
        {
            return Get(item).IsNotNull();
        }

        /// <summary>
        /// Returns null when no master shape matches or the wrapped attribute does not apply to it.
        /// </summary>
        public object Get(IShape shape)
        {
            IShape shapeSearch = GetShapeSearch(shape);
            if (shapeSearch.IsNotNull() && Attribute.Has(shapeSearch))
            {
                return Attribute.Get(shapeSearch);
            }
            return null;
        }

        /// <summary>
        /// Set does nothing when no master shape matches, so the caller gets no signal that the
        /// write was skipped.
        /// </summary>
        public void Set(IShape shape, object value)
        {
            IShape shapeSearch = GetShapeSearch(shape);
            if (shapeSearch.IsNotNull())
            {
                Attribute.Set(shapeSearch, value);
            }
        }

        /// <summary>
        /// Text only switches the lookup mode; its content is not otherwise read.
        /// </summary>
        IShape GetShapeSearch(IShape a)
        {
            if (string.IsNullOrEmpty(Text))
            {
                return NameShapeSearch(a);
            }
            return PositionShapeSearch(a);
        }

        IShape NameShapeSearch( IShape a )
        {
            // Only master shapes of placeholder type qualify, and the first name match wins.
            return (a as TreeNode).ParentOfType<IPresentation>().MasterShapes.FirstOrDefault(b => b.Name == a.Name && b.ShapeType == Microsoft.Office.Core.MsoShapeType.msoPlaceholder);
        }

        /// <summary>
        /// Unlike the name search, this accepts any master shape type. The wrapped attribute must
        /// return a ShapeValueContainer both for the shape and for each same-named master shape it
        /// checks, because Position is read without a null check.
        /// </summary>
        IShape PositionShapeSearch(IShape a)
        {
            // The position test reads the wrapped attribute directly on the same shape.
            return (a as TreeNode).ParentOfType<IPresentation>().MasterShapes.FirstOrDefault(b => b.Name == a.Name &&
                                        (Attribute.Get(a) as ShapeValueContainer).Position == (Attribute.Get(b) as ShapeValueContainer).Position);
        }

        /// <summary>
        /// Optional when serialized; any non-empty value selects the position-based lookup.
        /// </summary>
        [SerializeAttribute(IsMandatory = false)]
        public string Text { get; set; }
        /// <summary>
        /// Mandatory when serialized, since every member delegates to it.
        /// </summary>
        [SerializeElement(IsMandatory = true)]
        public IAttribute Attribute { get; set; }
    }
}
