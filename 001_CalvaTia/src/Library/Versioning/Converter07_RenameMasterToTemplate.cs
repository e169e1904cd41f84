/*
 * Renames the entry type TYPE_MASTERS to TYPE_TEMPLATE on every index entry, editing the index in
 * place. The match is an exact, case-sensitive string comparison; entries without a type attribute
 * or with another type are left alone, and LibraryPart data passes through.
 */
namespace CalvaTia.Library.Versioning
{
    using System.Xml.Linq;
    using CalvaTia.Library.Interfaces;
    using CalvaTia.Library.Models;
    using MelmeTor.Extensions;
    using MelmeTor.Logging;

    public class Converter07_RenameMasterToTemplate : IConverter
    {
        #region Public Methods

        public XElement Convert(XElement index)
        {
            foreach (var entry in index.Elements())
            {
                if (entry.HasAttribute(Consts.INDEX_TYPE) && entry.Attribute(Consts.INDEX_TYPE).Value == Consts.TYPE_MASTERS)
                {
                    entry.SetAttributeValue(Consts.INDEX_TYPE, Consts.TYPE_TEMPLATE);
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
