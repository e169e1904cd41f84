/*
 * Event arguments carrying the shape that was deleted.
 */
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.PptApi.Events
{
    public class EventShapeDeleted : EventBase
    {
        public EventShapeDeleted(Shape shape)
        {
            Shape = shape;
        }

        public Shape Shape { get; set; }
    }
}
