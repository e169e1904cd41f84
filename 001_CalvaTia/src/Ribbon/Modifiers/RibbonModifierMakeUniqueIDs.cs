using System;
using System.Linq;
using MelmeTor;
using System.Xml.Linq;
using MelmeTor.Extensions;
using CalvaTia.Ribbon.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Ribbon.Modifiers
{
	/// <summary>
	/// Makes sure all ids are unique XML names.
	/// </summary>
	public class RibbonModifierMakeUniqueIDs : IRibbonModifier
	{
		public RibbonModifierMakeUniqueIDs()
		{
		}
		public void Modify(XElement xml)
		{
			// Grouping is by exact id string; elements without an id are left as they are.
			var idsAndCounts = xml.Descendants().Where(a => a.Attribute("id").IsNotNull()).GroupBy(a => a.Attribute("id").Value).ToArray();

			foreach (var idAndCount in idsAndCounts) {
				// A unique id keeps its value, so existing references to it still match.
				if (idAndCount.Count() > 1) {
					var count = 0;
					foreach (var el in idAndCount) {
						// Duplicates are numbered from zero in document order, for example "Copy"
						// twice becomes "Copy" + separator + "0" and "Copy" + separator + "1".
						el.SetAttributeValue("id", string.Format("{0}{1}{2}", idAndCount.Key, CommandPath.UNIQUENESS_SEPARATOR, count));
						count++;
					}
				}
			}
			// The host takes only XML names as ids: a command id with spaces or '>' ("Insert >> Oval") is
			// encoded, and Container.CommandById decodes it.
			foreach (var attribute in xml.Descendants().Select(a => a.Attribute("id")).Where(a => a.IsNotNull()))
				attribute.Value = System.Xml.XmlConvert.EncodeLocalName(attribute.Value);
		}
	}
}
