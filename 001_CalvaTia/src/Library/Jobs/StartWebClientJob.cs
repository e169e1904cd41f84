/*
 * A job that creates a WebClient and starts its service, logging how long that takes.
 */
using CalvaTia.Library.Models;
using MelmeTor.Debugging;
using MelmeTor.Os;

namespace CalvaTia.Library.Jobs
{
   public class StartWebClientJob : JobBase
   {
      public StartWebClientJob(Library library) : base(library.Container)
      {
         Library = library;
         // Set to true so that clearing non-mandatory jobs keeps this one.
         MustAlwaysRun = true;
      }

      [LogDuration]
      public override void RunCore()
      {
         new WebClient().StartService();
      }

      public Library Library { get; set; }
   }
}
