/*
 * Bundles the two controls a flow callout shows: a chooser among the given shape types, preset to
 * the default type, and a layout control seeded with the gap; both are built on the same
 * container.
 */
using System.ComponentModel;
using Microsoft.Office.Core;
using MelmeTor.Model;
using CalvaTia.Alignment.Models;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Productivity.Models
{
    public class FlowCallout : ModelBase
    {
        public FlowCallout(Container container, System.Collections.Generic.IEnumerable<MsoAutoShapeType> types, MsoAutoShapeType defaultType, float gap)
            : base(container)
        {
            PptShapeChooser = new PptShapeChooser(Container, types, defaultType);
            LayoutCallout = new LayoutCallout(Container, gap);
        }

        public PptShapeChooser PptShapeChooser { get; set; }

        public LayoutCallout LayoutCallout { get; set; }
    }
}
