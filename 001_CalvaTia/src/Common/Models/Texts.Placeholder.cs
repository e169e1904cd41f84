using System.Collections.Generic;
using System.Linq;
using CalvaTia.Placeholder.Commands;
using CalvaTia.Placeholder.Models;
using MelmeTor.Application.Localization;

namespace CalvaTia.Common.Models {
    public partial class Texts {
        /// <summary>
        /// The starting texts of the shapes that the add-in inserts.
        /// </summary>
        public static IEnumerable<ITextPlaceholder> All {
            get { return new[] { typeof(CommandInsertTextBox) }.Select(type => new DefaultTextPlaceholder(DefaultText(type))); }
        }

        /// <summary>
        /// The prompts that PowerPoint shows in empty placeholders, by their text ids.
        /// </summary>
        public static IEnumerable<ITextPlaceholder> PpTextPlaceholders {
            get { return new[] { "Click to add title", "Click to add text", "Click to add subtitle" }.Select(id => new DefaultTextPlaceholder(new LocalizedText(id))); }
        }
    }
}
