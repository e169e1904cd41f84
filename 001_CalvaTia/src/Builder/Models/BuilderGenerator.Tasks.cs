/*
 * Builds the ordered task list for the builder. For each selection it queues one slide-insert task
 * for every slide that SlidesToInsert returns for each library item in that selection. When the
 * selection is a section, it then adds a task that creates a section titled from the selection's
 * annotation. Tasks are produced lazily, so nothing is created until the caller enumerates them.
 */
using CalvaTia.Builder.Tasks;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.Library.Tasks;
using CalvaTia.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using static CalvaTia.Colors.Models.ColorsScale;

namespace CalvaTia.Builder.Models
{
    public partial class BuilderGenerator : ModelBase
    {
        #region Protected Methods

        protected override System.Collections.Generic.IEnumerable<TaskBase> CreateTasks()
        {
            // Running insertion position shared across all selections, starting at 1; each insert
            // task takes the current value and advances it by one.
            var indexIndex = 1;
            foreach (var selection in Selection)
            {
                // Captured before this selection's inserts, so the section task points at the
                // first slide inserted for it; with two slides already inserted, this is 3.
                var indexLibraryItem = indexIndex;
                foreach (var libraryItem in selection.Selection.ChildrenOfType<LibraryItem>())
                {
                    foreach (var indexEntry in SlidesToInsert(libraryItem))
                    {
                        yield return new TaskInsertSlide(Container, indexEntry, AdapterInsertSlides(), indexIndex++, false);
                    }
                }

                if (selection.SectionType == SectionType.Section)
                {
                    string title;

                    // When SectionRoles is non-empty it goes to the title's ToString overload;
                    // otherwise the parameterless ToString is used.
                    if (!string.IsNullOrEmpty(SectionRoles))
                    {
                        title = selection.Annotation.Title.ToString(SectionRoles);
                    }
                    else
                    {
                        title = selection.Annotation.Title.ToString();
                    }

                    yield return new TaskCreateSection(Container, AdapterInsertSlides(), title, indexLibraryItem);
                }
            }
        }

        #endregion Protected Methods
    }
}
