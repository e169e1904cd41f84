/*
 * Counts warning nodes in the output tree by warning code, then writes the totals into the first
 * slide shape whose text begins with a fixed word. Each code must be non-empty and exactly four
 * characters long; otherwise an exception stops the count before any text is written.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CalvaTia.Common.Attributes;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Nodes;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.UI;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using System;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Commands
{
	public class CommandExpectationWriter : CommandCustomBase
	{
		public CommandExpectationWriter(Container container, ProofingDocument proofingDocument) : base(container)
		{
			ProofingDocument = proofingDocument;
		}


		protected override void ExecuteCore(object parameter)
		{
			var counters = new Dictionary<string, int>();
			foreach (var node in ProofingDocument.RootOutput.AllChildren().OfType<WarningNode>())
			{
				string code = node.CheckProcessor.Config.WarningCode;
				if (string.IsNullOrEmpty(code))
				{
					throw new Exception("Empty warning code");
				}
				if (code.Length != 4)
				{
					throw new Exception(string.Format("Warning code should be 3 characters long. Existing code: '{0}'", code));
				}
				if (!counters.ContainsKey(code))
				{
					counters[code] = 0;
				}
				// The first time a code is seen it is set to 0, so the increment gives 1; for
				// example, codes A001, A001, B002 give A001→2 and B002→1.
				counters[code]++;
			}
			var shape = ProofingDocument.RootInput.SlideShapes.FirstOrDefault(item =>
				item.HasTextFrame &&
				!string.IsNullOrEmpty(item.TextFrame.Text) &&
				item.TextFrame.Text.StartsWith("Досягнень", StringComparison.CurrentCultureIgnoreCase));
			if (shape.IsNotNull())
			{
				// Joins the "count code" pairs with "; ", for example "…2 A001; 1 B002"; with no
				// warnings, only the prefix word remains.
				shape.TextFrame.Text = "Досягнень" + 
					string.Join("; ", counters.Select(x => x.Value.ToString() + " " + x.Key));
			}
		}


		public ICommand Command { get; private set; }


		public ProofingDocument ProofingDocument { get; private set; }
	}
}
