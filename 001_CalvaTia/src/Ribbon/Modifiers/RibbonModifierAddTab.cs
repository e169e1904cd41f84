/*
 * Appends tab definitions from a loader to the first customUI tabs element, calling the loader
 * again on every Modify.
 */
using System;
using System.Linq;
using CalvaTia.Ribbon.Interfaces;
using System.Xml.Linq;
using CalvaTia.Ribbon.Models;
using MelmeTor;

namespace CalvaTia.Ribbon.Modifiers
{
	public class RibbonModifierAddTab : IRibbonModifier
	{
		private Func<XElement> _loadXml;

		public RibbonModifierAddTab(Func<XElement> loader)
		{
			_loadXml = loader;
		}

		public void Modify(XElement xml)
		{
			var container = xml.Descendants(RibbonXmlUtils.NAMESPACE_CUSTOMUI + "tabs").FirstOrDefault();
			if (container.IsNotNull()) {
				// Only the children of the loaded root are added, not the root itself; without a
				// tabs element nothing happens.
				container.Add(LoadXml().Elements());
			}
		}

		public Func<XElement> LoadXml {
			get { return _loadXml; }
		}
	}
}
