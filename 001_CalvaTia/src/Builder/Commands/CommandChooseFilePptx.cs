/*
 * Asks the user for a PPTX save location, offering a default file name and directory from
 * PresentationSaveUtils, and writes the chosen path into a DocObj passed in by the caller, so any
 * code holding that same DocObj sees the choice.
 */
using System.Linq;
using CalvaTia.SaveAndSend.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;

namespace CalvaTia.Builder.Commands {
	public class CommandChooseFilePptx : CommandCustomBase {
		public CommandChooseFilePptx (Container container, DocObj<string> path) : base(container, new LocalizedText ("Choose PPTX File"), IconId.Empty) {
			Path = path;
		}

		protected override void ExecuteCore (object parameter) {
			var path = Container.Factory.Create<FileDialogChooser> ().ChooseWritePPTX (PresentationSaveUtils.DefaultName (Container, Enumerable.Empty<int> ()),
			                                                                            PresentationSaveUtils.DefaultDirectory (Container));
			// A null result leaves the previous Path value as it was.
			if (path.IsNotNull ())
				Path.Value = path;
		}

		public DocObj<string> Path { get; set; }
	}
}
