using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.PptApi.Events
{
    public class EventShapeAdded : EventBase
    {
        /// <summary>
        /// Carries the shape that was added; PptApi passes null when a selection change, not a
        /// known shape, triggers the cache refresh.
        /// </summary>
        public EventShapeAdded(Shape shape)
        {
            Shape = shape;
        }

        public Shape Shape { get; set; }
    }
}
