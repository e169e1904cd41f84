/*
 * Integration tests that start the add-in's components in a container the way the add-in starts
 * them, then check licence-limited commands, analytics requests, window contexts and the update
 * check. LocalService stands in for the remote services on the loopback address: it serves text by
 * path and records every request as path, authorization and body. The components work on worker
 * threads, so the tests poll, through LocalService.WaitFor for requests and the local WaitFor for
 * state, rather than assert at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CalvaTia.Limitations.Models;
using MelmeTor.Application.Analytics;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Preferences;
using MelmeTor.Os;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using MelmeTor.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Container = MelmeTor.Model.Container;
using Limitations = CalvaTia.Limitations.Limitations;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>An HTTP endpoint on this machine: answers with the text given for a path (else empty) and records every request.</summary>
    sealed class LocalService : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Maps a request's absolute path to the text returned for it, and the listener thread
        /// reads it on every request.
        /// </summary>
        public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
        /// <summary>
        /// Shared between the listener thread and the test thread, so both lock on the list itself
        /// whenever they touch it.
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        public string Url { get; private set; }

        public LocalService()
        {
            // Listening on port 0 lets the system pick a free port, and the probe is stopped so
            // that HttpListener can take that port; a listener prefix has to end with a slash.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // A background thread does not keep the test process alive, and once Dispose closes
            // the listener, GetContext throws and the empty catch ends the loop.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = listener.GetContext();
                        string text, body = new StreamReader(c.Request.InputStream).ReadToEnd();
                        // A request is recorded as, for example, /v1/track, the Authorization
                        // header (empty when absent) and the body, each separated by a space.
                        lock (Requests) Requests.Add(c.Request.Url.AbsolutePath + " " + c.Request.Headers["Authorization"] + " " + body);
                        // A path with no entry is answered with an empty body.
                        byte[] data = Encoding.UTF8.GetBytes(Files.TryGetValue(c.Request.Url.AbsolutePath, out text) ? text : "");
                        c.Response.OutputStream.Write(data, 0, data.Length);
                        c.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Polls every 50 ms for about ten seconds and returns the first matching request, or null
        /// if none arrives in time.
        /// </summary>
        public string WaitFor(Func<string, bool> match)
        {
            for (int i = 0; i < 200; i++, Thread.Sleep(50))
                lock (Requests) if (Requests.Any(match)) return Requests.First(match);
            return null;
        }

        public void Dispose() { listener.Close(); }
    }

    public class FrameworkEventsTests
    {
        /// <summary>
        /// The add-in's licence, analytics, window and alignment components over a stand-in host with two selected
        /// boxes, started as SlideProof starts them, with preferences in memory: a registered user holding the
        /// serial given (none: a first start), a refused licence service; the boxes are selected after the start.
        /// Connect is made over this container.
        /// </summary>
        static global::CalvaTia.Connect Start(Func<Serial> serial, string analyticsUrl, out Shape[] boxes)
        {
            var app = new Application();
            Slide slide = app.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            boxes = new[] { slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 150, 200, 100), slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 340, 180, 150, 120) };
            boxes[0].TextFrame.TextRange.Text = "First box";
            boxes[1].TextFrame.TextRange.Text = "Second box";

            AppInfo.Init(typeof(global::CalvaTia.Connect).Assembly);                    // SlideProof's first steps
            Singleton<ClassLoader>.Instance.Init(typeof(global::CalvaTia.Connect).Assembly);
            SlideProofFeatures.Init();
            var container = new Container();
            var prefs = new AppPreferences(container, new PreferencesMemory());
            // The email setting makes the user a registered one, and with no serial the start
            // counts as a first start.
            prefs.Set(Limitations.PREFERENCE_EMAIL, "user@example.org");
            if (serial != null) prefs.Set(Limitations.PREFERENCE_SERIAL, serial().ToString());
            prefs.Set(SegmentIO.PREFERENCE_SERVICE_URL, analyticsUrl);
            container.Components.AddNode(prefs);
            // Every attempt to create the licence client throws as if the connection were refused,
            // so no licence service is ever reached.
            container.Factory.Resolvers[typeof(LicenseServiceClient3)] = args => { throw new System.ServiceModel.EndpointNotFoundException("refused"); };
            container.Components.AddNode(new WorkerThreadPool(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.UiHub.UiHub>(container));
            container.Components.AddNode(container.Factory.Create<Limitations>(container));
            var analytics = new global::CalvaTia.Analytics.Analytics(container);
            analytics.Init("writekey", true);                                            // SlideProof.InitAnalytics
            container.Components.AddNode(analytics);
            container.Components.AddNode(container.Factory.Create<CrashDetection>(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.PptApi.PptApi>(container, app));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.WindowManagement.WindowManagement>(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.Alignment.Alignment>(container));
            // The components pass through BeforeInit, dependency resolution, Init and AfterInit in
            // that order, the same sequence the add-in's own start uses.
            container.Components.BeforeInit(null);
            container.Components.ResolveDependencies(container);
            container.Components.Init();
            container.Components.AfterInit(null);
            boxes[0].Select();                                                          // the user selects after the start
            boxes[1].Select(MsoTriState.msoFalse);
            return new global::CalvaTia.Connect(container);
        }

        /// <summary>
        /// Waits at most about five seconds, then asserts, so a state that never comes fails the
        /// test instead of hanging it.
        /// </summary>
        static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        [Fact]
        public void AnExpiredTrialBlocksALimitedCommandAndARunningTrialLetsItRunAndTracksIt()
        {
            using (var service = new LocalService())
            {
                Shape[] boxes;
                // The serial is an expired trial limited to the free feature set, so the limited
                // ShiftCaptions command must not run.
                var addin = Start(() => TrialCheckLimitedTime.CreateSerial().ToExpiredSerial(Features.ToFeatureSet(Features.Free)), service.Url, out boxes);
                WaitFor(() => addin.Container.ComponentByType<Limitations>().State.Value is StateTrialExpired);
                addin.OnAction(new HostRibbonControl("ShiftCaptions"));
                // The first box keeps its text, which shows the command was blocked.
                Assert.Equal("First box", boxes[0].TextFrame.TextRange.Text);

                // A second start builds a new application and container but keeps the same
                // LocalService, so its requests are recorded alongside those of the first.
                addin = Start(null, service.Url, out boxes);                           // a first start: the trial runs
                WaitFor(() => addin.Container.ComponentByType<Limitations>().State.Value is StateTrial);
                addin.OnAction(new HostRibbonControl("ShiftCaptions"));
                // Shifting the captions moves the second box's text into the first box.
                Assert.Equal("Second box", boxes[0].TextFrame.TextRange.Text);

                // The executed command is tracked under its event's name, with one basic authorization; Identify passes.
                string track = service.WaitFor(r => r.StartsWith("/v1/track ") && r.Contains("\"event\":\"application_MelmeTor.Model.Commands.CommandBase\""));
                Assert.NotNull(track);
                // The Authorization value is Basic encoding of the write key as user name with an
                // empty password, that is, writekey followed by a colon.
                Assert.StartsWith("/v1/track basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("writekey:")) + " {", track);
                Assert.NotNull(service.WaitFor(r => r.StartsWith("/v1/identify ")));
            }
        }

        [Fact]
        public void AWindowContextComesUpWithItsPaneDocuments()
        {
            // AddinStart brings up the whole add-in on its own presentation, and using disposes it
            // at the end of the test.
            using (var start = new AddinStart())
            {
                var wc = start.Addin.Container.ComponentByType<global::CalvaTia.WindowManagement.WindowManagement>().ActiveWindowContext;
                Assert.Same(start.App.ActiveWindow, wc.Window);
                Assert.NotNull(wc.ComponentByType<global::CalvaTia.Proofing.Models.ProofingDocument>());
                Assert.NotNull(wc.ComponentByType<global::CalvaTia.Colors.Models.ColorsDocument>());
                Assert.NotNull(wc.ComponentByType<global::CalvaTia.Productivity.Models.ProductivityDocument>());
                Assert.Same(wc, wc.ComponentByType<global::CalvaTia.Development.Models.DevelopmentDocument>().WindowContext);
            }
        }

        [Fact]
        public void TheUpdateCheckReadsTheListingAndStartsTheUpdaterForTheNewerVersion()
        {
            using (var service = new LocalService())
            {
                AppInfo.Init(typeof(global::CalvaTia.Connect).Assembly);
                // The listing is placed under the path for this install scope; the header line
                // starts with #, and each later line pairs a version with an installer file.
                service.Files["/ppc4x/release/" + (AppInfo.IsInstalledForAllUsers ? "PerMachine" : "PerUser") + "/VersionListing.txt"] = "# version installer\n1.0.0.0 SlideProof-1.msi\n99.0.0.0 SlideProof-99.msi\n";
                var container = new Container();
                var prefs = new AppPreferences(container, new PreferencesMemory());
                prefs.Set(global::CalvaTia.AutoUpdate.AutoUpdate.PREFERENCE_AUTO_UPDATE_URL, service.Url);
                container.Components.AddNode(prefs);
                container.Components.AddNode(new WorkerThreadPool(container));
                var starter = new RecordingStarter();
                // Every ProcessStarter the container creates is the recording one, so the updater
                // is only recorded and never launched.
                container.Factory.Resolvers[typeof(ProcessStarter)] = args => starter;
                var update = container.Factory.Create<global::CalvaTia.AutoUpdate.AutoUpdate>(container);

                update.CheckAndUpdateAsync();
                WaitFor(() => update.IsUpdateAvailable.Value);
                Assert.Equal(Path.Combine(AppInfo.BinaryPath, "LordaVo.exe") + " -Update \"" + service.Url + "/SlideProof-99.msi\" \"" + (AppInfo.IsInstalledForAllUsers ? "AllUsers" : "CurrentUser") + "\"", starter.Started);
            }
        }

        /// <summary>
        /// Reports no process as running and records the file name and arguments of the hidden
        /// start instead of starting anything.
        /// </summary>
        class RecordingStarter : ProcessStarter
        {
            public string Started;
            public override bool IsRunning(string processName) { return false; }
            public override void RunHidden(string fileName, string arguments) { Started = fileName + " " + arguments; }
        }
    }
}
