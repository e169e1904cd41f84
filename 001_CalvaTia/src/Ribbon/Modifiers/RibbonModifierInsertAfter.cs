/*
 * Inserts fixed XML parts as following siblings of the first element the finder returns; with no
 * match nothing changes.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Ribbon.Interfaces;
using System.Xml.Linq;
using MelmeTor;

namespace CalvaTia.Ribbon.Modifiers
{
	public class RibbonModifierInsertAfter : IFinderBasedRibbonModifier
	{
		private IXElementFinder _finder;

		private IEnumerable<XElement> _xmlParts;

		public RibbonModifierInsertAfter(IXElementFinder finder, params XElement[] parts)
		{
			Finder = finder;
			XmlParts = parts;
		}

		public void Modify(XElement xml)
		{
			var found = Finder.FirstOrDefault(xml);
			if (found.IsNotNull()) {
				// AddAfterSelf needs a parent, so a finder that returns the root makes this throw.
				// Finder and XmlParts can both be replaced after construction.
				found.AddAfterSelf(XmlParts);
			}
		}

		public IXElementFinder Finder {
			get { return _finder; }
			set { _finder = value; }
		}

		public IEnumerable<XElement> XmlParts {
			get { return _xmlParts; }
			set { _xmlParts = value; }
		}
	}
}
