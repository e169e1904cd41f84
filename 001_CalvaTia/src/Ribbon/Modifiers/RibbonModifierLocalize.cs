/*
 * Replaces each localized text markup attribute value with its resolved text, escaped as a ribbon
 * label.
 */
using System.Linq;
using MelmeTor.Model;
using CalvaTia.Ribbon.Models;
using System.Xml.Linq;
using CalvaTia.Ribbon.Interfaces;
using MelmeTor.Application.Localization;
using MelmeTor;
using MelmeTor.Extensions;

namespace CalvaTia.Ribbon.Modifiers
{
	public class RibbonModifierLocalize : IRibbonModifier
	{
		public RibbonModifierLocalize()
		{
		}

		public void Modify(XElement xml)
		{
			// Only descendants are scanned, so attributes on the root element stay unlocalized;
			// values change while the lazy query runs, which leaves the tree shape intact.
			var localizedStuff = xml.Descendants()
				.SelectMany(e => e.Attributes())
				.Where(attribute => LocalizedTextMarkup.IsLocalizedTextMarkup(attribute.Value));

			foreach (var attribute in localizedStuff) {
				var localized = LocalizedTextMarkup.Parse(attribute.Value).ToString();
				attribute.Value = RibbonXmlUtils.EscapeLabel(localized);
			}
		}
	}
}
