/*
 * Makes the adjustment handles of same-kind autoshapes match. Supported shapes are grouped by the
 * Unifier their autoshape type maps to. In each group of two or more, the first shape's adjustment
 * value is copied to all the others. The type-to-Unifier table is built lazily on first use, and
 * each type gets its own Unifier over ShapeAdjustments. Three families each share one Unifier over
 * ShapeAdjustmentsAbs instead: pentagon and chevron, the rounded and snipped rectangles with
 * bracket and plaque, and the straight arrows. Shapes of different types in one family are
 * therefore unified together.
 */
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Extensions;
using CalvaTia.Common.Interfaces;
using CalvaTia.Localization;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Alignment.Commands
{
    public class CommandUnifyAdjustments : CommandAlignmentBase
    {
        /// <summary>
        /// Built on the first call to Unifiers, not in the constructor.
        /// </summary>
        private System.Collections.Generic.Dictionary<MsoAutoShapeType, Unifier> unifiers;
        private IAttribute attribute;

        public CommandUnifyAdjustments()
            : this(Container.CreateTestContainer())
        {
        }

        public CommandUnifyAdjustments(Container container)
            : base(container, new LocalizedText(LocalizationKeys.SomeStuffUpper))
        {
        }

        public IAttribute Attribute
        {
            get
            {
                return attribute;
            }

            private set
            {
                attribute = value;
            }
        }

        public override System.Collections.Generic.IEnumerable<IShape> Filter(System.Collections.Generic.IEnumerable<IShape> shapes)
        {
            return shapes.Where(IsSupported);
        }

        public override bool IsValid(System.Collections.Generic.IEnumerable<IShape> shapes)
        {
            // Valid when at least one Unifier has two or more shapes. For example, with two ovals
            // and a rectangle, the oval pair is enough.
            return shapes.GroupBy(GetUnifier).Any(t => t.Count() > 1);
        }

        public override LocalizedText ErrorMessage()
        {
            return new LocalizedText(LocalizationKeys.ThereAreNoAdjustableGroups);
        }

        public override void Apply(System.Collections.Generic.IEnumerable<IShape> shapes)
        {
            // Groups of one are skipped because there is nothing to copy to. Unifier defines no
            // equality of its own, so grouping is by instance, and only shapes sharing one
            // instance fall into a group.
            foreach (System.Linq.IGrouping<Unifier, IShape> group in shapes.GroupBy(GetUnifier).Where(t => t.Count() > 1))
            {
                Unifier u = group.Key;

                u.Unify(group);
            }
        }

        private System.Collections.Generic.Dictionary<MsoAutoShapeType, Unifier> CreateUnifiers()
        {
            var uni = new System.Collections.Generic.Dictionary<MsoAutoShapeType, Unifier>();

            foreach (MsoAutoShapeType shapeType in EnumExtensions.Values<MsoAutoShapeType>())
            {
                uni[shapeType] = new Unifier(new ShapeAdjustments(Container));
            }

            // Chained assignment stores one new Unifier under both keys, replacing the per-type
            // entries from the loop. The next two lines do the same for their families.
            uni[MsoAutoShapeType.msoShapePentagon] = uni[MsoAutoShapeType.msoShapeChevron] = new Unifier(new ShapeAdjustmentsAbs(Container));

            uni[MsoAutoShapeType.msoShapeRoundedRectangle] = uni[MsoAutoShapeType.msoShapeDoubleBracket] = uni[MsoAutoShapeType.msoShapePlaque] = uni[MsoAutoShapeType.msoShapeRound1Rectangle] = uni[MsoAutoShapeType.msoShapeRound2SameRectangle] = uni[MsoAutoShapeType.msoShapeRound2DiagRectangle] = uni[MsoAutoShapeType.msoShapeSnipRoundRectangle] = new Unifier(new ShapeAdjustmentsAbs(Container));
            uni[MsoAutoShapeType.msoShapeRightArrow] = uni[MsoAutoShapeType.msoShapeLeftArrow] = uni[MsoAutoShapeType.msoShapeUpArrow] = uni[MsoAutoShapeType.msoShapeDownArrow] = uni[MsoAutoShapeType.msoShapeStripedRightArrow] = uni[MsoAutoShapeType.msoShapeNotchedRightArrow] = new Unifier(new ShapeAdjustmentsAbs(Container));

            return uni;
        }

        private System.Collections.Generic.Dictionary<MsoAutoShapeType, Unifier> Unifiers()
        {
            if (unifiers.IsNull())
            {
                unifiers = CreateUnifiers();
            }

            return unifiers;
        }

        private bool IsSupported(IShape shape)
        {
            // msoShapeMixed is excluded by an explicit check, whatever the dictionary holds, and
            // hidden shapes are dropped.
            return shape.IsVisible && shape.AutoShapeType != MsoAutoShapeType.msoShapeMixed && Unifiers().ContainsKey(shape.AutoShapeType);
        }

        private Unifier GetUnifier(IShape shape)
        {
            // This is an indexer lookup, so a type absent from the table throws
            // KeyNotFoundException. IsSupported tests the same key.
            return Unifiers()[shape.AutoShapeType];
        }

        public class Unifier
        {
            private IAttribute attribute;

            public Unifier(IAttribute attribute)
            {
                Attribute = attribute;
            }

            public IAttribute Attribute
            {
                get
                {
                    return this.attribute;
                }

                set
                {
                    this.attribute = value;
                }
            }

            public void Unify(System.Collections.Generic.IEnumerable<IShape> group)
            {
                // The first shape of the group is the source, and GroupBy keeps input order. Its
                // value is read once and set on each other shape. Apply only passes groups of two
                // or more, so First always finds an element.
                object value = Attribute.Get(group.First());

                foreach (IShape shape in group.Skip(1))
                {
                    Attribute.Set(shape, value);
                }
            }
        }
    }
}
