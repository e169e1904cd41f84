/*
 * Offers an update-agenda node for a presentation only when it contains a shape of type
 * ShapeType.Agenda. AddCommand creates the update command on first use, targets it at that shape
 * and registers it with the container. After the command executes, this rule raises a Drop event.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Rules.Abstract;
using CalvaTia.TableOfContent.Commands;

namespace CalvaTia.Proofing.Rules
{
	public partial class RuleUpdateAgenda : RuleProcessor
	{
		public ICommand CommandUpdateAgenda { private get; set; }

		/// <summary>
		/// Get nodes for UI unit presentation
		/// </summary>
		public override IEnumerable<TreeNode> GetNodes(object input)
		{
			ShapeWrapper shape = (input as IPresentation)
				.AllShapes
				.OfType<ShapeWrapper>()
				.FirstOrDefault(s => s.Type == ShapeType.Agenda);

            // At most one node is yielded, because only the first agenda shape is used.
            if (MelmeTor.Utils.IsNotNull(shape) && AddCommand(shape))
                yield return GetNode(input as IPresentation);

			yield break;
		}

		private bool AddCommand(IShape shape)
		{
			// A command already stored here is reused, so it keeps its first Target, and the
			// Executed handler is attached only once.
			if (CommandUpdateAgenda is CommandUpdateAgenda == false)
			{
				CommandUpdateAgenda = new CommandUpdateAgenda(Container, Identifier)
				{
					Target = shape
				};

				Container.Commands.Add(CommandUpdateAgenda as CommandUpdateAgenda);

				CommandUpdateAgenda.OnEvents(CommandEvents.Executed, delegate { Event(SourceEvents.Drop, this, null); });
            }

			return CommandUpdateAgenda != null;
		}
	}
}
