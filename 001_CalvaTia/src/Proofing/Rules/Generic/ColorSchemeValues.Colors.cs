using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules.Generic
{
	public partial class ColorSchemeValues
	{
		/// <summary>
		/// The value of SetColors for colours that are added to every theme palette of the
		/// document.
		/// </summary>
		public const string COLORS_DOCUMENT_ADDITIONAL = "DocumentAdditional";

		/// <summary>
		/// Which palette colours the values stand for, e.g. COLORS_DOCUMENT_ADDITIONAL.
		/// </summary>
		[SerializeAttribute]
		public string SetColors { get; set; }
	}

	public partial class Values
	{
		/// <summary>
		/// True when the values hold colours and every one of them is among the given colours.
		/// </summary>
		public bool IsMatch(IEnumerable<Color> colors)
		{
			var own = Items.OfType<Color>().ToArray();
			var given = colors.ToArray();
			return own.Any() && own.All(c => given.Contains(c));
		}
	}
}
