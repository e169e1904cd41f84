/*
 * Shared base for commands that change the inner margins of selected text frames. Execution is
 * allowed only in slide, layout or slide master view with shapes selected; ExecuteCore gathers the
 * selected TextFrame2 objects and hands them to the subclass's Apply, and both shown subclasses
 * end in SetMargin.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;

namespace CalvaTia.Productivity.Commands
{
	public abstract class CommandTextBoxMarginBase : CommandCustomBase
	{
		public CommandTextBoxMarginBase(Container container, IconId icon)
			: base(container, icon)
		{
			ExecuteConditions = new SelectedShapesCondition(Container, this).ToScalarArray();
		}

		protected override bool CanExecuteCore(object value)
		{
			return Container.ComponentByType<PptApi.PptApi>().Application.IsSlideOrLayoutOrSlideMasterViewActive();
		}

		protected override void ExecuteCore(object value)
		{
			TextFrame2[] textframes = Container.ComponentByType<PptApi.PptApi>().Application.SelectedTextFrame2s().ToArray();

			// Apply is skipped when the gathered array fails IsValid.
			if (textframes.IsValid())
				Apply(textframes);
		}

		public virtual void SetMargin(IEnumerable<TextFrame2> targets, Margins margins)
		{
			foreach (TextFrame2 textFrame in targets)
			{
				textFrame.MarginLeft = margins.Left;
				textFrame.MarginTop = margins.Top;
				textFrame.MarginRight = margins.Right;
				textFrame.MarginBottom = margins.Bottom;
			}
		}

		public abstract void Apply(IEnumerable<TextFrame2> targets);
	}
}
