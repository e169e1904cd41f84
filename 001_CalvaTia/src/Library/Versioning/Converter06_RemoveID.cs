/*
 * Strips the ID attribute from every index entry that has one and returns the same, edited
 * element. In the chain it runs right after the converter that fills IDs in, so indexes leave this
 * step with no stored IDs; LibraryPart data passes through unchanged.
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

    public class Converter06_RemoveID : IConverter
    {
        #region Public Methods

        public XElement Convert(XElement index)
        {
            foreach (var entry in index.Elements())
            {
                if (entry.HasAttribute(Consts.INDEX_ID))
                {
                    entry.Attribute(Consts.INDEX_ID).Remove();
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
