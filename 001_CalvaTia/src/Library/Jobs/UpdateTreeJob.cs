/*
 * A job that asks the LibraryDocument in each of the library's window contexts to rebuild its
 * tree. It is marked to run on the UI thread and to log how long it takes.
 */
using CalvaTia.Library.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Debugging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Jobs
{
   public class UpdateTreeJob : JobBase
   {
      public UpdateTreeJob(Library library) : base(library.Container)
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
            windowContext.Components.ComponentByType<LibraryDocument>().UpdateTree();
         }
      }

      public Library Library { get; set; }
   }
}
