/*
 * Changes the entry type TYPE_AGENDA to TYPE_TOC on every index entry, in place, using an exact
 * case-sensitive comparison. Entries with no type or another type stay as they are, and
 * LibraryPart data passes through unchanged.
 */
namespace CalvaTia.Library.Versioning
{
    using System.Xml.Linq;
    using CalvaTia.Library.Interfaces;
    using CalvaTia.Library.Models;
    using MelmeTor.Extensions;
    using MelmeTor.Logging;

    public class Converter09_RenameAgendaToTOC : IConverter
    {
        #region Public Methods

        public XElement Convert(XElement index)
        {
            foreach (var entry in index.Elements())
            {
                if (entry.HasAttribute(Consts.INDEX_TYPE) && entry.Attribute(Consts.INDEX_TYPE).Value == Consts.TYPE_AGENDA)
                {
                    entry.SetAttributeValue(Consts.INDEX_TYPE, Consts.TYPE_TOC);
                }
            }
            return index;
        }

        public LibraryPart Convert(LibraryPart part)
        {
            return part;
        }

        #endregion Public Methods
    }
}
