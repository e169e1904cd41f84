/*
 * Carries content from an old XML document into a target document, which it changes in place.
 */
using System.Xml.Linq;

namespace CalvaTia.Common.Xml
{
	public interface IXmlImporter
	{
		void ImportOldDocument(XDocument source, XDocument target);
	}
}
