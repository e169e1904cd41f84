using System.Linq;
using CalvaTia.Library.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Library.Jobs
{
   /// <summary>
   /// A job composed of several sub jobs
   /// </summary>
   public class TransactionJob : JobBase
   {
      public TransactionJob(Container container) : base(container)
      {
      }

      /// <summary>
      /// Runs the child jobs in order on the calling thread; children that are not jobs are
      /// skipped.
      /// </summary>
      public override void RunCore()
      {
         foreach (var job in Children.OfType<IJob>())
         {
            job.Run();
         }
      }
   }
}
