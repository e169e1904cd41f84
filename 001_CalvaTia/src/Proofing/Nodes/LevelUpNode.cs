/*
 * Represents an output node that tells the user that the warning-level filter hides checks, and
 * offers a command that relaxes the filter to a higher level. The constructor builds the message,
 * details and tooltip texts from the level numbers and the count it is given. It creates a
 * continue command bound to the next level, gives that command Space and Enter hotkeys, and adds
 * it to the node's Commands. The node also acts as its own navigator content, with the navigator
 * built by a shared LevelUpNavigatorFactory instance.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Commands;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Warnings;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Nodes
{
	public class LevelUpNode: OutputNode, INavigatorContent
	{
		private CommandBase commandContinue;
		private LocalizedText message;
		private object details;
		
		
		private LocalizedText toolTip;
		private DocObj<Icons> icon;
		private DocObj<LocalizedText> iconDescription;
		private bool isNavigatable;

		/// <summary>
		/// Builds the node on a test container with no texts, icon or command set, so every
		/// property stays null or false.
		/// </summary>
		public LevelUpNode()
			: base(Container.CreateTestContainer())
		{
		}
		
		public LevelUpNode(Container container, int currentLevel, int nextLevel, int numWarnings) : base(container)
		{
			// The suffix is empty for zero or one warning and "n" for two or more, and it is
			// filled into the {1} and {3} slots of the texts below.
			var s = numWarnings > 1 ? "n" : string.Empty;
			Message = new LocalizedText("Geen controles voldoen aan het filter.");
			Details  = new LocalizedTextFormatted("{0} controle{1} wordt verborgen door het filter. Klik om het filter te versoepelen en ze te tonen.", numWarnings, s);
			ToolTip = new LocalizedTextFormatted("Niveau {0} toont alleen controles op niveau <= {1}. {2} controle{3} wordt nu verborgen door het filter - klik om te versoepelen.", currentLevel, nextLevel, numWarnings, s);
			Icon = new DocObj<Icons>(Container, Icons.None);
			// The icon description shares the tooltip's text object instead of building a separate
			// one.
			IconDescription = new DocObj<LocalizedText>(Container, ToolTip);
			// The int level is cast to WarningLevels, so the command carries the level the filter
			// will be raised to when it runs.
			CommandContinue = container.Factory.Create<CommandWarningContinue>(container, this, (WarningLevels) nextLevel);
			CommandContinue.Hotkeys = new[] { new Hotkey(Modifiers.NONE, Keys.SPACE), new Hotkey(Modifiers.NONE, Keys.ENTER) };
			Commands.Add(CommandContinue);
			// The node is its own navigator content, so navigation reads the message, details and
			// command from this instance.
			NavigatorContent = this;
			IsNavigatable = true;
			NavigatorFactory = Singleton<LevelUpNavigatorFactory>.Instance;
		}

		public CommandBase CommandContinue
		{
			get { return commandContinue; }
			set { commandContinue = value; }
		}

		public LocalizedText Message
		{
			get { return message; }
			set { message = value; }
		}

		public object Details
		{
			get { return details; }
			set { details = value; }
		}




		public LocalizedText ToolTip
		{
			get { return toolTip; }
			private set { toolTip = value; }
		}

		public DocObj<Icons> Icon
		{
			get { return icon; }
			private set { icon = value; }
		}

		public DocObj<LocalizedText> IconDescription
		{
			get { return iconDescription; }
			private set { iconDescription = value; }
		}

		public bool IsNavigatable
		{
			get { return isNavigatable; }
			private set { isNavigatable = value; }
		} 
		
	}
}
