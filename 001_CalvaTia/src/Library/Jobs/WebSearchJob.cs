/*
 * Runs an online search through the library's content providers and shows the results as a web
 * results page of the document. The search text is copied when the job is built, so later edits to
 * the document's search box do not change what this job looks for. After the checks pass, the
 * library's in-progress flag is set, the provider results are turned into result nodes, and adding
 * the page is handed to the UI thread.
 */
using System;
using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Debugging;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Jobs
{
   public class WebSearchJob : JobBase
   {
      public WebSearchJob() : base(Container.CreateTestContainer())
      {
      }

      public WebSearchJob(LibraryDocument libraryDocument, Guid groupId) : base(libraryDocument.Container)
      {
         LibraryDocument = libraryDocument;
         // The text is captured now rather than read in RunCore.
         SearchText = libraryDocument.SearchText.Value;
         GroupId = groupId;
         MustAlwaysRun = false;
      }

      public LibraryDocument LibraryDocument { get; set; }

      /// <summary>
      /// Looked up in the document's container on each access instead of being stored.
      /// </summary>
      public Library Library { get { return LibraryDocument.Container.ComponentByType<Library>(); } }

      public string SearchText { get; set; }

      [LogDuration]
      public override void RunCore()
      {
         var filters = LibraryDocument.Filters.Children.OfType<IItemFilter>().ToArray();
         // Blank or whitespace-only text ends the job before any flag is set or any search is
         // made.
         if (string.IsNullOrWhiteSpace(SearchText))
         {
            return;
         }

         // With no filters the search proceeds. If there are filters, it proceeds only when one of
         // the ItemFilters has a Title equal to the Picture entry type's name.
         if (filters.OfType<IItemFilter>().Any())
         {
            if (filters.OfType<ItemFilter>().None(a => a.Title.Equals(IndexEntryType.Picture.ToString())))
            {
               return;
            }
         }
         
         Library.IsSearchInProgress.Value = true;
         var results = Library.ContentProviders.Search(SearchText);
         var nodeResults = Container.Factory.Create<LibraryResultsBuilder>(Container, LibraryDocument).Build(results, true, 0);

         // The page is added on the UI thread, and any exception there is passed to
         // Logger.LogException. The search text is passed into the callback so the page can be
         // labelled with it.
         Container.ComponentByType<WorkerThreadPool>().RunInUiThread(
            () =>
            {
               LibraryDocument.AddWebResultsPage(SearchText, nodeResults);
            },
            Logger.LogException, 
            false, 
            string.Format(
               Localized.SearchForResultsSuccess,
               Localized.Online,
               Localized.SearchPanelTitle)
         );
      }
   }
}
