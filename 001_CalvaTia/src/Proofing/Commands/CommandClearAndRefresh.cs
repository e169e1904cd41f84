/*
 * Clears both the input and output trees of the proofing document, then runs the document's
 * "checkAllSlides" command with no parameter, so the results are rebuilt from scratch.
 */
using CalvaTia.Proofing.Models;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Proofing.Commands
{
	public class CommandClearAndRefresh : CommandCustomBase
	{
		public CommandClearAndRefresh(Container container, ProofingDocument proofer) : base(container, new IconId("Refresh"))
		{
			ProofingDocument = proofer;
		}


		protected override void ExecuteCore(object parameter)
		{
			ProofingDocument.RootInput.ClearNode();
			ProofingDocument.RootOutput.ClearNode();
			ProofingDocument.Commands["checkAllSlides"].Execute(null);
		}


		private ProofingDocument ProofingDocument { get; set; }
	}
}
