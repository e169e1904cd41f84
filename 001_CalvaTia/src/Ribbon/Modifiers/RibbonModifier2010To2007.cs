/*
 * Downgrades ribbon XML to the 2007 form in place. Modify runs six steps over the same tree: it
 * switches the namespace to the 2007 one, rewrites localized text conditions and turns
 * CopySplitButton into SplitButton. It then removes Agenda items, the font dialog container and
 * contextMenus elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Ribbon.Models;
using CalvaTia.Ribbon.Interfaces;
using System.Xml.Linq;
using MelmeTor.Extensions;
using MelmeTor;
using MelmeTor.Application.Localization;

namespace CalvaTia.Ribbon.Modifiers
{
	public class RibbonModifier2010To2007 : IRibbonModifier
	{
		public RibbonModifier2010To2007()
		{
		}

		public void Modify(XElement xml)
		{
			ChangeNamespace(xml);
			ReplaceTextMarkup2010By2007(xml);
			ReplaceCopySplitButton(xml);
			RemoveAgendaFeatures(xml);
			RemoveFontDialog(xml);
			RemoveContextMenus(xml);
		}

		public void ChangeNamespace(XElement xml)
		{
			xml.ChangeNamespace(RibbonXmlUtils.NAMESPACE_2007);
		}

		public void ReplaceTextMarkup2010By2007(XElement xml)
		{
			// Descendants leaves out the root, so the root is appended to cover its own
			// attributes; only markup values containing "2010 OR 2007" change.
			var attributesToChange = xml.Descendants().Append(xml)
				.SelectMany(a => a.Attributes());

			foreach (var attribute in attributesToChange) {
				if (LocalizedTextMarkup.IsLocalizedTextMarkup(attribute.Value) && attribute.Value.Contains("2010 OR 2007")) {
					attribute.Value = attribute.Value.Replace("2010 OR 2007", "2007 AND THBwTwA");
				}
			}
		}

		public void ReplaceCopySplitButton(XElement xml)
		{
			var buttonsToCheck = xml.Descendants().Where(a=>a.Attribute("control_type")!=null && a.Attribute("control_type").Value.Equals("CopySplitButton"));
			foreach(var button in buttonsToCheck) {
				button.Attribute("control_type").Value = "SplitButton";
			}
		}

		public void RemoveAgendaFeatures(XElement xml)
		{
			// ToArray takes a snapshot before removal, since removing nodes during a lazy
			// Descendants walk would disturb it; "Agenda" matches as a case-sensitive substring of
			// the id.
			foreach (var button in xml.Descendants().Where(a=>a.Attribute("id")!=null && a.Attribute("id").Value.Contains("Agenda")).ToArray()) {
				button.Remove();
			}
		}

		public void RemoveFontDialog(XElement xml)
		{
			foreach (var button in xml.Descendants().Where(a=>a.Attribute("propertySheet")!=null && a.Attribute("propertySheet").Value.Equals("TmplFontOther"))) {
				button.Parent.Remove();
				// Only the parent of the first match is removed, and stopping here keeps the lazy
				// query from running on over the changed tree.
				break;
			}
		}
		
		public void RemoveContextMenus(XElement xml)
		{
			foreach (var menu in xml.Descendants().Where(a=>a.Name.LocalName=="contextMenus").ToArray()) {
				menu.Remove();
			}
		}
	}
}
