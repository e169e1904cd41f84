using System;
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.StylePainter.Commands
{
    public partial class CommandLoadStyles
    {
        /// <summary>
        /// The style layout of the window's presentation with the library layout's name (else the
        /// first style layout) gets each style of the library layout that it lacks, and all its
        /// styles are marked read-only, that is linked to the library. Throws when the
        /// presentation has no style layout yet.
        /// </summary>
        protected void createCreateLinkedCopy(CustomLayout layout, WindowContext windowContext)
        {
            var target = windowContext.Presentation.StyleLayouts().FirstOrDefault(a => a.Name == layout.Name)
                         ?? windowContext.Presentation.StyleLayouts().FirstOrDefault();
            ThrowUtils.ThrowIfNull<InvalidOperationException>(target, "The presentation has no style layout.");

            var present = target.Shapes.ToEnumerable(false).Where(shape => shape.HasStyle()).Select(shape => shape.StyleNameOrDefault()).ToArray();
            foreach (var shape in layout.Shapes.ToEnumerable(false).Where(shape => shape.HasStyle() && !present.Contains(shape.StyleNameOrDefault())))
            {
                shape.Copy();
                target.Shapes.Paste();
            }

            foreach (var shape in target.Shapes.ToEnumerable(false).Where(shape => Tag.Has<StylePainterTag>(shape)))
            {
                var tag = Tag.Load<StylePainterTag>(shape);
                tag.IsReadOnly = true;
                tag.Save(shape);
            }
        }
    }
}
