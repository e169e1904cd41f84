/*
 * ShapeLayout bundles seven shape sub-attributes into one multi-attribute: pin position, width,
 * height, auto size, word wrap, and horizontal and vertical anchor. Its value is a dictionary from
 * each sub-attribute to its value. Has rejects media and pictures. IsRelevantAttribute uses a
 * static per-shape-type table to skip sub-attributes that do not apply to charts, SmartArt or
 * tables. Set first fills every missing sub-attribute with a placeholder, and OrderForSet sorts
 * sub-attributes by descending Order. The no-visual-impact comparer drops word wrap or auto size
 * from the compared dictionaries when the other setting makes it irrelevant.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Attributes.EqualityComparer;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using System;

namespace CalvaTia.Common.Attributes.Shape
{
    public partial class ShapeLayout : MultiAttribute
    {
        public ShapeLayout(Container container) : base(container)
        {
            // Every type in this array must also appear in the type list of ApplicableTable,
            // because IsRelevantAttribute indexes that table by attribute type and would throw for
            // an unknown key on a listed shape type.
            Attributes = new IAttribute[]
            {
                new ShapePinPosition(Container),
                new ShapeWidth(Container){ValueEqualityComparerEquals = new EqualityComparerFloatFraction(4)},
                new ShapeHeight(Container){ValueEqualityComparerEquals = new EqualityComparerFloatFraction(4)},
                new ShapeAutoSize(Container),
                new ShapeWordWrap(Container),
                new ShapeHorizontalAnchor(Container),
                new ShapeVerticalAnchor(Container)
            };

            ShortName = Texts.Name<ShapeLayout>();
            Description = Texts.Name<ShapeLayout>();

            // Equality "without visual impact" is judged on the whole layout dictionary, so it is
            // set here on the group rather than on the sub-attributes.
            ValueEqualityComparerNoVisualImpact = Singleton<ShapeEqualityComparerNoVisualImpact>.Instance;
            ValueReformater = Singleton<DictValueReformaterVariant>.Instance;
        }

        public class ShapeEqualityComparerNoVisualImpact: Singleton<ShapeEqualityComparerNoVisualImpact>, IEqualityComparer<object>
        {
            /// <summary>
            /// A single static ShapeLayout with no container is used only to read layout
            /// dictionaries from the shapes being compared.
            /// </summary>
            static private readonly ShapeLayout attributeHelp = new ShapeLayout(null);

            public bool Equals(object x, object y)
            {
                // Both arguments are cast to IShape, read into layout dictionaries with some
                // entries pruned, and compared with DictComparer.
                return Singleton<DictComparer>.Instance.Equals(GetDictionaryForComparing(x as IShape), GetDictionaryForComparing(y as IShape));
            }
            static private Dictionary<IAttribute,object> GetDictionaryForComparing( IShape a )
            {
                Dictionary<IAttribute,object> dict = attributeHelp.Get(a) as Dictionary<IAttribute,object>;
                
                if (a.HasTextFrame)
                {
                    // A missing word wrap entry counts as true and a missing auto size entry
                    // counts as mixed, so neither pruning branch removes a key that was never
                    // read.
                    IAttribute attWordWrap = dict.Keys.FirstOrDefault( aaa => aaa is ShapeWordWrap );
                    bool wordWrap = attWordWrap.IsNotNull() ? (bool) dict[attWordWrap] : true;

                    IAttribute attAutoSize = dict.Keys.FirstOrDefault( aaa => aaa is ShapeAutoSize );
                    MsoAutoSize autoSize = attAutoSize.IsNotNull() ? (MsoAutoSize) dict[attAutoSize] : MsoAutoSize.msoAutoSizeMixed;

                    // auto size without word wrap: the word wrap setting is not compared
                    if(!wordWrap && autoSize != MsoAutoSize.msoAutoSizeNone)
                    {
                        // This branch needs word wrap to be false, which only happens when the
                        // entry exists, so attWordWrap is non-null here.
                        dict.Remove(attWordWrap);
                    }
                    // word wrap without auto size: the auto size setting is not compared
                    else if(wordWrap && autoSize == MsoAutoSize.msoAutoSizeNone)
                    {
                        // Auto size can only be none when its entry exists, so attAutoSize is
                        // non-null here.
                        dict.Remove(attAutoSize);
                    }
                }
                return dict;
            }

            public int GetHashCode(object obj)
            {
                // Hashing is not supported, so this comparer works only through direct Equals
                // calls and not in hash-based collections.
                throw new NotSupportedException();
            }
         }

        /// <summary>
        /// The table maps a shape type to a map from sub-attribute type to applicability; shape
        /// types that are not listed count as fully applicable.
        /// </summary>
        static private readonly Dictionary<MsoShapeType,Dictionary<Type,bool>> applicableTable = ApplicableTable();
        static Dictionary<MsoShapeType,Dictionary<Type,bool>> ApplicableTable()
        {
            Type[] attributes = new []{
                typeof(ShapePinPosition),
                typeof(ShapeWidth),
                typeof(ShapeHeight),
                typeof(ShapeAutoSize),
                typeof(ShapeWordWrap),
                typeof(ShapeHorizontalAnchor),
                typeof(ShapeVerticalAnchor),
            };
            Dictionary<MsoShapeType,bool[]> matrix = new Dictionary<MsoShapeType,bool[]>();
            // AutoShapes
            matrix.Add(MsoShapeType.msoAutoShape,           new[] {true,  true,  true,  true,  true,  true,  true });
            // Charts and SmartArt
            matrix.Add(MsoShapeType.msoChart,               new[] {true,  true,  true,  false, false, false, false});
            matrix.Add(MsoShapeType.msoSmartArt,            new[] {true,  true,  true,  false, false, false, false});
            // Tables
            matrix.Add(MsoShapeType.msoTable,               new[] {true,  true,  false, false, false, false, false});

            // Zip pairs row position i with attributes[i], so each row must list seven flags in
            // the order of the type array; for example, a table row gives pin position and width
            // true and the rest false.
            return matrix.ToDictionary( a => a.Key, 
                                        a => attributes.Zip( a.Value, (b,c) => new {
                                            Attribute = b,
                                            Applicable = c
                                        }).ToDictionary( b => b.Attribute, b => b.Applicable ) );
        }

        /// <summary>
        /// Shape types whose own or contained type appears here never have this layout attribute.
        /// </summary>
        static private readonly MsoShapeType[] tableGroupTextBox = new []
        {
            MsoShapeType.msoMedia,
            MsoShapeType.msoPicture,
        };

        public override bool Has(object target)
        {
            return base.Has(target) && 
                    !tableGroupTextBox.Contains(( target as IShape).ShapeOrContainedType());
        }

        public override void Set(object target, object p)
        {
            // Set always passes a complete dictionary, with absent sub-attributes mapped to the
            // shared placeholder.
            base.Set(target, GetFullDict(p, Singleton<PlaceholderValue>.Instance));
        }

        /// <summary>
        /// Mutates the caller's dictionary in place. Except uses the IAttribute instances
        /// themselves, so keys must be the same objects as in Attributes; otherwise duplicates of
        /// the same kind get added.
        /// </summary>
        Dictionary<IAttribute,object> GetFullDict( object o, object placeholder )
        {
            var src = o as Dictionary<IAttribute,object>;

            // check if all attributes are present
            foreach( var a in Attributes.Except(src.Keys) )
            {
                src.Add(a, placeholder);
            }

            return src;
        }

        public override IEnumerable<IAttribute> OrderForSet(IEnumerable<IAttribute> attrs)
        {
            // The sort is descending by the Order each attribute maps to, so Other-mapped
            // attributes come first, then Size, then Pos.
            return attrs.OrderByDescending( a => a, Singleton<AttributeOrderForSet>.Instance);
        }

        public override bool IsRelevantAttribute(IAttribute attribute, object target)
        {
            MsoShapeType type = (target  as IShape).ShapeOrContainedType();
            // For example, a table returns false for height, and an unlisted shape type such as a
            // picture returns true for every sub-attribute.
            return !applicableTable.ContainsKey(type) || applicableTable[type][attribute.GetType()];
        }

        private sealed partial class AttributeOrderForSet : Singleton<AttributeOrderForSet>, IComparer<IAttribute>
        {
            /// <summary>
            /// The declared order of these values defines how the comparer ranks them.
            /// </summary>
            internal enum Order
            {
                Pos,
                Size,
                Other,
            }

            public int Compare(IAttribute a, IAttribute b)
            {
                return GetOrder(a).CompareTo(GetOrder(b));
            }
        }
    }
}
