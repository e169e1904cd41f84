/*
 * Reuses the library listing command with the PowerShape entry type, an "Others" label and the
 * shape icon; it adds no behaviour of its own.
 */
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.PowerShapes.Commands
{
	// Shows the PowerShape entries of the library.
	public class CommandHarveyShowOthers : CommandShowLibraryType
	{
		public CommandHarveyShowOthers(Container container) : base(container, IndexEntryType.PowerShape, new LocalizedText("Others"), new IconId("shape"))
		{
		}
	}
}
