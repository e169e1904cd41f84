/*
 * Steps the first selected PowerShape back one state inside an undo entry. It has no hotkey and no
 * CanExecuteCore override, so the undo entry is opened even when no PowerShape is selected.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PptApi;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;

namespace CalvaTia.PowerShapes.Commands
{
    public class CommandToggleStatePrevious : CommandCustomBase
    {
    	public CommandToggleStatePrevious(Container container) : base(container, new IconId("arrow-turn-left"))
        {
        	Hotkeys = Enumerable.Empty<Hotkey>();
        }

        protected override void ExecuteCore(object parameter)
        {
            var api = Container.ComponentByType<PptApi.PptApi>();
            api.StartUndo(Title.ToString());
            foreach(var shape in api.SelectedShapes().Where(a => a.IsPowerShape()).Take(1))
            {
            	var model = new PowerShapeModel(Container, shape);
            	// With Count 4, state 2 becomes Mod(1, 4) = 1.
            	model.Value = MathUtils.Mod(model.Value - 1, model.Count);
            }
        }
    }
}
