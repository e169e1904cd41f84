/*
 * Tidies every group in the current shape selection in two passes and reports the results in a
 * dialog. The first pass deletes all but the first of any group items that share the same Left and
 * Top. The second pass deletes items whose larger side is under 4 points. Item counts before and
 * after each pass are collected in a StringBuilder and shown in a modal message box. Any selection
 * other than shapes yields a report with no entries.
 */
using MelmeTor.Model.Commands;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using CalvaTia.PptApi;
using MelmeTor.Extensions;
using System.Text;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;
using MelmeTor.Model;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Content.Commands
{
    public class CommandPrepareMaps : CommandCustomBase
    {
        public CommandPrepareMaps(Container container)
            : base(container)
        {
        }

        protected override void ExecuteCore(object parameter)
        {
            var s = new StringBuilder();
            foreach (var y in Selection().Where(a => a.Type == Microsoft.Office.Core.MsoShapeType.msoGroup))
            {
                s.AppendPrefixed("Selection: ", y.Name, 1);
                var items0 = y.GroupItems.ToEnumerable<Shape>(false).ToArray();
                {
                    // Items are keyed by the text of their Left and Top, such as "12.5 x 40", so
                    // only exact position matches count as duplicates. Skip(1) keeps the first
                    // item for each key.
                    foreach (var g in items0.GroupBy(a => a.Left.ToString() + " x " + a.Top.ToString()).ToArray())
                    {
                        foreach (var c in g.Skip(1))
                        {
                            c.Delete();
                        }
                    }
                }
                // GroupItems is read again because items0 still holds the deleted shapes; the
                // difference in the two lengths is the number removed.
                var items = y.GroupItems.ToEnumerable<Shape>(false).ToArray();
                s.AppendPrefixed("Selection: ", "Grouped {0} -> {1}, deleted {2}".StringFormat(items0.Length, items.Length, items0.Length - items.Length), 1);
                {
                    // min and max track the smallest and largest piece size, but they are never
                    // reported.
                    var min = float.MaxValue;
                    var max = float.MinValue;
                    int n = 0;
                    foreach (var x in items)
                    {
                        // Size is the larger of width and height, so a piece 2 wide and 30 tall
                        // stays; only pieces under 4 in both directions are removed.
                        var width = System.Math.Max(x.Width, x.Height);
                        min = System.Math.Min(min, width);
                        max = System.Math.Max(max, width);
                        if (width < 4)
                        {
                            n++;
                            x.Delete();
                        }
                    }
                    var itemsNew = y.GroupItems.ToEnumerable<Shape>(false).ToArray();
                    s.AppendPrefixed("Selection: ", "Removed too small {0} -> {1}, deleted {2}".StringFormat(items.Length, itemsNew.Length, n), 1);
                }
            }
            Container.ComponentByType<ViewRegistry>().Show(new MessageBoxModel(Container, Title.ToString(), s.ToString()), WindowShowMode.DialogWindow);
        }

        protected IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Selection()
        {
            var selection = Container.ComponentByType<PptApi.PptApi>().Application.ActiveWindow.Selection;
            if (selection.Type != PpSelectionType.ppSelectionShapes) return Enumerable.Empty<Microsoft.Office.Interop.PowerPoint.Shape>();
            {
                return selection.ShapeRange.ToEnumerable<Shape>(false).ToArray();
            }
        }
    }
}
