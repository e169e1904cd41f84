/*
 * Lazily enumerates the agenda settings' boolean switches: TOC, TOCShowsSubsections and Dividers
 * first, then the entries of FieldsOnOff in their order.
 */
using System.Collections.Generic;
using MelmeTor.Model;

namespace CalvaTia.Agenda.Models
{
	public partial class AgendaSettings : TreeNode
	{
		public IEnumerable<DocObj<bool>> AllFieldsOnOff
		{
			get
			{
				yield return TOC;
				yield return TOCShowsSubsections;
				yield return Dividers;
				foreach (var enabled in FieldsOnOff)
					yield return enabled;
			}
		}
	}
}
