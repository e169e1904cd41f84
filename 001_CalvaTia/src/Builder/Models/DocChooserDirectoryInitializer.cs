/*
 * Fills a chooser with one filter per subfolder found under a library root. RunAsync puts a search
 * job on the injected library's queue for entries whose path field matches Root, and the job hands
 * the results to OnFinished. OnFinished can first add a no-selection choice. It then extracts each
 * path's directory part with a regex built from Root, drops repeats, and adds the filters in title
 * order with display text from FolderNameToDisplayTextConverter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CalvaTia.Common.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Jobs;
using CalvaTia.Library.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using StringConstant = CalvaTia.StringDictionary.StringConstant;

namespace CalvaTia.Builder.Models
{
    public class DocChooserDirectoryInitializer : Base
    {
        private CalvaTia.Library.Library library;
        private string root;
        private bool hasNoSelection;
        private readonly DocObjChooser<ItemFilter> chooser;
        public DocChooserDirectoryInitializer(Container container, DocObjChooser<ItemFilter> chooser, string root, bool hasNoSelection)
            : base(container)
        {
            this.chooser = chooser;
            Root = root;
            HasNoSelection = hasNoSelection;
            // Fills the injected Library property, which RunAsync reads to reach the search queue
            // and to build the job.
            Container.ResolveDependencies(this);
        }

        public void RunAsync()
        {
            Library.SearchJobQueue.Enqueue(
                 Container.Factory.Create<EntrySearchJob>
                    (new object[] {Library,
                                   new FilterFieldString(
                                       Container,
                                       IndexEntry.FIELD_PATH, Root),
                                   new Action<IEnumerable<IndexEntry>>(OnFinished)
                                   }
                     )
                );

        }

        public void OnFinished(IEnumerable<IndexEntry> entries)
        {
            // The no-selection choice is added to the chooser before any folder choices.
            if(HasNoSelection)
            {
                AddNoSelection();
            }

            var regex = new Regex(string.Format(StringConstant.DirectoryExtractor, Root), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

            // Paths the regex does not match are dropped, and identical matched text yields one
            // filter, so many entries in the same folder produce a single choice.
            foreach (var filter in entries.Select(entry => regex.Match(entry.Path))
                                          .Where(match => match.Success)
                                          .Select(match => match.Value)
                                          .Distinct()
                                          .Select(path => new ItemFilter(Container, Icons.None, path))
                                          .OrderBy(item => item.Title))
            {
                Chooser.Add(FolderNameToDisplayTextConverter.Convert(filter.Title), filter);
            }
        }

        public void AddNoSelection()
        {
            // The root's display text, lowercased, becomes the argument of the formatted
            // no-selection title.
            var folderDisplayText = FolderNameToDisplayTextConverter.Convert(Root).ToLowerInvariant();
            var    displayText    = new LocalizedTextFormatted(string.Format(StringConstant.NoSelectionTitleNameTemplate,  StringConstant.Literal_ZeroArticle), folderDisplayText).ToString();
            // The no-selection filter has an empty path, a factory that returns null, and
            // BuilderFilterNode as its type.
            Chooser.Add(displayText, new ItemFilter(Container, Icons.None, string.Empty, () => null, typeof(BuilderFilterNode)));
        }

        [Inject]
        public CalvaTia.Library.Library Library
        {
            get { return library; }
            set { library = value; }
        }

        public string Root
        {
            get { return root; }
            set { root = value; }
        }

        public bool HasNoSelection
        {
            get { return hasNoSelection; }
            set { hasNoSelection = value; }
        }

        public DocObjChooser<ItemFilter> Chooser
        {
            get { return chooser; }
        }
    }
}
