/*
 * Fills in an ID for each index entry that lacks one, computing it with PartPath from the entry's
 * root folder, root and path attributes. The index is edited in place, and LibraryPart data is
 * returned untouched.
 */
namespace CalvaTia.Library.Versioning
{
    using System.Xml.Linq;
    using CalvaTia.Library.Index;
    using CalvaTia.Library.Interfaces;
    using IConverter = CalvaTia.Library.Interfaces.IConverter;
    using CalvaTia.Library.Models;
    using MelmeTor.Extensions;
    using MelmeTor.Logging;
    using MelmeTor.Model;

    public class Converter05_FixId : IConverter
    {
        #region Public Methods

        public XElement Convert(XElement index)
        {
            foreach (var entry in index.Elements())
            {
                if (!entry.HasAttribute(Consts.INDEX_ID))
                {
                    // Precondition: each entry without an ID must carry all three attributes,
                    // because Attribute returns null for a missing one and reading Value then
                    // throws NullReferenceException.
                    var path = new PartPath(
                        entry.Attribute(Consts.INDEX_ROOT_FOLDER).Value,
                        entry.Attribute(Consts.INDEX_ROOT).Value,
                        entry.Attribute(Consts.INDEX_PATH).Value);

                    entry.AddAttribute(Consts.INDEX_ID, path.ID);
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
