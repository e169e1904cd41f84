/*
 * A hyperlink command that also sends a license request in the background before it executes. The
 * request runs on the worker thread pool, so the hyperlink does not wait for it, and any exception
 * is passed to Logger.LogException.
 */
using MelmeTor.Application.Limitations;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Threading;

namespace CalvaTia.Configuration.TELNOVIA
{
    public class TELNOVIACommandRequestLicense : CommandHyperlink
    {
        public TELNOVIACommandRequestLicense()
            : this(Container.CreateTestContainer())
        {
        }

        public TELNOVIACommandRequestLicense(Container container)
            : base(container, "Click here to request license")
        {
            Container = container;
            BeforeCommandExecuted += OnHyperlinkLaunching;
        }

        private void OnHyperlinkLaunching(object sender, System.EventArgs e)
        {
            // Request license for current serial
            Container.ComponentByType<WorkerThreadPool>().RunAsync(
                () =>
                    {
                        var l = Container.Factory.Create<LicenseServiceClient3>(Container);
                        l.RequestLicense(l.CreateArgs());
                    },
                () => { },
                Logger.LogException, string.Format("{0}&id={1}", "http://meldatra.us/license_services/license_request.php?mode=request", "9110280b-7ab6-41b1-8088-b9d8445f2989"));
        }
    }
}
