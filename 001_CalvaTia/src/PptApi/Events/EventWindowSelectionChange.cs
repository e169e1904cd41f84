/*
 * Wraps the Selection delivered by a window selection-change event and exposes the selected shapes
 * as a sequence through Shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Extensions;

namespace CalvaTia.PptApi.Events
{
    public class EventWindowSelectionChange : EventBase
    {
        private Selection _selection;

        public Selection Selection
        {
            get { return _selection; }
            set { _selection = value; }
        }


        public EventWindowSelectionChange(Selection selection)
        {
            Selection = selection;
        }

        public IEnumerable<Shape> Shapes()
        {
            // Only a shape selection is read through ShapeRange; text, slide or empty selections
            // give an empty sequence instead.
            if (Selection.Type == PpSelectionType.ppSelectionShapes)
            {
                return Selection.ShapeRange.ToEnumerable<Shape>();
            }
            return Enumerable.Empty<Shape>();
        }
    }
}
