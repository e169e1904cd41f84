using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Jobs;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// The library view of one window. Its children are the results: with no search text and no
    /// filter the groupings of the whole library (filled when opened), else the index entries
    /// that match the search text and all filters, grouped by the selected grouper. Searches run
    /// on the library's search queue and the results replace the children on the UI thread.
    /// </summary>
    public class LibraryDocument : ComponentDocument
    {
        public static readonly string PREFERENCE_LIBRARY_TREE_VISIBLE = "LibraryTreeVisible";

        private Guid searchId;
        private readonly bool withCommands;

        public LibraryDocument(Container container, WindowContext context)
            : this(container, context, true, new LibraryItem.LibraryItemFeatures
            {
                IsSupportingCommands = true,
                IsSupportingDragNDrop = true,
                IsShowingLabel = true,
                SelectionType = SelectionType.MultiOrNone
            })
        {
        }

        /// <summary>
        /// Without withCommands the document gets no commands of its own; the caller adds them. With
        /// them, Init creates them once the document stands in its window context.
        /// </summary>
        public LibraryDocument(Container container, WindowContext context, bool withCommands, LibraryItem.LibraryItemFeatures itemFeatures)
            : base(container, context)
        {
            ItemFeatures = itemFeatures;
            VisibilityFeatures = new LibraryVisibilityFeatures();
            SearchText = new DocObj<string>(container, string.Empty);
            IsTreeVisible = DocFactory.CreatePref(container, PREFERENCE_LIBRARY_TREE_VISIBLE, true);
            NumItemsPerRow = new DocObj<int>(container, 3);
            IsShowingDuplicates = new DocObj<bool>(container, false);
            Filters = new TreeNode(container);
            GroupingKeys = new object[0];
            MandatoryGroupingKeys = new object[0];
            GroupingComparer = Comparer<object>.Default;
            Tree = new TreeRoot(container);
            this.withCommands = withCommands;
            SearchText.PropertyChanged += (sender, e) => UpdateSearch();
        }

        public override void Init()
        {
            base.Init();
            if (withCommands)
                InitCommands();
        }

        public override void InitCommands()
        {
            base.InitCommands();
            Commands.Add(Container.Factory.Create<CommandGroupingTypeMenu>(Container));
            Commands.Add(Container.Factory.Create<CommandFilterTypeMenu>(Container));
            Commands.Add(Container.Factory.Create<CommandUpdateLibrary>(Container));
        }

        public Library Library
        {
            get { return Container.ComponentByType<Library>(); }
        }

        public LibraryItem.LibraryItemFeatures ItemFeatures { get; set; }

        public LibraryVisibilityFeatures VisibilityFeatures { get; set; }

        public DocObj<string> SearchText { get; private set; }

        public DocObj<bool> IsTreeVisible { get; set; }

        /// <summary>
        /// The same switch as IsTreeVisible (set by name by the configurators).
        /// </summary>
        public DocObj<bool> IsLibraryTreeVisible
        {
            get { return IsTreeVisible; }
            set { IsTreeVisible = value; }
        }

        public DocObj<int> NumItemsPerRow { get; private set; }

        /// <summary>
        /// False leaves out of the results the entries equal to an earlier one.
        /// </summary>
        public DocObj<bool> IsShowingDuplicates { get; private set; }

        /// <summary>
        /// The active filters (IItemFilter nodes); a result must pass all of them.
        /// </summary>
        public TreeNode Filters { get; private set; }

        /// <summary>
        /// The keys of all groupings in the library for the selected grouper (see GroupingKeysJob).
        /// </summary>
        public IEnumerable<object> GroupingKeys { get; set; }

        /// <summary>
        /// Keys whose grouping is shown even when no result falls into it.
        /// </summary>
        public IEnumerable<object> MandatoryGroupingKeys { get; set; }

        public IComparer<object> GroupingComparer { get; set; }

        /// <summary>
        /// The folder tree of the library paths and their installed parts.
        /// </summary>
        public TreeRoot Tree { get; private set; }

        public void AddFilter(IItemFilter filter)
        {
            Filters.AddNode((TreeNode)filter);
            UpdateSearch();
        }

        /// <summary>
        /// Removes the item filters of that group, and the filters of that type when a type is
        /// given.
        /// </summary>
        public void RemoveFilter(object group)
        {
            var remove = Filters.Children.Where(f => (f is ItemFilter && Equals(((ItemFilter)f).Group, group)) || (group is Type && ((Type)group).IsInstanceOfType(f))).ToArray();
            if (remove.Any())
            {
                Filters.RemoveNodeRange(remove);
                UpdateSearch();
            }
        }

        public bool HasFilter(IItemFilter filter)
        {
            return Filters.Children.OfType<IItemFilter>().Contains(filter);
        }

        public void ClearFilter()
        {
            Filters.ClearNode();
            UpdateSearch();
        }

        /// <summary>
        /// One And filter of all active filters, or null when none is active.
        /// </summary>
        public FilterBase CreateFilter()
        {
            var filters = Filters.Children.OfType<IItemFilter>().Select(f => f.CreateFilter()).Where(f => f != null).ToArray();
            return filters.Any() ? new FilterNode(Container, filters) { Mode = FilterMode.And } : null;
        }

        /// <summary>
        /// Starts a new search; the results of an earlier one that is still running are dropped.
        /// The online content providers are asked as well when the document shows online search
        /// and the providers are enabled.
        /// </summary>
        public void UpdateSearch()
        {
            var id = Guid.NewGuid();
            searchId = id;
            var library = Library;
            library.SearchJobQueue.Enqueue(new SearchJob(this, id, SearchText.Value, CreateFilter()));
            if (VisibilityFeatures.IsShowingOnlineSearch && library.ContentProviders.IsEnabled.Value && !string.IsNullOrWhiteSpace(SearchText.Value))
                library.SearchJobQueue.Enqueue(new WebSearchJob(this, id));
        }

        public void UpdateTree()
        {
            var library = Library;
            new TreePartsAdapter(Container, Tree, library.Paths, library.Parts).UpdateTree();
        }

        /// <summary>
        /// Appends the results of an online search when they belong to the current search text.
        /// </summary>
        public void AddWebResultsPage(string searchText, IEnumerable<TreeNode> results)
        {
            if (searchText == SearchText.Value)
                AddNodeRange(results);
        }

        protected override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            if (Children.Count == 0)
                UpdateSearch();
        }

        private void ShowResults(Guid id, IEnumerable<TreeNode> results)
        {
            if (id != searchId)
                return;
            ClearNode();
            AddNodeRange(results);
        }

        /// <summary>
        /// One search of a library document.
        /// </summary>
        private class SearchJob : JobBase
        {
            public SearchJob(LibraryDocument document, Guid id, string text, FilterBase filter) : base(document.Container)
            {
                Document = document;
                Id = id;
                Text = text;
                Filter = filter;
                MustAlwaysRun = false;
            }

            public LibraryDocument Document { get; private set; }
            public Guid Id { get; private set; }
            public string Text { get; private set; }
            public FilterBase Filter { get; private set; }

            public override void RunCore()
            {
                var builder = new LibraryResultsBuilder(Container, Document);
                IEnumerable<TreeNode> results;
                if (string.IsNullOrWhiteSpace(Text) && Filter == null)
                {
                    new GroupingKeysJob(Document).RunCore();
                    results = builder.Build(Document.GroupingKeys);
                }
                else
                {
                    var entries = Document.Library.Index.Find(Text, Filter).ToArray();
                    var shown = Document.IsShowingDuplicates.Value ? entries : entries.Distinct().ToArray();
                    results = builder.Build(shown, true, entries.Length - shown.Length).ToArray();
                }
                Container.ComponentByType<WorkerThreadPool>().RunInUiThread(() => Document.ShowResults(Id, results), Logger.LogException, false, ToString());
            }
        }
    }
}
