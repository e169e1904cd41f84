/*
 * Models a builder page that lists library items of given entry types found under one folder path,
 * with a child selection node and an optional filter tree. The constructor creates the library and
 * selection as children and wires the events. Library child changes recount the results, and each
 * recount refreshes the count text. Selection changes send a can-proceed message. Filter property
 * changes replace the library filter and recompute mandatory grouping keys.
 * UpdateFilterAvailability disables filter fields already present on the previous content page.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;

using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Extensions;
using MelmeTor.Application;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Resources;

using CalvaTia.Builder.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;

namespace CalvaTia.Builder.Models
{
    public partial class BuilderNodeContent : BuilderNodeBase, IEquatable<BuilderNodeContent>
    {       
        public IndexEntryType[] EntryTypes { get; set; }
        
        public SectionType SectionType { get; set; }

        public SelectionType SelectionType { get; set; }
        
        public string Folder { get; set; }

        public LibraryDocument Library { get; set; }

        public BuilderFilterNode Filter { get; set; }

        public BuilderNodeSelection Selection { get; set; }

        public DocObj<bool> IsShowingResults { get; set; }

        public DocObj<int> ResultsCount { get; set; }

        public DocObj<LocalizedText> ResultsCountText { get; set; }

        public string ResultsItemDescription { get; set; }

        public CommandBase CommandShowResults { get; set; }
        
        public BuilderNodeContent(Container container, string id, IndexEntryType entryType, SectionType sectionType, SelectionType selectionType, string folder, BuilderFilterNode filter = null, IComparer<object> groupingComparer = null, string resultsItemDescription = null)
            : this (container, id, entryType.ToScalarArray(), sectionType, selectionType, folder, filter, groupingComparer, resultsItemDescription)
        {
        }
               
        public BuilderNodeContent(Container container, string id, IndexEntryType[] entryTypes, SectionType sectionType, SelectionType selectionType, string folder, BuilderFilterNode filter = null, IComparer<object> groupingComparer = null, string resultsItemDescription = null) : base (container, id)
        {
            // These assignments must come first, because CreateLibrary reads EntryTypes and
            // SelectionType, and CreateSelection reads Library.
            EntryTypes     = entryTypes;
            SectionType    = sectionType;
            SelectionType  = selectionType;
            Folder         = folder;
                  
            Library = CreateLibrary(folder, groupingComparer);

            AddNode(Library);

            Selection = CreateSelection();

            AddNode(Selection);

            // Both single modes get a single-selection controller over this node's library items,
            // but IsAtLeastOne is set only for Single.
            if (SelectionType == SelectionType.Single || SelectionType == SelectionType.SingleOrNone)
            {
                new TreeNodeSingleSelectionController<LibraryItem>(container, this)
                {
                   IsAtLeastOne = SelectionType == SelectionType.Single
                };
            }

            Filter = filter;
            
            if (Filter.IsNotNull())
            {
                Filter.PropertyChanged += OnFilterChildPropertyChanged;
            }

            // IsShowingResults starts true when resultsItemDescription is null, empty or
            // whitespace, and false when a description is given.
            IsShowingResults      = new DocObj<bool>(container, string.IsNullOrWhiteSpace(resultsItemDescription));
            ResultsCount          = new DocObj<int>(container);
            ResultsCountText      = new DocObj<LocalizedText>(container);
            ResultsItemDescription = resultsItemDescription;
            
            CommandShowResults    = Container.Factory.Create<CommandBuilderShowResults>(Container, this, resultsItemDescription);
           
            ResultsCount.PropertyChanged += OnResultsCountPropertyChanged;
        }


        private void OnFilterCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {           
            // Any change to the library's child collection recounts its LibraryItem children.
            UpdateResultsCount();           
        }

        private void OnSelectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A message is raised because CanProceed depends on whether the selection has
            // children.
            OnMessage(new TreeNodeMessageCanProceedChanged(this));
        }

        private void OnResultsCountPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateResultsCountText();
        }

        private void OnFilterChildPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The library filter is rebuilt first, then the grouping keys are recomputed from the
            // same filter fields.
            UpdateFilter();
            OnFilterChildPropertyChanged();
        }
                   
        private void OnFilterChildPropertyChanged()
        {      
            // Only choosers flagged as mandatory grouping keys whose Value exceeds 1 become
            // subfolder groupings, keyed by the chooser's Key and labelled with ValueStr. A
            // chooser with Value 1 is dropped and one with Value 2 is kept. The result replaces
            // the previous array each time.
            Library.MandatoryGroupingKeys = Filter.AllChildren()
                .OfType<BuilderFilterField>()
                .Where   (a => a.ChooserT.IsMandatoryGroupingKey)
                .Select  (a => a.ChooserT)
                .Where   (a => a.Value > 1)
                .Select  (a => new LibraryGroupingSubfolder(Container, a.Key.ToString(), a.ValueStr))
                .ToArray ();
        }

        /// <summary>
        /// The tag parameter is the folder; it becomes a search term on the index path field, and
        /// an item filter for EntryTypes narrows the results further.
        /// </summary>
        public LibraryDocument CreateLibrary(string tag, IComparer<object> groupingComparer)
        {
            // Items are shown without commands, drag and drop, labels or tooltip content, and they
            // follow this page's selection type.
            LibraryItem.LibraryItemFeatures libraryItemFeatures = new LibraryItem.LibraryItemFeatures()
            {
                IsSupportingCommands  = false,
                IsSupportingDragNDrop = false,
                IsShowingLabel        = false,
                SelectionType         = SelectionType,
                ToolTipTargetName     = nameof(BuilderNodeContent),
                ToolTipInformationFactory = new ToolTipInformationFactoryEmpty()
            };

            LibraryDocument library = Container.Factory.Create<LibraryDocument>(
                new object[] { Container, null, false, libraryItemFeatures }
            );
                        
            library.Commands.Add(
                new CalvaTia.Library.Commands.CommandGroupingTypeMenu(
                    Container, 
                    grouper: new LibraryGrouperSubfolder(Container)
                )
            );

            library.VisibilityFeatures.IsShowingSeparators = true;

            library.NumItemsPerRow.Value = 6;
            library.IsTreeVisible.Value  = false;
            
            library.AddFilter(new ItemFilterFactory().CreateFilter(Container, EntryTypes));
            library.GroupingComparer = groupingComparer;
            library.SearchText.Value = SearchTermBuilder.Build(IndexEntry.FIELD_PATH, tag);
         
            library.Children.CollectionChanged += OnFilterCollectionChanged;
                        
            return library;
        }

        public BuilderNodeSelection CreateSelection()
        {
            BuilderNodeSelection selection = new BuilderNodeSelection(Container, Library, SelectionType);
            
            selection.Children.CollectionChanged += OnSelectionCollectionChanged;
            
            return selection;
        }
        
        public virtual void UpdateResultsCount()
        {
            // Only LibraryItem children are counted; other child node types add nothing.
            ResultsCount.Value = Library.ChildrenOfType<LibraryItem>().Count();
        }

        public virtual void UpdateFilter()
        {
            // The previous BuilderNodeFilter-typed filter is removed before the new one is added,
            // so repeated filter edits replace filters rather than stack them.
            Library.RemoveFilter(typeof(BuilderFilterNode));
            Library.AddFilter(Filter.CreateFilter());
        }

        public void UpdateResultsCountText()
        {                     
            // Example: a count of 12 with description d formats Translations.BuilderResultsCount
            // with 12 and d; a null description is passed through as is.
            ResultsCountText.Value = new LocalizedTextFormatted(Translations.BuilderResultsCount, ResultsCount.Value, ResultsItemDescription);
        }

        public void UpdateFilterAvailability()
        {
            if (Filter.IsNotNull())
            {
                // PrevWhere finds the nearest earlier BuilderNodeContent, so when a node is found
                // the cast below cannot yield null, because the predicate matched only that type.
                var thisIndex     = this.PrevWhere(a => a is BuilderNodeContent);
                var prevPage      = thisIndex as BuilderNodeContent;

                // Without a previous content page, or with no filter on it, the previous field set
                // is empty, so every field of this page is enabled.
                var prevFields    = thisIndex.IsNotNull() && prevPage.Filter.IsNotNull()
                    ? prevPage.Filter.AllChildren().OfType<BuilderFilterField>()
                    : Enumerable.Empty<BuilderFilterField>();

                var thisFields    = Filter.AllChildren().OfType<BuilderFilterField>();
                // Intersect uses field equality, so a field counts as shared when an equal field
                // exists on the previous page; shared fields are disabled and the rest enabled.
                var sharedFields  = thisFields.Intersect(prevFields);

                foreach (var field in thisFields)
                {
                    field.IsEnabled.Value = !sharedFields.Contains(field);
                }
            }
        }

        public override bool CanProceed()
        {
            // Example: with SelectionType Single and an empty selection this returns false; any
            // other selection type needs only the base result.
            return base.CanProceed() && (SelectionType != SelectionType.Single || Selection.Children.Any());
        }


        public override bool Equals(object obj)
        {
            return this.Equals(obj as BuilderNodeContent);
        }

        /// <summary>
        /// Default object equality method.
        /// </summary>
        /// <param name="other"> The other object. </param>
        /// <returns> True if the objects are equal; otherwise, false. </returns>
        public bool Equals(BuilderNodeContent other)
        {
            // Adds entry types, section and selection types, the IsShowingResults value, the
            // results description and the folder to the base comparison; a null other fails the
            // base check before any field here is read.
            return base.Equals(other) 
                && EntryTypes        .AreEqual(other.EntryTypes)               
                && SectionType       .AreEqual(other.SectionType)              
                && SelectionType     .AreEqual(other.SelectionType)
                && IsShowingResults  .Value.AreEqual(other.IsShowingResults.Value)
                && ResultsItemDescription.AreEqual(other.ResultsItemDescription)
                && Folder.AreEqual(other.Folder)
                ;
        }

        /// <summary>
        /// Hash function.
        /// </summary>
        /// <returns> A hash value. </returns>
        public override int GetHashCode()
        {
            // Hashes a subset of the compared fields, leaving out IsShowingResults and the
            // description; Folder goes through SafeGetHashCode because the constructor accepts any
            // folder value.
            return base.GetHashCode() ^ 
                EntryTypes          .GetHashCode() ^
                SectionType         .GetHashCode() ^
                SelectionType       .GetHashCode() ^
                Folder.SafeGetHashCode()
                ;
        }
    }
}
