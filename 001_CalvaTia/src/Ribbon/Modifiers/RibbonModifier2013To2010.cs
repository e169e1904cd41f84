/*
 * Rewrites ribbon XML from the 2013 form toward 2010. Localized text conditions "2013 OR 2010"
 * become "2010 OR 2007", and fixed value maps are applied to the imageMso and control_type
 * attributes. The text it produces is the form RibbonModifier2010To2007 looks for, so that
 * modifier can run next.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using CalvaTia.Ribbon.Interfaces;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Application.Localization;
using CalvaTia.Ribbon.Models;

namespace CalvaTia.Ribbon.Modifiers
{
	public class RibbonModifier2013To2010 : IRibbonModifier
	{
		public RibbonModifier2013To2010()
		{
		}

		public void Modify(XElement xml)
		{
			ReplaceTextMarkup2013To2010(xml);
			ReplaceImageMso(xml);
			ReplaceIdQ(xml);
		}

		public void ReplaceTextMarkup2013To2010(XElement xml)
		{
			var attributesToChange = xml.Descendants().Append(xml)
				.SelectMany(a => a.Attributes());

			foreach (var attribute in attributesToChange) {
				if (LocalizedTextMarkup.IsLocalizedTextMarkup(attribute.Value) && attribute.Value.Contains("2013 OR 2010")) {
					attribute.Value = attribute.Value.Replace("2013 OR 2010", "2010 OR 2007");
				}
			}
		}

		public void ReplaceImageMso(XElement xml)
		{
			ReplaceButtonXname(xml, "imageMso", new Dictionary<string, string>() { { "MileStone", "CollapseAll" }});
		}

		public void ReplaceIdQ(XElement xml)
		{
			ReplaceButtonXname(xml, "control_type", new Dictionary<string, string>() { { "MileStone", "CollapseAll" }, { "Contract-Value", "EquationDecorationDropDown" }});
		}

		private static void ReplaceButtonXname(XElement xml, string xnameString, Dictionary<string, string> dict)
		{
			XName elementName = xnameString;
			var buttonsToCheck = xml.Descendants().Where(a=>a.Attribute(elementName)!=null);
			foreach(var button in buttonsToCheck) {
				// Every pair is tested against the current value, so a replacement equal to
				// another key could be replaced again. In the maps here "CollapseAll" and
				// "EquationDecorationDropDown" are not keys, so imageMso "MileStone" simply ends
				// as "CollapseAll".
				foreach (var kvp in dict) {
					if (button.Attribute(elementName).Value.Equals(kvp.Key)) {
						button.Attribute(elementName).Value = kvp.Value;
					}
				}
			}
		}
	}
}
