/*
 * Turns a list of items (a presentation, a shape group node or shapes) into groups of objects,
 * called units of interest, that proofing rules work on. Each extractor class derives from
 * Singleton<T> and chains steps from ExtractorExtensions. ExtractShapes first turns the input into
 * shapes. Optional Append steps then add direct child shapes or placeholders. All extractors but
 * the table one end with a grouping step: every item in one unit, each item in its own unit, or
 * one unit per slide number.
 */
namespace CalvaTia.Proofing.Rules.Extractors
{
    using System.Collections.Generic;
    using System.Linq;
    using CalvaTia.Common.Interfaces;
    using CalvaTia.Common.Models;
    using CalvaTia.Common.Nodes;
    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Patterns;

    public class ExtractorPresentationShapes : Singleton<ExtractorPresentationShapes>, IExtractor
    {
        public ExtractorPresentationShapes()
        {
        }

        public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<object>> Extract(System.Collections.Generic.IEnumerable<object> items)
        {
            // Everything ExtractShapes returns becomes one unit, so for a presentation all slide
            // shapes are checked together.
            return items.ExtractShapes().SingleUnitOfInterest();
        }
    }

    public class ExtractorPresentationShapesRecursive : Singleton<ExtractorPresentationShapesRecursive>, System.IEquatable<ExtractorPresentationShapesRecursive>, IExtractor
    {
        public ExtractorPresentationShapesRecursive()
        {
        }

        public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<object>> Extract(System.Collections.Generic.IEnumerable<object> items)
        {
            // AppendChildShapes adds only each shape's direct Shapes, one level deep, before all
            // of them are put into a single unit.
            return items.ExtractShapes().AppendChildShapes().SingleUnitOfInterest();
        }

        /// <summary>
        /// Equality needs the exact same runtime type, so an instance of a derived class never
        /// equals a base instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }

            if (!GetType().Equals(obj.GetType()))
            {
                return false;
            }

            // The type check above guarantees the cast succeeds, so this returns true for any
            // object of the same type.
            return this.Equals(obj as ExtractorPresentationShapesRecursive);
        }

