/*
 * Extension methods that manage "style" layouts on a presentation's slide master and read style
 * tags from shapes. A layout counts as a style layout when its name starts with
 * Consts.LAYOUT_NAME_STYLES, so AddStyleLayout, StyleLayouts, HasStyleLayout and
 * SelectStylesLayout all depend on that naming rule. On the shape side, HasStyle decides whether a
 * shape or group carries a StylePainterTag, and LoadStyle reads that tag. LoadStyle throws when
 * HasStyle is false, so callers check HasStyle first, as StyleNameOrDefault does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;

namespace CalvaTia.StylePainter.Models
{
    public static class Extensions
    {
        /// <summary>
        /// Appends a layout at the end of the master's list and numbers its name after the style
        /// layouts already present. For example, with 5 layouts of which 2 are style layouts, the
        /// new layout goes to index 6 and gets the prefix followed by " 3".
        /// </summary>
        public static CustomLayout AddStyleLayout(this Presentation presentation)
        {
            CustomLayouts layouts = presentation.SlideMaster.CustomLayouts;
            IEnumerable<CustomLayout> enumerable = layouts.ToEnumerable();
            var indexLayout = enumerable.Count() + 1;
            layouts.Add(indexLayout);
            // The layout is fetched again by index so the collection's own entry is the one that
            // gets renamed.
            var layout = layouts[indexLayout];
            var styleLayoutsCount = enumerable.Count(a => a.IsStyleLayout()) + 1;
            layout.Name = Consts.LAYOUT_NAME_STYLES + " " + styleLayoutsCount;
            return layout;
        }

        /// <summary>
        /// First throws when no layout has this exact name; use Layout for a null result instead.
        /// </summary>
        public static void SelectLayout(this Presentation presentation, String layoutName)
        {
            presentation.SlideMaster.CustomLayouts.ToEnumerable().First(a => a.Name == layoutName).Select();
        }

        /// <summary>
        /// Throws when there is no style layout, so check HasStyleLayout first.
        /// </summary>
        public static void SelectStylesLayout(this Presentation presentation)
        {
            presentation.StyleLayouts().First().Select();
        }

        public static IEnumerable<CustomLayout> StyleLayouts(this Presentation presentation)
        {
            return presentation.SlideMaster.CustomLayouts.ToEnumerable().Where(a => a.IsStyleLayout());
        }

        public static CustomLayout Layout(this Presentation presentation, String name)
        {
            // Returns null when no layout has this exact name.
            return presentation.SlideMaster.CustomLayouts.ToEnumerable().FirstOrDefault(a => a.Name == name);
        }

        public static Boolean HasStyleLayout(this Presentation presentation)
        {
            return presentation.SlideMaster.CustomLayouts.ToEnumerable().Any(a => a.IsStyleLayout());
        }

        public static void RemoveAllShapes(this CustomLayout layout)
        {
            // The shapes are copied into a list before any are deleted, so the collection is not
            // changed while it is being iterated.
            layout.Shapes.ToEnumerable().ToList().ForEach(s => s.Delete());
        }

        public static Boolean IsStyleLayout(this CustomLayout layout)
        {
            // This is a prefix match, so numbered names like the ones AddStyleLayout gives also
            // count; a null or empty name never counts.
            return (!String.IsNullOrEmpty(layout.Name) && layout.Name.StartsWith(Consts.LAYOUT_NAME_STYLES));
        }

        public static Boolean IsStyleName(this CustomLayout layout, String name)
        {
            return (!String.IsNullOrEmpty(layout.Name) && layout.Name.StartsWith(name));
        }

        /// <summary>
        /// Throws InvalidOperationException when HasStyle is false; otherwise returns the tag read
        /// from the shape, or for groups from its children.
        /// </summary>
        public static  StylePainterTag LoadStyle(this Shape shape)
        {
            MelmeTor.ThrowUtils.ThrowIfFalse<InvalidOperationException>(
                shape.HasStyle(), "Shape {0} doesn't have style", shape.Name);

            StylePainterTag tag = null;
            if(shape.IsGroup())
            {
                // For a group, the children's named tags are read first, and duplicates are merged
                // by case-insensitive name. The group's own tag is used when they give none.
                tag = shape.FlattenGroupShape().Select(childShape => Tag.Load<StylePainterTag>(childShape))
                    .Where(genTag => genTag.IsNameDefined)
                    .Distinct(StylePainterTag.ComparerNames.Instance).SafeSingleOrDefault()
                    ?? (Tag.Has<StylePainterTag>(shape) ? Tag.Load<StylePainterTag>(shape) : null);
            } else
            {
                tag = Tag.Load<StylePainterTag>(shape);
            }
            return tag;
        }

        public static String StyleNameOrDefault(this Shape shape)
        {
            return shape.HasStyle() ? shape.LoadStyle().Name : null;
        }

        public static bool HasStyle(this Shape shape)
        {
            bool result = false;
            if (shape.IsGroup())
            {
                // A group counts as styled if it has its own tag or if every child has one. All
                // returns true for an empty sequence.
                result = Tag.Has<StylePainterTag>(shape) ||
                        (shape.ReplaceGroupWithChildren().All(childShape => Tag.Has<StylePainterTag>(childShape)));
            }
            else
            {
                result = Tag.Has<StylePainterTag>(shape);
            }
            return result;
        }
    }
}
