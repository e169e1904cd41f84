using System;
using System.Net;
using MelmeTor.Application.Deployment;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace MelmeTor.Application.Info
{
    /// <summary>
    /// Reads the version listing at ListingUrl on a worker thread and, when it offers a version
    /// newer than the running one, hands that entry to OnUpdatePresent on the UI thread. A failed
    /// download is logged and reports nothing.
    /// </summary>
    public class MsiUpdateCheck : Base
    {
        public MsiUpdateCheck(Container container, string listingUrl, Action<MsiVersionListing.Entry> onUpdatePresent)
            : base(container)
        {
            ListingUrl = listingUrl;
            OnUpdatePresent = onUpdatePresent;
        }

        public string ListingUrl { get; private set; }
        public Action<MsiVersionListing.Entry> OnUpdatePresent { get; private set; }

        public void CheckAndUpdateAsync()
        {
            MsiVersionListing.Entry newer = null;
            Container.ComponentByType<WorkerThreadPool>().RunAsync(
                () => newer = MsiVersionListing.Parse(Download(ListingUrl)).NewestAbove(CurrentVersion()),
                () =>
                {
                    if (newer != null && OnUpdatePresent != null)
                        OnUpdatePresent(newer);
                },
                ex => Logging.Logger.LogException(ex, "MsiUpdateCheck"),
                "MsiUpdateCheck.CheckAndUpdateAsync");
        }

        protected virtual string Download(string url)
        {
            using (var client = new System.Net.WebClient())
            {
                return client.DownloadString(url);
            }
        }

        private static ulong CurrentVersion()
        {
            return ReferenceEquals(AppInfo.CurrentVersion, null) ? 0 : AppInfo.CurrentVersion.AssemblyVersion;
        }
    }
}
