/*
 * Runs PowerPoint's built-in picture crop command through PptApi. The command is allowed only when
 * the current selection includes at least one picture shape.
 */
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
	public class CommandCropPicture: CommandCustomBase
	{
		public CommandCropPicture()
			: this(Container.CreateTestContainer())
		{
		}

		public CommandCropPicture(Container container)
			: base(container, new IconId(Constants.ICONS_FILE, 39))
		{
			// Fills the injected PptApi property, which the precondition and the execute step both
			// call.
			Container.ResolveDependencies(this);
			ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();
		}

		protected override bool ExecutePrecondition(object value)
		{
			return PptApi.SelectedShapes().Any(it => it.IsOfType(MsoShapeType.msoPicture));
		}

		protected override void ExecuteCore(object value)
		{
			PptApi.ExecuteMso(MsoIds.PictureCrop);
		}

		[Inject] public PptApi.PptApi PptApi { get; set; }
	}
}
