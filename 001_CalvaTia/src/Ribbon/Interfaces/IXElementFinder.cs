/*
 * Returns the first matching element under a root, or null when there is none.
 */
using System.Xml.Linq;

namespace CalvaTia.Ribbon.Interfaces
{
	public interface IXElementFinder
	{
		XElement FirstOrDefault(XElement root);
	}
}
