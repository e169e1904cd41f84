/*
 * Takes a snapshot of the PowerPoint selection on each UpdateCache call: the active slide's shape
 * count, the selected shape ids, the previous ids, a selection mode and a changed flag. Each call
 * moves the current ids into the previous slot, so the mode and flag always compare against the
 * preceding call.
 */
using CalvaTia.PptApi.Extensions;

namespace CalvaTia.PptApi.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using MelmeTor;
    using MelmeTor.Extensions;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;

    public class SelectedShapesCache
    {
        public SelectedShapesCache()
        {
            // Starting empty means the first update sees no overlap, so it gives ShapesSelected
            // and reports a change whenever anything is selected.
            this.SelectedShapesIds = Enumerable.Empty<int>();
            this.PreviouslySelectedShapesIds = Enumerable.Empty<int>();
        }

        public virtual void UpdateCache(PowerPoint.Application application)
        {
            try
            {
                // When the active view has no usable slide and throws a COMException, the catch
                // sets the slide shape count to 0.
                dynamic slide = Utils.ToDynamic(application.ActiveWindow.View.Slide);
                SelectedSlideShapes = Utils.IsNotNull(slide) ? slide.Shapes.Count : 0;
            }
            catch (COMException e)
            {
                SelectedSlideShapes = 0;
                e.TraceToDebugLog();
            }
            PreviouslySelectedShapesIds = this.SelectedShapesIds;
            // ToArray fixes the ids now, so the next call's previous snapshot doesn't query the
            // application again.
            SelectedShapesIds = application.SelectedShapes().Select(a => a.SafeShapeId()).ToArray();
            SelectedShapes = this.SelectedShapesIds.Count();
            // Any id shared with the last selection gives Undecided, and a selection with no
            // shared ids, including an empty one, gives ShapesSelected. For example, previous
            // {3,5} and now {5,7} gives Undecided.
            this.SelectionMode = this.PreviouslySelectedShapesIds.Intersect(this.SelectedShapesIds).Any()
                ? SelectionMode.Undecided
                : SelectionMode.ShapesSelected;
            // SequenceEqual depends on order, so {1,2} followed by {2,1} counts as changed.
            SelectedShapesIdsChanged = !this.PreviouslySelectedShapesIds.SequenceEqual(this.SelectedShapesIds);
        }

        public SelectionMode SelectionMode { get; set; }

        public IEnumerable<int> SelectedShapesIds { get; set; }

        public IEnumerable<int> PreviouslySelectedShapesIds { get; set; }

        public int SelectedShapes { get; set; }

        public int SelectedSlideShapes { get; set; }

        public bool SelectedShapesIdsChanged { get; set; }
    }
}
