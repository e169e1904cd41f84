/*
 * Turns index entries into the flat list of tree nodes the library document shows. Entries are
 * partitioned by the grouper selected in the grouping menu. Each partition becomes a
 * LibraryGrouping that is followed by its items or holds them, and CreateItem picks each item's
 * node class from the first entry of a cluster. A second Build overload makes bare groupings from
 * keys alone.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Extensions;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;


namespace CalvaTia.Library.Models {
    public class LibraryResultsBuilder {
        LibraryDocument libraryDocument;
        Container container;

        public LibraryResultsBuilder(Container container, LibraryDocument document) {
            Container = container;
            LibraryDocument = document;
        }

        public Container Container {
            set { container = value; }
            get { return container; }
        }

        public LibraryDocument LibraryDocument {
            set { libraryDocument = value; }
            get { return libraryDocument; }
        }

        public virtual IEnumerable<TreeNode> Build(IEnumerable<IndexEntry> entries, bool expanded, int numDuplicates) {
            List<TreeNode> result = new List<TreeNode>();
            // The duplicates node comes first, and because result is then non-empty, a separator
            // also precedes the first grouping.
            if (numDuplicates > 0) {
                result.Add(new LibraryMore(Container, LibraryDocument, numDuplicates));
            }
            ILibraryGrouper grouper = LibraryDocument.Commands.CommandByType<CommandGroupingTypeMenu>().SelectedGrouper;
            // Mandatory grouping keys with no entries are appended so their groupings still
            // appear, and all keys are sorted with the document's grouping comparer.
            foreach (var partition in (entries.GroupBy(a => grouper.CreateGroupingKey(a)).ConcatMissingKeys(LibraryDocument.MandatoryGroupingKeys)).OrderBy(a => a.Key, LibraryDocument.GroupingComparer)) {
                LibraryGrouping grouping = new LibraryGrouping(Container, LibraryDocument, partition.Key, true, null, grouper);
                if (result.Any() && LibraryDocument.VisibilityFeatures.IsShowingSeparators) {
                    result.Add(new LibrarySeparator(Container));
                }
                result.Add(grouping);
                IEnumerable<LibraryNode> items = ParseLibraryItems(partition);
                // When expanded, items follow their grouping as siblings in the flat result; when
                // collapsed, they become the grouping's children. Example: keys A and B, expanded,
                // separators shown and no duplicates gives GroupA, A's items, separator, GroupB,
                // B's items.
                if (expanded) {
                    grouping.IsExpanded.Value = true;
                    result.AddRange(items);
                }
                else {
                    grouping.AddNodeRange(items);
                }
            }
            return result;
        }

        public IEnumerable<LibraryNode> ParseLibraryItems(IEnumerable<IndexEntry> entries) {
            // A partition with no entries, such as an appended mandatory key, yields a single
            // LibraryEmpty node.
            if (entries.Any()) {
                IEnumerable<IndexEntry> grouped = entries.Where(a => !string.IsNullOrEmpty(a.GroupId));
                IEnumerable<IndexEntry> ungroup = entries.Except(grouped);

                // Entries sharing a GroupId form one item, ordered by GroupIndex, and these come
                // before one item per ungrouped entry; Except also drops repeated ungrouped
                // entries by IndexEntry equality.
                return grouped.GroupBy(a => a.GroupId).Select(g => g.OrderBy(e => e.GroupIndex)).Select(a => CreateItem(Container, LibraryDocument.ItemFeatures, a.ToArray())).ToArray().Concat(
                    ungroup.Select(a => CreateItem(Container, LibraryDocument.ItemFeatures, a)
                )).ToArray();
            }
            return new LibraryEmpty(Container).ToScalarArray();
        }

        public IEnumerable<TreeNode> Build(IEnumerable<object> groupings) {
            IIndex index = LibraryDocument.Library.Index;
            ILibraryGrouper grouper = LibraryDocument.Commands.CommandByType<CommandGroupingTypeMenu>().SelectedGrouper;
            // No items are added here, and unlike the entry-based overload these groupings are
            // built with false and the library index.
            return
                groupings.OrderBy(a => a, LibraryDocument.GroupingComparer).
                Select(a => new LibraryGrouping(Container, LibraryDocument, a, false, index, grouper)).ToArray();
        }

        public static LibraryItem CreateItem(Container container, LibraryItem.LibraryItemFeatures itemFeatures, IndexEntry entry) {
            return CreateItem(container, itemFeatures, entry.ToScalarArray());
        }

        public static LibraryItem CreateItem(Container container, LibraryItem.LibraryItemFeatures itemFeatures, IEnumerable<IndexEntry> entries) {
            // First throws on an empty sequence, so at least one entry is required. A GroupId
            // makes a deck, PowerPoint or Excel files and templates make a plain LibraryItem, and
            // anything else makes a slide.
            IndexEntry first = entries.First();
            if (!string.IsNullOrEmpty(first.GroupId)) {
                return new LibraryDeck(container, entries, itemFeatures);
            }
            if (first.Type == IndexEntryType.POWER_POINT_FILE || first.Type == IndexEntryType.POWER_POINT_TEMPLATE_FILE ||
                first.Type == IndexEntryType.EXCEL_FILE || first.Type == IndexEntryType.EXCEL_TEMPLATE_FILE) {
                return new LibraryItem(container, entries, itemFeatures);
            }
            return new LibrarySlide(container, entries, itemFeatures);
        }
    }
}
