/*
 * Shows the library document and then narrows its list to one index entry type. After the base
 * command has run, any existing filter is cleared and a single filter for Type, built by the item
 * filter factory, is added.
 */
namespace CalvaTia.Library.Commands
{
    using System;
    using Common.Commands;
    using Index;
    using CalvaTia.Library.Models;
    using MelmeTor;
    using MelmeTor.Application.Localization;
    using MelmeTor.Model;

    public class CommandShowLibraryType : CommandShowComponent<LibraryDocument>
    {
        private IndexEntryType m_type;

        public CommandShowLibraryType(Container container, IndexEntryType type, IconId iconId)
            : this(container, type, new LocalizedText(CommandTitle(type)), iconId)
        {
        }

        public CommandShowLibraryType(Container container, IndexEntryType type, LocalizedText title, IconId iconId)
            : base(container, title, iconId)
        {
            Type = type;

            AfterCommandExecuted += OnAfterCommandExecuted;
        }

        /// <summary>
        /// Appends the enum name, so Slide gives "CommandShowLibraryTypeSlide", the text the
        /// shorter constructor passes to LocalizedText.
        /// </summary>
        public static string CommandTitle(IndexEntryType type)
        {
            return "CommandShowLibraryType" + type;
        }

        public IndexEntryType Type
        {
            get
            {
                return m_type;
            }

            set
            {
                m_type = value;
            }
        }

        public void OnAfterCommandExecuted(object sender, EventArgs e)
        {
            var libraryDocument = Container.ComponentByType<LibraryDocument>();
            // Does nothing when the container holds no library document.
            if (libraryDocument.IsNotNull()) {
                libraryDocument.ClearFilter();
                libraryDocument.AddFilter(new CalvaTia.Library.Models.ItemFilterFactory().CreateFilter(Container, Type));
            }
        }
    }
}
