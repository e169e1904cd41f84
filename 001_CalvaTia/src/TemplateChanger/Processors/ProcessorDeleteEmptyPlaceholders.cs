/*
 * Layout-change processor that deletes placeholders that appear only after the switch and have no
 * text.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Extensions;

using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor;

using System.Collections.Generic;
using System.Linq;

using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

using PowerPointApp = CalvaTia.PptApi.PptApi;

namespace CalvaTia.TemplateChanger.Processors
{
    public class ProcessorDeleteEmptyPlaceholders: ProcessorBase
    {
        public ProcessorDeleteEmptyPlaceholders(Container container) : base(container) 
        {
        }

        public override void ProcessAfterCore(IEnumerable<Transformation<IShape>> transformations)
        {
            // A null Before with a non-null After marks a shape that exists only in the after
            // snapshot.
            foreach (var t in transformations.Where(a => a.Before.IsNull() && a.After.IsNotNull() && IsEmptyPlaceholder(a.After)))
            {
                t.After.Delete();
            }
        }

        public bool IsEmptyPlaceholder(IShape shape)
        {
            // HasTextFrame is checked first, so TextFrame is read only when the shape has one;
            // text made only of whitespace does not count as empty.
            return shape.ShapeType == MsoShapeType.msoPlaceholder && shape.HasTextFrame && string.IsNullOrEmpty(shape.TextFrame.Text);
        }
    }
}
