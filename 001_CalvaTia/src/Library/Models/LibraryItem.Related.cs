using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Index;

namespace CalvaTia.Library.Models {
	public partial class LibraryItem {
		/// <summary>
		/// The entries of the item besides the first one, which stands for the item (for example
		/// the other slides of a group).
		/// </summary>
		public IEnumerable<IndexEntry> RelatedEntries {
			get { return Entries.Skip(1); }
		}
	}
}
