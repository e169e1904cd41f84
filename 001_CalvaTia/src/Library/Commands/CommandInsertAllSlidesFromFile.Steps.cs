/*
 * Inserts every slide of a library part into the active window's presentation, in steps that share
 * state through fields. OpenFileConvert copies the source slides and notes their layout names.
 * TargetWindowPasteSlides records the existing slides and the insert index. RetryPasteSlides
 * pastes at that index, and RestoreFormats reapplies the layouts by name. The steps must run in
 * this order, since each reads fields set by the ones before it.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Library.Commands
{
    /// <summary>
    /// The steps of the insert: copy all slides of the part's presentation, paste them behind the
    /// selected slide of the active window, then give each pasted slide the target's layout of the
    /// same name as its source layout.
    /// </summary>
    public partial class CommandInsertAllSlidesFromFile
    {
        private DocumentWindow m_window;
        private Presentation m_target;
        private int m_index;
        /// <summary>
        /// The slides present before pasting; any slide not in this set afterwards counts as
        /// pasted.
        /// </summary>
        private HashSet<Slide> m_previous;
        /// <summary>
        /// Source layout names in source slide order, one per slide.
        /// </summary>
        private string[] m_layoutNames;

        private void OpenFileConvert()
        {
            m_window = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.Window;
            var source = Container.ComponentByType<Library>().Parts.RequestPresentation(Path);
            m_layoutNames = source.Slides.Cast<Slide>().Select(s => s.CustomLayout.Name).ToArray();
            source.Slides.Range().Copy();
        }

        private void TargetWindowPasteSlides()
        {
            m_target = m_window.Presentation;
            m_previous = new HashSet<Slide>(m_target.Slides.Cast<Slide>());
            // Takes the highest selected slide index, or 0 when the range is empty. With slides 2
            // and 4 selected this gives 4, so m_index is 5; with no slide selection in a 10-slide
            // presentation m_index is 11.
            var selected = m_window.Selection.Type == PpSelectionType.ppSelectionSlides
                ? m_window.Selection.SlideRange.Cast<Slide>().Select(s => s.SlideIndex).DefaultIfEmpty(0).Max()
                : m_target.Slides.Count;
            m_index = selected + 1;
        }

        private void RetryPasteSlides()
        {
            Paste(m_target, m_index);
        }

        private void RestoreFormats(Presentation presentation, HashSet<Slide> previousSlides)
        {
            // A null argument falls back to the field recorded by TargetWindowPasteSlides.
            presentation = presentation ?? m_target;
            previousSlides = previousSlides ?? m_previous;
            // Relies on the presentation's slide order matching the paste order, so that pasted[i]
            // lines up with m_layoutNames[i].
            var pasted = presentation.Slides.Cast<Slide>().Where(s => !previousSlides.Contains(s)).ToArray();
            var layouts = presentation.SlideMaster.CustomLayouts.Cast<CustomLayout>().ToArray();
            // Stops at the shorter list, so any extra slides keep their layout.
            for (var i = 0; i < pasted.Length && i < m_layoutNames.Length; i++)
            {
                // Takes the first layout with that name; with no match the slide keeps the layout
                // it has.
                var layout = layouts.FirstOrDefault(l => l.Name == m_layoutNames[i]);
                if (layout != null)
                    pasted[i].CustomLayout = layout;
            }
        }
    }
}
