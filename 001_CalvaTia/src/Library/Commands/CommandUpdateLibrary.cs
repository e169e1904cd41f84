/*
 * Queues an UpdateLibraryJob on the library's file job queue. Execute returns once the job is
 * enqueued, and the update itself runs from that queue.
 */
namespace CalvaTia.Library.Commands
{
    using Jobs;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    public class CommandUpdateLibrary : CommandCustomBase
    {
        public CommandUpdateLibrary(Container container) : base(container, new IconId(1580181820))
        {
        }

        protected override void ExecuteCore(object param)
        {
            Container.ComponentByType<CalvaTia.Library.Library>().FileJobQueue.Enqueue(Container.Factory.Create<UpdateLibraryJob>(Container));
        }
    }
}
