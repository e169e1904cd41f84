/*
 * Converts a library index XML element and a library part, and returns the converted values.
 */
using System.Xml.Linq;
using CalvaTia.Library.Models;

namespace CalvaTia.Library.Interfaces
{
	public interface IConverter
	{
		XElement Convert(XElement index);
		LibraryPart Convert(LibraryPart part);
	}
}
