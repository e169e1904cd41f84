using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Models;

namespace CalvaTia.Alignment.Interfaces
{
    /// <summary>
    /// A way of placing the selected shapes (align, snap, distribute, stack); it may keep snapping
    /// points between runs until they are reset.
    /// </summary>
    public interface ILayout
    {
        void Apply(IEnumerable<IShape> shapes, SelectionMode selectionMode);
        void ResetSnappingPoints();
    }
}
