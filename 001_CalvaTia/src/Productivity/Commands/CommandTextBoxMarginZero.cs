/*
 * Applies a default-constructed Margins to every selected text frame, the same value the margin
 * dialog starts from when margins differ.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
	public class CommandTextBoxMarginZero : CommandTextBoxMarginBase
	{
		public CommandTextBoxMarginZero(Container container) : base(container, CommandBaseExtensions.IconId<CommandTextBoxMarginZero>())
		{
		}

		public override void Apply(IEnumerable<TextFrame2> targets)
		{
			SetMargin(targets, new Margins());
		}
	}
}
