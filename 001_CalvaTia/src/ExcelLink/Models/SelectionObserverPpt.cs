/*
 * Shows a callout under a selected PowerPoint shape when one of its triggers says it can act on
 * the new selection, and hides the open callout otherwise. The constructor subscribes to selection
 * changes, asks the triggers in order and shows the first match's callout content. CalloutModel
 * holds the callout being shown, so HideCallout can remove that exact view.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.ExcelLink.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Events;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.ExcelLink.Models
{
    public class SelectionObserverPpt : ModelBase {
        public SelectionObserverPpt(Container container) : base(container) {
            // Fills the injected PptApi and ViewRegistry, so it must run before the event
            // subscription below uses PptApi.
            Container.ResolveDependencies(this);

            SelectionPpt = Container.Factory.Create<SelectionPpt>(Container);
            // Order matters: the handler takes the first trigger whose CanExecute is true, so the
            // shape-tag trigger wins over the paste trigger when both apply.
            Triggers = new ITrigger[]
            {
                Container.Factory.Create<TriggerShapeTag>(Container),
                Container.Factory.Create<TriggerExcelPaste>(Container)
            };
            
            PptApi.WindowSelectionChange += (sender, args) =>
            {
                var trigger = Triggers.FirstOrDefault(x => x.CanExecute());
                // A callout needs both a willing trigger and a shapes-type selection. If either
                // check fails, an open callout is hidden; if no callout is open, nothing happens.
                if(trigger.IsNotNull() && SelectionPpt.IsSelectionShapes(args.Selection))
                    ShowCallout(args.Selection.ShapeRange.First(), trigger);
                else if(CalloutModel.IsNotNull())
                    HideCallout();
            };
        }

        public SelectionPpt SelectionPpt { get; set; }
        public CalloutModel CalloutModel { get; set; }
        public IEnumerable<ITrigger> Triggers { get; set; }
        [Inject]
        public PptApi.PptApi PptApi { get; set; }
        [Inject]
        public ViewRegistry ViewRegistry { get; set; }

        /// <summary>
        /// The new model is stored in CalloutModel before it is shown, because HideCallout later
        /// passes that model to HideByModel. The anchor is the shape's left/top point, converted
        /// from slide to screen coordinates.
        /// </summary>
        public void ShowCallout(Shape shape, ITrigger trigger) 
            => ViewRegistry.Show(CalloutModel = new CalloutModel(Container)
                {
                    CalloutAnchor = CalloutAnchor.Bottom,
                    AnchorPosition = new PptToScreenConverter(PptApi).Convert(new PointF(shape.Left, shape.Top)),
                    Content = trigger.CreateCallout()
                });

        /// <summary>
        /// Clearing CalloutModel marks that no callout is open, so later non-matching selections
        /// skip the hide call.
        /// </summary>
        public void HideCallout() 
        {
            ViewRegistry.HideByModel(CalloutModel);
            CalloutModel = null;
        }
    }
}
