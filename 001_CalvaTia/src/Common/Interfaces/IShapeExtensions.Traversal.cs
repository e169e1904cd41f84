using System.Collections.Generic;
using System.Linq;
using MelmeTor;

namespace CalvaTia.Common.Interfaces
{
    public static partial class IShapeExtensions
    {
        #region Public Methods

        /// <summary>
        /// Expands only one level: a group's children are yielded in place of the group, and nested
        /// groups are not expanded further.
        /// </summary>
        public static IEnumerable<IShape> Flattened(this IEnumerable<IShape> shapes)
        {
            foreach (var shape in shapes)
            {
                if (shape.Shapes.Any())
                {
                    foreach (var s in shape.Shapes)
                    {
                        yield return s;
                    }
                }
                else
                {
                    yield return shape;
                }
            }
        }

        /// <summary>
        ///     Enumerates the lineage of placeholders (a title is a placeholder of its layout, a layout is a placeholder of its
        ///     master slide)
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns></returns>
        public static IEnumerable<IShape> GetPlaceholderLineage(this IShape shape)
        {
            // The starting shape itself is never yielded; the walk begins with its placeholder and
            // stops at the first null placeholder.
            for (var s = shape; Utils.IsNotNull(s = s.Placeholder);)
            {
                yield return s;
            }
        }

        #endregion Public Methods
    }
}
