using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using MelmeTor.Model;

namespace CalvaTia.Builder.Models
{
    /// <summary>
    /// How the generator inserts the slides picked in this step.
    /// </summary>
    public partial class BuilderNodeContent
    {
        private DocObj<bool> slideMasterOnly;
        private DocObj<bool> allLayouts;
        private DocObj<bool> layout;

        /// <summary>The first picked template of this step, or null when it offers none.</summary>
        public IndexEntry TemplateEntry()
        {
            return PickedEntries().FirstOrDefault(entry => entry.Type == IndexEntryType.Template);
        }

        /// <summary>The first entry picked in this step, or null when nothing is picked.</summary>
        public IndexEntry SourceEntry()
        {
            return PickedEntries().FirstOrDefault();
        }

        private System.Collections.Generic.IEnumerable<IndexEntry> PickedEntries()
        {
            return Selection.Children.OfType<LibraryItem>().Where(item => item.Entries != null).SelectMany(item => item.Entries);
        }

        // The load options start off: the slides take the destination's design.
        public DocObj<bool> SlideMasterOnly { get { return slideMasterOnly ?? (slideMasterOnly = new DocObj<bool>(Container, false)); } }
        public DocObj<bool> AllLayouts { get { return allLayouts ?? (allLayouts = new DocObj<bool>(Container, false)); } }
        public DocObj<bool> Layout { get { return layout ?? (layout = new DocObj<bool>(Container, false)); } }

        public ImageHints ImageFormatting { get; set; } = ImageHints.Default;
    }
}
