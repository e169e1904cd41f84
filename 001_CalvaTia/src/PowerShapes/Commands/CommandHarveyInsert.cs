/*
 * Inserts a Harvey PowerShape showing a given step of a fraction, or switches one that is already
 * selected. When exactly one shape is selected and it carries the Harvey library GUID, ExecuteCore
 * opens an undo entry and sets that shape's state to Numerator. Otherwise it looks for a template
 * in a fixed order: first the active presentation's master, then the library, then the built-in
 * default. It then runs the matching insert tasks sliced on the UI thread, with OnError handling
 * failures.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Library.Models;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PowerShapes.Tasks;
using CalvaTia.PptApi;
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.PowerShapes.Commands
{
    public class CommandHarveyInsert : CommandCustomBase
	{
    	/// <summary>
    	/// Title and icon id both embed the fraction; numerator 2 and denominator 4 give the title
    	/// "(2/4) Harvey Integral Log".
    	/// </summary>
    	public CommandHarveyInsert(Container container, int numerator, int denominator) : base(container, new LocalizedText(string.Format("({0}/{1}) Harvey Integral Log", numerator, denominator)),
    	                                                                                         new IconId(string.Format("harvey-integral-€{0}-€{1}", numerator, denominator)))
    	{
      	    // The error title is localized from the runtime class name, so a subclass looks up its
      	    // own "<ClassName>.ErrorTitle" key.
      	    ExceptionHandler = new ExceptionGuardCatchAndShowMessage(container, this, new LocalizedText(this.GetType().Name + ".ErrorTitle"));
			Numerator = numerator;
			Denominator = denominator;
    	}
    	
    	public int Numerator
    	{
    		get;
    		set;
    	}
    	
    	public int Denominator
    	{
    		get;
    		set;
    	}

    	protected override void ExecuteCore(object parameter)
    	{
    		var api = Container.ComponentByType<PptApi.PptApi>();
    		var selection = api.SelectedShapes();
    	    // Count() is checked first, so First() only runs on a one-shape selection.
    	    if(selection.Count() == 1 &&
    	       HarveyConsts.GUID_HARVEY4.Equals(Tag.Load<LibraryShapeTag>(selection.First()).GUID))
    	    {
    	        api.StartUndo(Title.ToString());
    	        var model = new PowerShapeModel(Container, selection.First());
    	        // Only Numerator becomes the state; Denominator is used just for the title and
    	        // icon.
    	        model.Value = Numerator;
    	        return;
    	    }
    	        
    	    Shape template;
			if((template = PowerShapeModel.FindTemplateInMaster(Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.Presentation, HarveyConsts.GUID_HARVEY4)) != null)
			{
			    var task = new TasksInsertPowerShapeFromMaster(Container, HarveyConsts.GUID_HARVEY4, Numerator).CreateTasks();
				TaskBase.ProcessSlicedInUiThread(Container, task, OnError);
				
			} else if((template = PowerShapeModel.FindTemplateInLibrary(Container, HarveyConsts.GUID_HARVEY4)) != null)
			{
				var task = new TasksInsertPowerShapeFromShape(Container, template, Numerator, (range) => {}).CreateTasks();
				TaskBase.ProcessSlicedInUiThread(Container, task, OnError);
			} else
			{
				var task = new TasksInsertPowerShapeFromDefault(Container, HarveyConsts.GUID_HARVEY4, Numerator).CreateTasks();
				TaskBase.ProcessSlicedInUiThread(Container, task, OnError);
			}
    	}
	}
}
