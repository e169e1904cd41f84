/*
 * Adds fixed XML parts as children of the first element the finder returns; with no match the tree
 * is left unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Ribbon.Interfaces;
using System.Xml.Linq;
using MelmeTor;

namespace CalvaTia.Ribbon.Modifiers
{
	public class RibbonModifierInsert : IFinderBasedRibbonModifier
	{
		private IXElementFinder _finder;

		private IEnumerable<XElement> _xmlParts;

		public RibbonModifierInsert(IXElementFinder finder, params XElement[] parts)
		{
			Finder = finder;
			XmlParts = parts;
		}

		public void Modify(XElement xml)
		{
			var found = Finder.FirstOrDefault(xml);
			if (found.IsNotNull()) {
				// LINQ to XML copies an element that already has a parent, so a second Modify adds
				// copies rather than moving the parts.
				found.Add(XmlParts);
			}
		}

		public IXElementFinder Finder {
			get { return _finder; }
			set { _finder = value; }
		}

		public IEnumerable<XElement> XmlParts {
			get { return _xmlParts; }
			private set { _xmlParts = value; }
		}
	}
}
