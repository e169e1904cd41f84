/*
 * A serializable tag that stores a style's name, a read-only flag and a list of attribute objects
 * on a shape. Two tags are equal when the base tag is equal and the name and attributes match;
 * IsReadOnly is ignored. The nested ComparerNames compares tags by name only, ignoring case, and
 * LoadStyle uses it to merge a group's children's tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Serialization.Xml;
using MelmeTor.Patterns;

namespace CalvaTia.StylePainter.Models
{
    public class StylePainterTag : Tag, IEquatable<StylePainterTag>
    {
        public static readonly String TAG = "#stylePainter";
        /// <summary>
        /// A shared empty array, so a new tag's Attributes is empty rather than null.
        /// </summary>
        private static IAttribute[] emptyAttributes = new IAttribute[0];

        public StylePainterTag() : base(TAG)
        {
            this.Attributes = emptyAttributes;
        }

        public StylePainterTag(StylePainterTag other) : this()
        {
            IsReadOnly = other.IsReadOnly;
            Name = other.Name;
            // ToArray gives this tag its own array, but the attribute objects in it are still
            // shared with the other tag.
            Attributes = other.Attributes.ToArray();
        }

        public StylePainterTag(String name, params IAttribute[] attributes) : this()
        {
            Name = name;
            // The params array is stored as is, not copied.
            Attributes = attributes;
        }

        [SerializeAttribute]
        public bool IsReadOnly { get; set; }

        [SerializeAttribute]
        public String Name { get; set; }

        [SerializeElements]
        public Object[] Attributes { get; set; }

        public Boolean IsNameDefined
        {
            // LoadStyle uses this to skip child tags that have no name.
            get { return Name.IsNotNull(); }
        }

        public override bool Equals(object obj)
        {
            // Base equality is required as well as the typed comparison below.
            return base.Equals(obj) && Equals(obj as StylePainterTag);
        }

        public bool Equals(StylePainterTag other)
        {
            return other.IsNotNull() && Name.AreEqual(other.Name) && Attributes.AreEqual(other.Attributes);
        }

        public override int GetHashCode()
        {
            // The hash is built from the same parts that Equals compares, combined with XOR.
            return base.GetHashCode() ^ Name.SafeGetHashCode() ^ Attributes.SafeCollectionHashCode();
        }

        #region - compares -
        public class ComparerNames : Singleton<ComparerNames>, IEqualityComparer<StylePainterTag>
        {
            /// <summary>
            /// The new modifier hides the static object.Equals(object, object), so the call below
            /// goes to the string overload.
            /// </summary>
            public new Boolean Equals(StylePainterTag left, StylePainterTag right)
            {
                return Equals(left.Name, right.Name);
            }

            public Boolean Equals(StylePainterTag left, StyleTreeNode right)
            {
                return Equals(left.Name, right.Name);
            }

            public Boolean Equals(String left, String right)
            {
                return left.EqualsIgnoreCaseSafe(right);
            }

            public int GetHashCode(StylePainterTag tag)
            {
                // This matches the case-insensitive comparison in Equals. A null Name throws here,
                // so unnamed tags must be removed first, as LoadStyle does with IsNameDefined.
                return StringComparer.InvariantCultureIgnoreCase.GetHashCode(tag.Name);
            }
        }
        #endregion
    }
}