        /// <summary>
        /// Instances carry no state, so any non-null instance of this type counts as equal.
        /// </summary>
        public virtual bool Equals(ExtractorPresentationShapesRecursive other)
        {
            return other.IsNotNull();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class ExtractorPresentationShapesAndPlaceholdersRecursive : Singleton<ExtractorPresentationShapesAndPlaceholdersRecursive>, IExtractor
    {
        public ExtractorPresentationShapesAndPlaceholdersRecursive()
        {
        }

        public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<object>> Extract(System.Collections.Generic.IEnumerable<object> items)
        {
            // Distinct drops objects that appear more than once. OfType then keeps only IShape
            // items, so placeholders that are not IShape disappear here. Shapes whose ParentType
            // is Master are also excluded before everything becomes one unit.
            return items.ExtractShapes().AppendChildShapes().AppendPlaceholders().Distinct().OfType<IShape>().Where(a => a.ParentType != ParentType.Master).SingleUnitOfInterest();
        }
    }

    public class ExtractorShapeShapesRecursive : Singleton<ExtractorShapeShapesRecursive>, IExtractor
    {
        public ExtractorShapeShapesRecursive()
        {
        }

        public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<object>> Extract(System.Collections.Generic.IEnumerable<object> items)
        {
            // Each shape and each direct child shape becomes a separate unit, so rules judge them
            // one at a time.
            return items.ExtractShapes().AppendChildShapes().MultipleUnitsOfInterest();
        }
    }

    public class ExtractorShapeTableShapes : Singleton<ExtractorShapeTableShapes>, IExtractor
    {
        public ExtractorShapeTableShapes()
        {
        }

        public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<object>> Extract(System.Collections.Generic.IEnumerable<object> items)
        {
            // Only table shapes are kept, and each unit is that table's own Shapes collection. For
            // example, a slide list holding two tables yields two units, one per table.
            return items.ExtractShapes().Cast<IShape>().Where(a => a.IsOfType(Microsoft.Office.Core.MsoShapeType.msoTable)).Select(a => a.Shapes);
        }
    }

    public class ExtractorShapeShapes : Singleton<ExtractorShapeShapes>, IExtractor
    {
        public ExtractorShapeShapes()
        {
        }

        public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<object>> Extract(System.Collections.Generic.IEnumerable<object> items)
        {
            return items.ExtractShapes().MultipleUnitsOfInterest();
        }
    }

    public class ExtractorSlideShapes : Singleton<ExtractorSlideShapes>, IExtractor
    {
        public ExtractorSlideShapes()
        {
        }

        public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<object>> Extract(System.Collections.Generic.IEnumerable<object> items)
        {
            // Shapes are grouped by SlideNumber, giving one unit per slide.
            return items.ExtractShapes().SlideUnitOfInterest();
        }
    }

    public class ExtractorSlideShapesRecursive : Singleton<ExtractorSlideShapesRecursive>, IExtractor
    {
        public ExtractorSlideShapesRecursive()
        {
        }

        public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<object>> Extract(System.Collections.Generic.IEnumerable<object> items)
        {
            return items.ExtractShapes().AppendChildShapes().SlideUnitOfInterest();
        }
    }

    public static class ExtractorExtensions
    {
        /// <summary>
        /// The type of the first item alone picks the path. For a presentation, only the first
        /// IPresentation's SlideShapes are used. For a ShapeGroupNode, only the first node's Shapes
        /// are used. Shapes are returned unchanged. Any other type throws NotSupportedException
        /// naming that type. An empty input is returned as it is.
        /// </summary>
        public static IEnumerable<object> ExtractShapes(this IEnumerable<object> items)
        {
            if (items.Any())
            {
                if (items.First() is IPresentation)
                {
                    return items.OfType<IPresentation>().FirstOrDefault().SlideShapes;
                }

                if (items.First() is ShapeGroupNode)
                {
                    return (items.First() as ShapeGroupNode).Shapes;
                }

                if (items.First() is IShape)
                {
                    return items;
                }

                throw new System.NotSupportedException("Unsupported Argument: " + items.First().GetType().Name);
            }

            return items;
        }

        /// <summary>
        /// Cast throws InvalidCastException when enumerated if any item is not an IShape. For
        /// shapes A (children A1, A2) and B the result is A, B, A1, A2. ToArray fixes the result so
        /// later steps do not re-run the query.
        /// </summary>
        public static IEnumerable<object> AppendChildShapes(this IEnumerable<object> items)
        {
            IEnumerable<IShape> shapes = items.Cast<IShape>();

            return shapes.Concat(shapes.SelectMany(a => a.Shapes)).ToArray();
        }

        /// <summary>
        /// Unlike the other Append steps, this keeps the original items and adds the text runs of
        /// every shape that has a text frame.
        /// </summary>
        public static IEnumerable<object> AppendTextRuns(this IEnumerable<object> items)
        {
            IEnumerable<IShape> shapes = items.Cast<IShape>();

            return items.Concat(shapes.Where(a => a.HasTextFrame).SelectMany(a => a.TextFrame.TextRuns)).ToArray();
        }

        /// <summary>
        /// Placeholders follow all shapes in the result, one for each shape whose Placeholder is
        /// not null.
        /// </summary>
        public static IEnumerable<object> AppendPlaceholders(this IEnumerable<object> items)
        {
            IEnumerable<IShape> shapes = items.Cast<IShape>();

            return shapes.Concat(shapes.Where(a => a.Placeholder.IsNotNull()).Select(a => a.Placeholder)).ToArray();
        }

        /// <summary>
        /// A sequence with no units, so no rule is run on anything.
        /// </summary>
        public static IEnumerable<IEnumerable<object>> EmptyUnitOfInterest()
        {
            return new object[][]{};
        }

        public static IEnumerable<IEnumerable<object>> SingleUnitOfInterest(this IEnumerable<object> items)
        {
            // The items are turned into an array first, so ToScalarArray gets a fixed set rather
            // than a lazy query.
            return items.ToArray().ToScalarArray();
        }

        public static IEnumerable<IEnumerable<object>> MultipleUnitsOfInterest(this IEnumerable<object> items)
        {
            // Each item goes through ToScalarArray on its own, and ToArray fixes the resulting
            // units.
            return items.Select(a => a.ToScalarArray()).ToArray();
        }

        public static IEnumerable<IEnumerable<object>> SlideUnitOfInterest(this IEnumerable<object> items)
        {
            // GroupBy is deferred and keeps slide numbers in order of first appearance. A
            // non-IShape item gives null from the as cast and throws when its key is read.
            return items.GroupBy(a => (a as IShape).SlideNumber);
        }
    }
}
