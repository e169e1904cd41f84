/*
 * Changes the given ribbon XML in place; Modify returns nothing.
 */
using System.Xml.Linq;

namespace CalvaTia.Ribbon.Interfaces
{
	public interface IRibbonModifier
	{
		void Modify(XElement xml);
	}
}
