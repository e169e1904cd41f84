/*
 * Builds the alignment component's settings tree. Decode yields one productivity node holding, in
 * order, a command that opens the alignment manual, a boolean for the compatibility-mode
 * preference, and a nested stack-options node whose single entry edits the default stack gap.
 */
using System.Collections.Generic;
using CalvaTia.Common.Colorize2.Models;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Processors;
using CalvaTia.Common.UI;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.Common.Xml;
using CalvaTia.In.Vom.Bus;
using CalvaTia.Library.Models;
using CalvaTia.Library.Processors;
using CalvaTia.Proofing.Nodes;
using CalvaTia.TextViewer.Processors;
using CalvaTia.WindowManagement.Models;
using CalvaTia.TemplateChanger.Processors;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Model.Commands.Commands.Shapes;
using MelmeTor.Math;
using MelmeTor.Model.Commands.Commands.Slides;
using CalvaTia.Alignment.Commands.Order;
using CalvaTia.CustomLayout.Processors;
using CalvaTia.Library.Index;
using CalvaTia.Library.Tasks;
using CalvaTia.Proofing.Rules;
using CalvaTia.Ribbon;
using CalvaTia.Settings.Models;
using CalvaTia.TemplateChanger.Tasks;
using CalvaTia.CustomLayout.Balloons;
using CalvaTia.Support.Commands;
using CalvaTia.PptApi.Models;
using CalvaTia.Proofing;
using CalvaTia.Common.UI.DragAndDrop;
using CalvaTia.Support;
using WindowManagement = CalvaTia.WindowManagement.Models.WindowManagement;

namespace CalvaTia.Alignment
{
	public partial class Alignment : Component
	{
		/// <summary>
		/// As a lazy iterator, the nodes and the manual command are created only when a caller
		/// enumerates the result, and they are created again on each enumeration.
		/// </summary>
		protected override IEnumerable<TreeNode> Decode()
		{
			// Each preference key is paired with the component member that holds its value; the
			// outer node passes true and the stack node passes false.
			yield return Settings.CreateNodeWithManual(SETTING_PRODUCTIVITY, true,
				Container.Factory.Create<CommandShowManual>(Container, "https://extend.evvotix.com/manual/#_alignment"),
				Settings.CreateBool(PREFERENCE_THINK_CELL_COMPATIBILITY_MODE, ThinkCellCompatibilityMode),
				Settings.CreateNode(Native.LOC_SLIDE_PROOF_OPTIONS_ALIGNMENT_STACK, false,
					Settings.CreateData(PREFERENCE_STACK_GAP_DEFAULT, AlignmentStackDefaultGapChooser)
			   ));
		}
	}
}
