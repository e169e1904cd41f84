/*
 * Advances the first selected PowerShape to its next state inside one undo entry, wrapping at the
 * end. Ctrl+F3 triggers it, and it is disabled when no PowerShape is selected.
 */
using System;
using System.Collections.Generic;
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
    public class CommandToggleStateNext : CommandCustomBase
    {
        public CommandToggleStateNext(Container container) : base(container, new IconId("arrow-turn-right"))
        {
      	    Hotkeys = new Hotkey[] {new Hotkey(Modifiers.Ctrl,  Keys.F3)};
        }

    	protected override bool CanExecuteCore(object parameter)
    	{
    	    return Shapes().Any();
    	}

    	protected override void ExecuteCore(object parameter)
        {
            Container.ComponentByType<PptApi.PptApi>().StartUndo(Title.ToString());
            foreach(var shape in Shapes())
            {
            	var model = new PowerShapeModel(Container, shape);
            	// With Count 4, state 3 becomes Mod(4, 4) = 0, which returns to the first state.
            	model.Value = MathUtils.Mod(model.Value + 1, model.Count);
            }
        }
    	
    	private IEnumerable<Shape> Shapes()
    	{
    		// Take(1) limits both CanExecuteCore and ExecuteCore to the first PowerShape in the
    		// selection.
    		return Container.ComponentByType<PptApi.PptApi>().SelectedShapes().Where(a => a.IsPowerShape()).Take(1);
    	}
    }
}
