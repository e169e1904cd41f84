/*
 * Holds the mutable state that navigator creation works from: the container, visibility chooser,
 * selected tree node, navigation and focus flags, the last callout anchor with its position, and
 * the indicator window model.
 */
using CalvaTia.Common.UI;
using CalvaTia.Common.UI.Notifier;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Navigators {
    public class NavigatorFactoryContext {
        public Container Container { get; set; }
        public DocObjChooser<NavigatorVisibility> NavigatorVisibility { get; set; }
        public TreeNode SelectedNode { get; set; }
        public DocObj<bool> IsNavigating { get; set; }
        public bool IsFocused { get; set; }

        public PointF LastAnchorPosition { get; set; }
        public CalloutAnchor LastAnchor { get; set; }
        public IndicatorWindowModel Indicator { get; set; }
    }
}
