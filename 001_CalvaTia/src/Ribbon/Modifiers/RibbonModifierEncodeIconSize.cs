/*
 * Marks large icons in command ids. For an element whose forceLargeImage attribute has the value
 * "forceLargeImage", the id is parsed into a CommandPath, its Size is set to Large and the id is
 * written back. Buttons, split buttons and toggle buttons are changed directly, a marked
 * dynamicMenu passes the mark to its first direct button, and a marked toggleButton passes it to
 * every button inside it. Buttons selects elements by local name in the default namespace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using System.Xml.Linq;
using CalvaTia.Ribbon.Interfaces;
using MelmeTor;

namespace CalvaTia.Ribbon.Modifiers
{
	public class RibbonModifierEncodeIconSize : IRibbonModifier
	{
		public RibbonModifierEncodeIconSize()
		{
		}

		public void Modify(XElement xml)
		{
			// Every marked element must carry an id attribute, otherwise reading its Value throws.
			foreach (var button in Buttons(xml, true).ToArray()) {
				var forceLargeImageAttribute = button.Attribute("forceLargeImage");
				if (forceLargeImageAttribute.IsNotNull() && forceLargeImageAttribute.Value == "forceLargeImage") {
					var command = new CommandPath(button.Attribute("id").Value);
					command.Size = CommandPath.IconSize.Large;
					button.SetAttributeValue("id", command.ToString());
				}
			}

			foreach (var dropDown in xml.Descendants(XName.Get("dynamicMenu", xml.GetDefaultNamespace().NamespaceName)).ToArray()) {
				var forceLargeImageAttribute = dropDown.Attribute("forceLargeImage");
				if (forceLargeImageAttribute.IsNotNull() && forceLargeImageAttribute.Value == "forceLargeImage") {
					// First throws if the menu has no direct button, splitButton or toggleButton
					// child.
					var firstButton = Buttons(dropDown, false).First();
					var command = new CommandPath(firstButton.Attribute("id").Value);
					command.Size = CommandPath.IconSize.Large;
					firstButton.SetAttributeValue("id", command.ToString());
				}
			}

			foreach (var toggleButton in xml.Descendants(XName.Get("toggleButton", xml.GetDefaultNamespace().NamespaceName)).ToArray()) {
				var forceLargeImageAttribute = toggleButton.Attribute("forceLargeImage");
				if (forceLargeImageAttribute.IsNotNull() && forceLargeImageAttribute.Value == "forceLargeImage") {
					foreach (var button in Buttons(toggleButton, true)) {
						var command = new CommandPath(button.Attribute("id").Value);
						command.Size = CommandPath.IconSize.Large;
						button.SetAttributeValue("id", command.ToString());
					}
				}
				var largeImageAttribute = toggleButton.Attribute("forceLargeImage");
				if (largeImageAttribute.IsNotNull() && largeImageAttribute.Value == "forceLargeImage") {
					var command = new CommandPath(toggleButton.Attribute("id").Value);
					command.Size = CommandPath.IconSize.Large;
					toggleButton.SetAttributeValue("id", command.ToString());

				}
			}
		}

		/// <summary>
		/// Results come grouped by name: buttons, then split buttons, then toggle buttons. A menu
		/// holding a splitButton followed by a button therefore yields the button first.
		/// </summary>
		public IEnumerable<XElement> Buttons(XElement xml, bool recurse)
		{
			if (recurse) {
				return xml.Descendants(XName.Get("button", xml.GetDefaultNamespace().NamespaceName))
					.Concat(xml.Descendants(XName.Get("splitButton", xml.GetDefaultNamespace().NamespaceName)))
					.Concat(xml.Descendants(XName.Get("toggleButton", xml.GetDefaultNamespace().NamespaceName)));
			}
			return xml.Elements(XName.Get("button", xml.GetDefaultNamespace().NamespaceName))
				.Concat(xml.Elements(XName.Get("splitButton", xml.GetDefaultNamespace().NamespaceName)))
					.Concat(xml.Elements(XName.Get("toggleButton", xml.GetDefaultNamespace().NamespaceName)));
		}
	}
}
