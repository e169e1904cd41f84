/*
 * Gives every index entry that has no shape-ID attribute the value IndexEntry.SHAPE_ID_DEFAULT,
 * editing the index in place and returning the same element. Entries that already carry a shape ID
 * keep it, and LibraryPart data passes through unchanged.
 */
namespace CalvaTia.Library.Versioning
{
    using System.Xml.Linq;
    using CalvaTia.Library.Index;
    using CalvaTia.Library.Interfaces;
    using CalvaTia.Library.Models;
    using MelmeTor.Extensions;
    using MelmeTor.Logging;

    public class Converter04_ShapeId : IConverter
    {
        #region Public Methods

        public XElement Convert(XElement index)
        {
            foreach (var entry in index.Elements())
            {
                if (!entry.HasAttribute(Consts.INDEX_SHAPE_ID))
                {
                    entry.AddAttribute(Consts.INDEX_SHAPE_ID, IndexEntry.SHAPE_ID_DEFAULT);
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
