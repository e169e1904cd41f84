/*
 * Decides when to offer the Excel paste callout: right after the selection changes to a single
 * table or chart, provided the Excel link document holds a source tag.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using CalvaTia.Productivity.Models;
using CalvaTia.PptApi;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.ExcelLink.Models
{
    public class TriggerExcelPaste : ModelBase, ITrigger
    {
        public TriggerExcelPaste(Container container) : base(container)
        {
            Container.ResolveDependencies(this);
        }

        /// <summary>
        /// Returns false unless the selected shape ids have just changed, exactly one shape is
        /// selected, and that shape is a table or chart. Only then does the tag lookup run inside
        /// Execute.Call and set can.
        /// </summary>
        public bool CanExecute()
        {
            var can = false;
            if(PptApi.SelectedShapesCache.SelectedShapesIdsChanged)
               if (PptApi.SelectedShapesCache.SelectedShapes == 1)
                {
                    var shape = PptApi.SelectedShapes().First();
                    if (shape.IsTableSafe() || shape.IsChartSafe())
                        Execute.Call(() => can = this.Container.ComponentByType<ExcelLinkDocument>().SourceTag.Value != null);
                }
            return can;
        }
        
        /// <summary>
        /// Passing false marks this as the paste callout; TriggerShapeTag passes true.
        /// </summary>
        public ModelBase CreateCallout() => new ExcelPasteCallout(Container, false);
        
        [Inject]
        public PptApi.PptApi PptApi { get; set; }
    }
}
