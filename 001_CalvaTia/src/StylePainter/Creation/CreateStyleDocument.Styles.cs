using System.Collections.ObjectModel;

namespace CalvaTia.StylePainter.Creation
{
    public partial class CreateStyleDocument
    {
        /// <summary>
        /// Style names of the library's taxonomy template, filled by TaxonomySearchJob.
        /// </summary>
        public ObservableCollection<string> AvailableStyles { get; } = new ObservableCollection<string>();

        /// <summary>
        /// The inspector, under the name the taxonomy job uses.
        /// </summary>
        public NodeShape NodeShape
        {
            get { return Inspector; }
        }
    }
}
