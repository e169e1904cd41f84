/*
 * Opens a margin dialog for the selected text frames, pre-filled with their shared margins, and
 * applies the confirmed values to the same frames through SetMargin.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Alignment.UI;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Productivity.Commands
{
	public class CommandTextBoxMarginDialog : CommandTextBoxMarginBase
	{
		public CommandTextBoxMarginDialog(Container container) : base(container, CommandBaseExtensions.IconId<CommandTextBoxMarginDialog>())
		{
		}

		public override void Apply(IEnumerable<TextFrame2> targets)
		{
			MarginDialog content = new MarginDialog(Container, DefaultMargins(targets), margins => SetMargin(targets, margins));
			Container.ComponentByType<ViewRegistry>()
				.Show(new MessageBoxModel(Container, new LocalizedText(LocalizationKeys.SetMargin), new LocalizedText(LocalizationKeys.MarginDescription), content, content.Commands));
		}

		public static Margins DefaultMargins(IEnumerable<TextFrame2> targets)
		{
			Margins[] targetMargins = targets.Select(tf => new Margins(tf.MarginLeft, tf.MarginTop, tf.MarginRight, tf.MarginBottom)).ToArray();

			// Grouping relies on Margins equality: three frames with identical margins form one
			// group and that value is returned; mixed margins, or no targets at all, yield a
			// default Margins.
			return targetMargins.GroupBy(a => a).Count() == 1 ? targetMargins.First() : new Margins();
		}
	}
}
