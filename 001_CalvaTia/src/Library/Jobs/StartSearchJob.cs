/*
 * A job that asks the LibraryDocument in each of the library's window contexts to refresh its
 * search. It is marked to run on the UI thread and to log how long it takes.
 */
using CalvaTia.Library.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Debugging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Jobs
{
   public class StartSearchJob : JobBase
   {
      public StartSearchJob(Library library) : base(library.Container)
      {
         Library = library;
         // Jobs with MustAlwaysRun false can be discarded by queue clearing such as
         // UpdateLibraryJob's RemoveAll.
         MustAlwaysRun = false;
      }

      [RunInUiThread]
      [LogDuration]
      public override void RunCore()
      {
         foreach (var windowContext in Library.WindowManagement.WindowContexts)
         {
            windowContext.Components.ComponentByType<LibraryDocument>().UpdateSearch();
         }
      }

      public Library Library { get; set; }
   }
}
