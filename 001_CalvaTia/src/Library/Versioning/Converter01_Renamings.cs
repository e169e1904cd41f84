namespace CalvaTia.Library.Versioning
{
    using System.Xml.Linq;
    using MelmeTor.Extensions;
    using CalvaTia.Library.Interfaces;
    using CalvaTia.Library.Models;

    /// <summary>
    /// Benennt die Einträge und Attribute des Index auf ihre neuen Namen um.
    /// </summary>
    public class Converter01_Renamings : IConverter
    {
        #region methods

        /// <summary>
        /// Konvertiert den Index.
        /// </summary>
        /// <param name="index">
        /// Der Quellindex.
        /// </param>
        /// <returns>
        /// Der umbenannte Index.
        /// </returns>
        public XElement Convert(XElement index)
        {
            // Builds a new index rather than editing the source; only the version attribute and
            // the attributes listed below are carried over.
            var newIndex = new XElement(Index.CollectionName);
            newIndex.AddCopyIfExisting(index, Index.VersionAttr);

            foreach (var entry in index.Elements())
            {
                // Every entry becomes an "e" element, whatever its old element name.
                var newEntry = new XElement("e");
                // Only the old template type name is mapped to the new one; any other "t" value is
                // copied as it is.
                newEntry.AddMappedCopyIfExisting(entry, "t", _ => (_ == "Library.Index.TemplateIndexEntry") ? Index.TemplateEntryTypeName : _);
                // Old long attribute names are renamed to their short forms; attributes that are
                // missing stay missing.
                newEntry.AddRenamedAttributeIfExisting(entry, "Type", Index.TemplateEntryTypeAttr);
                newEntry.AddRenamedAttributeIfExisting(entry, "Sections", "s");
                newEntry.AddRenamedAttributeIfExisting(entry, "SectionName", "sn");
                newEntry.AddCopyIfExisting(entry, "n");
                newEntry.AddRenamedAttributeIfExisting(entry, "LayoutHintingEnabled", "le");
                newEntry.AddCopyIfExisting(entry, "l");
                newEntry.AddCopyIfExisting(entry, "k");
                newEntry.AddCopyIfExisting(entry, "r");
                newEntry.AddCopyIfExisting(entry, "c");
                newIndex.Add(newEntry);
            }

            return newIndex;
        }

        /// <summary>
        /// Konvertiert den Bibliotheksteil (keine Veränderungen).
        /// </summary>
        /// <param name="part">
        /// Der Quell-Part.
        /// </param>
        /// <returns>
        /// Der Quell-Part, der nicht verändert wird.
        /// </returns>
        public LibraryPart Convert(LibraryPart part)
        {
            // This step only changes the index; library parts pass through unchanged.
            return part;
        }

        #endregion
    }
}
