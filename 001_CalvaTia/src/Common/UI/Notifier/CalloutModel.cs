using MelmeTor.Application.Localization;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.UI;

namespace CalvaTia.Common.UI.Notifier
{
    /// <summary>
    /// A callout beside the slide: its content points with CalloutAnchor at AnchorPosition.
    /// </summary>
    public class CalloutModel : WindowModelBase
    {
        public CalloutModel(Container container) : base(container)
        {
            CalloutAnchor = CalloutAnchor.Bottom;
        }

        public CalloutAnchor CalloutAnchor { get; set; }

        public PointF AnchorPosition { get; set; }

        public object Content { get; set; }

        public LocalizedText ToolTip { get; set; }
    }
}
