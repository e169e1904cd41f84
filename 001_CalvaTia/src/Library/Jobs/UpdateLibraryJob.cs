/*
 * Refreshes the library's queued file work when it has online paths. It first removes every queued
 * job whose MustAlwaysRun is false. It then enqueues the parts' uninstall jobs and, after them,
 * the paths' crawl jobs.
 */
using MelmeTor.Model;
using MelmeTor;
using System.Linq;
using System;
using CalvaTia.Library.Models;
using MelmeTor.Debugging;

namespace CalvaTia.Library.Jobs
{
   public class UpdateLibraryJob : JobBase
   {
      /// <summary>
      /// This constructor leaves Library unset, so it must be assigned before RunCore runs.
      /// </summary>
      public UpdateLibraryJob() : base(Container.CreateTestContainer())
      {
         MustAlwaysRun = false;
      }

      public UpdateLibraryJob(Container container) : base(container)
      {
         Library = container.ComponentByType<Library>();
         MustAlwaysRun = false;

         // These checks fail at construction with InvalidOperationException, so a library that
         // lacks any of these members never reaches RunCore.
         ThrowUtils.ThrowIfNull<InvalidOperationException>(Library.FileJobQueue, "Missing Library.FileJobQueue");
         ThrowUtils.ThrowIfNull<InvalidOperationException>(Library.Paths, "Missing Library.Paths");
         ThrowUtils.ThrowIfNull<InvalidOperationException>(Library.Parts, "Missing Library.Parts");
         ThrowUtils.ThrowIfNull<InvalidOperationException>(Library.Index, "Missing Library.Index");
      }

      public Library Library { get; set; }

      [LogDuration]
      public override void RunCore()
      {
         if (Library.Paths.HasOnlinePaths())
         {
            // Clearing first keeps stale optional jobs from running next to the newly queued
            // uninstall and crawl jobs.
            Library.FileJobQueue.RemoveAll(job => !job.MustAlwaysRun);
            Library.FileJobQueue.EnqueueRange(Library.Parts.CreateUninstallJobs());
            Library.FileJobQueue.EnqueueRange(Library.Paths.CreateCrawlJobs());
         }
      }

      public Action<LibraryPaths, UpdateLibraryJob> ErrorHandler { get; set; }
   }
}
