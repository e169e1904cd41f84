using CalvaTia.Library.Jobs;

namespace CalvaTia.Library.Models
{
    public partial class PathObserver
    {
        /// <summary>
        /// Queues the removal of a part whose package file is gone.
        /// </summary>
        public void SetPartMissing(ExtendedLibraryPart part)
        {
            this.Logger.Debug("Part missing: " + part.Part.Path.ID);
            this.Library.FileJobQueue.Enqueue(new UninstallPartJob(this.Library.Container, PartUninstallReason.FileDoesNotExist, part.Path, part.Part.Path, this.Library.Parts, this.Library.Index));
        }
    }
}
