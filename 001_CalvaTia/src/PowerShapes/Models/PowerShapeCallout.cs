/*
 * Pairs a shape with newly created previous-state and next-state commands. The parameterless
 * constructor uses a test container and leaves the shape and both commands null.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PowerShapes.Commands;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.PowerShapes.Models
{
	public class PowerShapeCallout : ModelBase
    {
		public PowerShapeCallout() : base(Container.CreateTestContainer())
		{}

    	public PowerShapeCallout(Container container, Shape shape) : base(container)
        {
            Shape = shape;
            CommandPrevious = base.Container.Factory.Create<CommandToggleStatePrevious>(container);
            CommandNext = base.Container.Factory.Create<CommandToggleStateNext>(container);
        }
    	
        public Shape Shape { get; set; }

    	public CommandBase CommandPrevious { get; private set; }
    	
    	public CommandBase CommandNext { get; private set; }
    }
}
