/*
 * Offers the callout for a single selected picture that carries an Excel link. Unlike
 * TriggerExcelPaste, it does not require the selected ids to have changed.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using CalvaTia.Productivity.Models;
using CalvaTia.PptApi;
using MelmeTor.Model;

namespace CalvaTia.ExcelLink.Models
{
    public class TriggerShapeTag : ModelBase, ITrigger
    {
        public TriggerShapeTag(Container container) : base(container)
        {
            Container.ResolveDependencies(this);
        }
        
        /// <summary>
        /// Needs exactly one selected shape that passes both the picture check and the Excel-link
        /// check. With zero or several shapes selected it returns false.
        /// </summary>
        public bool CanExecute()
        {
            var can = false;
            if(PptApi.SelectedShapesCache.SelectedShapes == 1)
            {
                var shape = PptApi.SelectedShapes().First();
                can = shape.IsPictureSafe() && shape.IsExcelLinkShapeSafe();
            }
            return can;
        }
        
        public ModelBase CreateCallout() => new ExcelPasteCallout(Container, true);   
        
        [Inject]
        public PptApi.PptApi PptApi { get; set; }
    }
}
