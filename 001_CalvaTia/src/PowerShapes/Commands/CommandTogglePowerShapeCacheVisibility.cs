/*
 * Switches the active window to slide master view and flips the visibility of every slide master
 * shape that carries a PowerShape tag.
 */
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.PowerShapes.Commands
{
	// Toggles the visibility of the cached PowerShape versions on the slide master.
    public class CommandTogglePowerShapeCacheVisibility : CommandCustomBase
    {
        public CommandTogglePowerShapeCacheVisibility(Container container) : base(container, new IconId("shape"))
        {
        }

        protected override void ExecuteCore(object parameter)
        {
        	// The view switch comes first, so the toggled master shapes are on screen when their
        	// visibility changes.
        	Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.Window.ViewType = PpViewType.ppViewSlideMaster;
        	foreach(var shape in Container.ComponentByType<PptApi.PptApi>().Application.ActivePresentation.SlideMaster.Shapes.ToEnumerable(false).Where(a => Tag.Has<PowerShapeTag>(a)))
        	{
        		// Each shape is inverted on its own, so a master with some cached shapes shown and
        		// others hidden stays mixed, only swapped.
        		shape.Visible = (!shape.Visible.ToBool()).ToTriState();
        	}
        }
    }
}
