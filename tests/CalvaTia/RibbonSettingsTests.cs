/*
 * Covers how the ribbon XML is rewritten, settings, the auto-start registry value, analytics, view
 * history, shortcut rules and command path parsing. Each test builds its own container, mostly
 * through NewContainer, instead of starting the add-in. Three helper classes at the top record
 * side effects. CountingRegAccess counts registry writes and signals reads and writes,
 * RecordingService is a loopback HTTP listener that stores every posted body, and
 * RecordingAnalytics keeps tracked events in a list. Tests that wait on background work block on
 * these signals with timeouts; the auto-start tests write under the current user's registry key
 * and delete it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using CalvaTia;
using CalvaTia.Analytics;
using CalvaTia.Ribbon.Modifiers;
using MelmeTor.Application.Analytics;
using MelmeTor.Application.Localization;
using MelmeTor.Model.Commands;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using MelmeTor.Application.Preferences;
using MelmeTor.Model;
using MelmeTor.Os;
using MelmeTor.Os.Registry;
using MelmeTor.Threading;
using Microsoft.Win32;
using Xunit;
using Ribbon = CalvaTia.Ribbon.Ribbon;

namespace Tests.CalvaTia
{
    /// <summary>IRegAccess over Mono's registry that counts the writes.</summary>
    class CountingRegAccess : RegAccess, IRegAccess
    {
        /// <summary>
        /// Incremented on whatever thread AutoStart writes from; the test reads it only after
        /// Written has been signalled or its wait has run out.
        /// </summary>
        public int Writes;
        /// <summary>
        /// Manual-reset events stay set once signalled, so a wait that starts after the read or
        /// write still returns at once.
        /// </summary>
        public readonly ManualResetEventSlim Read = new ManualResetEventSlim(), Written = new ManualResetEventSlim();
        T IRegAccess.GetValue<T>(RegRoot root, string path, string name, T defaultValue)
        {
            // finally signals Read even when the read throws, so a waiting test is not held up to
            // its timeout.
            try { return GetValue(root, path, name, defaultValue); } finally { Read.Set(); }
        }
        void IRegAccess.SetValue(RegRoot root, string path, string name, object value)
        {
            SetValue(root, path, name, value);
            Writes++;
            Written.Set();
        }
    }

    /// <summary>An HTTP endpoint on this machine that records what is posted to it.</summary>
    sealed class RecordingService : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly List<string> Posts = new List<string>();
        public readonly SemaphoreSlim Received = new SemaphoreSlim(0);
        public string Url { get; private set; }

        public RecordingService()
        {
            // Binding to port 0 lets the system pick a free loopback port; the probe is stopped so
            // the HttpListener can take that port as its prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread does not keep the process alive after the tests finish.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // Stored as the request path, a space and the body, under the list's lock,
                    // which the assertions take as well.
                    lock (Posts) Posts.Add(context.Request.Url.AbsolutePath + " " + body);
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                    // One release per request, so a test can wait for each post separately.
                    Received.Release();
                }
            }
            catch (Exception) { }
        }

        public void Dispose() { listener.Close(); }
    }

    /// <summary>The analytics queue as a list of what it was sent.</summary>
    class RecordingAnalytics : IAnalytics
    {
        public readonly List<AnalyticsEvent> Tracked = new List<AnalyticsEvent>();
        public void Identify(AnalyticsEvent e) { }
        /// <summary>
        /// Only Track records; Identify and Alias are ignored.
        /// </summary>
        public void Track(AnalyticsEvent e) { Tracked.Add(e); }
        public void Alias(string previousId) { }
    }

    public class RibbonSettingsTests
    {
        /// <summary>
        /// The default namespace of every test document, so element lookups need ns + name.
        /// </summary>
        const string CustomUi = "http://schemas.microsoft.com/office/2009/07/customui";

        /// <summary>A container with preferences in memory, a worker pool and PptApi over a stand-in host.</summary>
        static Container NewContainer(IPreferences preferences)
        {
            var app = new Microsoft.Office.Interop.PowerPoint.Application();
            app.Presentations.Add();
            var container = new Container();
            container.Components.AddNode(new AppPreferences(container, preferences));
            container.Components.AddNode(new WorkerThreadPool(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.PptApi.PptApi>(container, app));
            return container;
        }

        static Ribbon NewRibbon(global::MelmeTor.Application.Deployment.Version pptVersion)
        {
            var container = NewContainer(new PreferencesMemory());
            // The version is set before the ribbon is created, because the post-modifiers it picks
            // depend on it, as RibbonStepsDownOneVersionAtATime shows.
            container.ComponentByType<global::CalvaTia.PptApi.PptApi>().PPTVersion = pptVersion;
            var ribbon = container.Factory.Create<Ribbon>(container);
            container.Components.AddNode(ribbon);
            return ribbon;
        }

        [Fact]
        public void RibbonModifiersRewriteASmallRibbon()
        {
            // The post-modifiers in the ribbon's order but the productivity groups, which need the
            // Productivity component; the container has no commands, so quick access adds none.
            Ribbon ribbon = NewRibbon(PPTVersions.VERSION_2016);
            // Labels wrapped in << >> mark text to localize; the two CommandPaste buttons share an
            // id on purpose.
            var doc = XDocument.Parse(
                "<customUI xmlns='" + CustomUi + "' label='&lt;&lt;T_ROOT&gt;&gt;'><ribbon><tabs><tab id='TabHome' label='&lt;&lt;T_TAB&gt;&gt;'>" +
                "<group id='G1'><button id='CommandCopy' forceLargeImage='forceLargeImage'/><button id='CommandPaste'/><button id='CommandPaste' imageMso='MileStone'/></group>" +
                "</tab></tabs></ribbon></customUI>");

            ribbon.Modify(doc, ribbon.PostModifiers.Where(m => !(m is RibbonModifierProductivityGroups)));

            XNamespace ns = CustomUi;
            XElement tab = doc.Descendants(ns + "tab").Single();
            Assert.Equal(global::CalvaTia.Settings.Settings.DEFAULT_RIBBON_KEYTIP, tab.Attribute("keytip").Value);
            // forceLargeImage turns CommandCopy into CommandCopyLarge, and the repeated
            // CommandPaste id is numbered _0 and _1 in document order.
            Assert.Equal(new[] { "CommandCopyLarge", "CommandPaste_0", "CommandPaste_1" },
                         doc.Descendants(ns + "button").Select(b => b.Attribute("id").Value));
            Assert.Equal("T_TAB", tab.Attribute("label").Value);                       // localized (falls back to its id)
            Assert.Equal("<<T_ROOT>>", doc.Root.Attribute("label").Value);             // the root is not localized
            Assert.Equal("MileStone", doc.Descendants(ns + "button").Last().Attribute("imageMso").Value);
        }

        [Fact]
        public void RibbonStepsDownOneVersionAtATime()
        {
            // Keeps only the two version-step modifiers, in the order PostModifiers lists them.
            Func<Ribbon, Type[]> converters = r => r.PostModifiers.Select(m => m.GetType())
                .Where(t => t == typeof(RibbonModifier2013To2010) || t == typeof(RibbonModifier2010To2007)).ToArray();
            Assert.Empty(converters(NewRibbon(PPTVersions.VERSION_2013)));
            // Each version below 2013 adds one step, so 2007 gets the 2013-to-2010 step followed
            // by the 2010-to-2007 step.
            Assert.Equal(new[] { typeof(RibbonModifier2013To2010) }, converters(NewRibbon(PPTVersions.VERSION_2010)));
            Assert.Equal(new[] { typeof(RibbonModifier2013To2010), typeof(RibbonModifier2010To2007) }, converters(NewRibbon(PPTVersions.VERSION_2007)));

            var doc = XDocument.Parse("<customUI xmlns='" + CustomUi + "'><ribbon><tabs><tab id='TabHome'>" +
                                      "<group id='G1'><button id='CommandA' imageMso='MileStone' label='&lt;&lt;T_A 2013 OR 2010&gt;&gt;'/></group></tab></tabs></ribbon></customUI>");
            new RibbonModifier2013To2010().Modify(doc.Root);
            XElement button = doc.Descendants().Single(e => e.Name.LocalName == "button");
            // The MileStone image is swapped, and both versions in the label move down one step.
            Assert.Equal("CollapseAll", button.Attribute("imageMso").Value);
            Assert.Equal("<<T_A 2010 OR 2007>>", button.Attribute("label").Value);
        }

        [Fact]
        public void TheStepDownTo2007DropsTheContextMenus()
        {
            var doc = XDocument.Parse("<customUI xmlns='" + CustomUi + "'><ribbon/><contextMenus><contextMenu idMso='ContextMenuShape'/></contextMenus></customUI>");
            new RibbonModifier2010To2007().Modify(doc.Root);
            Assert.Equal(new[] { "ribbon" }, doc.Root.Elements().Select(e => e.Name.LocalName));
        }

        [Fact]
        public void FinderModifiersTouchOnlyTheFirstMatch()
        {
            XNamespace ns = CustomUi;
            var root = XElement.Parse("<customUI xmlns='" + CustomUi + "'><group id='G1'/><button id='B'/><button id='B'/></customUI>");
            new RibbonModifierInsertAfter(new global::CalvaTia.Ribbon.Models.XElementFinderByID("G1"), new XElement(ns + "group", new XAttribute("id", "G2"))).Modify(root);
            // Of the two buttons with id B only the first is removed; a finder that matches
            // nothing leaves the tree unchanged.
            new RibbonModifierRemove(new global::CalvaTia.Ribbon.Models.XElementFinderByID("B")).Modify(root);
            new RibbonModifierRemove(new global::CalvaTia.Ribbon.Models.XElementFinderByID("Missing")).Modify(root);
            Assert.Equal(new[] { "G1", "G2", "B" }, root.Elements().Select(e => e.Attribute("id").Value));
        }

        [Fact]
        public void SolmerixPutsItsGroupAfterTheFillColourGroupAndNothingElseInTheTab()
        {
            XNamespace ns = CustomUi;
            var tab = new XElement(ns + "tab", new XElement(ns + "group", new XAttribute("id", global::MelmeTor.Application.Commands.RibbonIdConstants.COMMAND_ID_SET_FILL_COLOR)));
            var configuration = new global::CalvaTia.Configuration.Solmerix.Solmerix(NewContainer(new PreferencesMemory()));
            // Applies the modifiers of every AddRibbonModifier item of the configuration to the
            // tab, one after another.
            foreach (var modifier in configuration.Items.OfType<global::CalvaTia.Configuration.Configurators.AddRibbonModifier>().SelectMany(a => a.RibbonModifiers))
                modifier.Modify(tab);
            // The fill colour group plus the one added: two groups and nothing else.
            Assert.Equal(new[] { "group", "group" }, tab.Elements().Select(e => e.Name.LocalName));
        }

        [Fact]
        public void SettingsTreeReadsAndWritesAPreference()
        {
            var preferences = new PreferencesMemory();
            // Set before the components exist, so the settings node has to read its starting value
            // from the preference.
            preferences.Set(Analytics.PREFERENCE_ANALYTICS_ENABLED, false);
            Container container = NewContainer(preferences);
            foreach (Type type in new[] { typeof(global::CalvaTia.WindowManagement.WindowManagement), typeof(global::CalvaTia.Support.Support), typeof(Analytics), typeof(global::CalvaTia.Settings.Settings) })
                container.Components.AddNode((Component)container.Factory.CreateByType(type, container));
            // Dependencies are linked before Init and AfterInit, which build the settings tree.
            container.Components.ResolveDependencies(container);
            var settings = container.ComponentByType<global::CalvaTia.Settings.Settings>();
            settings.Init();
            settings.AfterInit(null);

            // All walks the whole settings tree; the checkbox is found by its preference key.
            var node = global::CalvaTia.Settings.Models.SettingsExtensions.All(settings).OfType<CheckboxNode>()
                .Single(n => n.Id == Analytics.PREFERENCE_ANALYTICS_ENABLED);
            Assert.False(node.Value.Value);                                             // read from the preference
            node.Value.Value = true;
            Assert.True(preferences.Get(Analytics.PREFERENCE_ANALYTICS_ENABLED, false)); // written back to it
            // The Analytics component's own flag follows the same preference.
            Assert.True(container.ComponentByType<Analytics>().AnalyticsEnabled.Value);
        }

        static int RunAutoStart(int? loadBehavior)
        {
            // Writes the DWORD LoadBehavior value under the current user's key, or deletes it when
            // none is given, before AutoStart runs.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AutoStart.REG_PATH))
            {
                if (loadBehavior.HasValue) key.SetValue(AutoStart.REG_NAME, loadBehavior.Value, RegistryValueKind.DWord);
                else key.DeleteValue(AutoStart.REG_NAME, false);
            }
            var reg = new CountingRegAccess();
            var container = new Container();
            // Returns the writes counted once the read has happened and the write wait has passed.
            new AutoStart(container, reg).Init();                                        // reads and writes in the background
            Assert.True(reg.Read.Wait(5000));
            // When no write is expected, for 3 or no value, the wait is a short 300 ms that is
            // expected to run out; otherwise it allows up to five seconds for the write.
            reg.Written.Wait(loadBehavior == 3 || loadBehavior == null ? 300 : 5000);
            return reg.Writes;
        }

        [Fact]
        public void AutoStartRewritesLoadBehaviorOnlyWhenItDiffers()
        {
            try
            {
                // Value 2 differs from 3, so AutoStart writes once and the key then holds 3.
                Assert.Equal(1, RunAutoStart(2));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AutoStart.REG_PATH))
                    Assert.Equal(3, key.GetValue(AutoStart.REG_NAME));
                Assert.Equal(0, RunAutoStart(3));
                Assert.Equal(0, RunAutoStart(null));                                     // no key: the add-in is not registered
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AutoStart.REG_PATH))
                    Assert.Null(key.GetValue(AutoStart.REG_NAME));
            }
            finally
            {
                // false: no exception if the key is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(AutoStart.REG_PATH, false);
            }
        }

        [Fact]
        public void AnalyticsSendsTrackedEventsToTheConfiguredAddress()
        {
            using (var service = new RecordingService())
            {
                var preferences = new PreferencesMemory();
                // Points the service URL at the local listener, so posts can be read back.
                preferences.Set(SegmentIO.PREFERENCE_SERVICE_URL, service.Url);
                Container container = NewContainer(preferences);
                var analytics = new Analytics(container);
                container.Components.AddNode(analytics);
                container.Components.ResolveDependencies(container);
                analytics.Init();
                analytics.Init("writekey", false);

                analytics.Track(AnalyticsEventFactory.Create("checked", new Dictionary<string, string> { { "slides", "3" } }));
                // One wait per post: the tracked event must arrive before the opt-out is sent.
                Assert.True(service.Received.Wait(10000));
                analytics.AnalyticsEnabled.Value = false;                                 // the opt-out itself is still sent
                Assert.True(service.Received.Wait(10000));
                analytics.Track(AnalyticsEventFactory.Create("checked", new Dictionary<string, string> { { "slides", "4" } }));
                Assert.False(service.Received.Wait(500));                                 // later events are not

                lock (service.Posts)
                {
                    Assert.Equal(2, service.Posts.Count);
                    // Posted to /v1/track with "application_" put in front of the event name and
                    // the properties sent as strings.
                    Assert.StartsWith("/v1/track {\"event\":\"application_checked\",\"properties\":{\"slides\":\"3\"}", service.Posts[0]);
                    // The opt-out goes out as an event named after the preference key, with the
                    // new value "False".
                    Assert.StartsWith("/v1/track {\"event\":\"application_PREFERENCE_ANALYTICS_ENABLED\",\"properties\":{\"value\":\"False\"}", service.Posts[1]);
                }
            }
        }

        [Fact]
        public void AnalyticsTracksExecutedCommandsAndMarksDemoEvents()
        {
            Singleton<ClassLoader>.Instance.Init(typeof(Analytics).Assembly);
            Container container = NewContainer(new PreferencesMemory());
            var analytics = new Analytics(container);
            container.Components.AddNode(analytics);
            container.Components.ResolveDependencies(container);
            analytics.Init();
            var queue = new RecordingAnalytics();
            // From here on, tracked events go to the recording list instead of an HTTP service.
            analytics.Init(false, queue);

            int ran = 0;
            var command = container.Factory.Create<CommandCallback>(container, (Action)(() => ran++), new LocalizedText("CommandPing"));
            command.Execute(null);
            Assert.Equal(1, ran);
            // The event is named after CommandBase's full type name with the "application_"
            // prefix, not after the command's own id.
            Assert.Equal(new[] { "application_" + typeof(CommandBase).FullName }, queue.Tracked.Select(e => e.Name));

            analytics.IsDemoPresentation.Value = true;
            analytics.Track(AnalyticsEventFactory.Create("checked", new Dictionary<string, string> { { "slides", "3" } }));
            analytics.Track(AnalyticsEventFactory.Create("opened"));
            // Tracked[0] is the command event, so index 1 is "checked", marked as coming from a
            // demo deck.
            Assert.Equal("DEMO", queue.Tracked[1].Properties["source"]);
            Assert.False(queue.Tracked[2].Properties.ContainsKey("source"));           // events without properties stay unmarked

            analytics.Exit();
            command.Execute(null);
            analytics.Track(AnalyticsEventFactory.Create("late"));
            // After Exit neither the command nor Track adds events; the count stays at the three
            // from before.
            Assert.Equal(3, queue.Tracked.Count);
        }

        [Fact]
        public void ViewHistoryGoesBackAndForgetsAcrossAHide()
        {
            var container = new Container();
            container.Components.AddNode(new CrashDetection(container));                 // the commands' exception guard reports to it
            var active = new DocObj<object>(container);
            var history = new global::CalvaTia.WindowManagement.Models.ViewHistory(container, active, new DocObj<bool>(container));
            CommandBase back = history.CommandBack;
            // Each non-null value assigned to active is a navigation step that ViewHistory
            // records.
            active.Value = "library";
            Assert.False(back.CanExecute(null));
            active.Value = "proofing";
            active.Value = "agenda";
            back.Execute(null);
            Assert.Equal("proofing", active.Value);
            // Going back from "agenda" drops it, leaving "library" then "proofing".
            Assert.Equal(new object[] { "library", "proofing" }, history.History);
            active.Value = null;                                                        // the pane is hidden
            active.Value = "colors";
            // After a hide the history starts over from "colors", so there is nothing to go back
            // to.
            Assert.False(back.CanExecute(null));
            back.Execute(null);                                                          // refused: the guard reports, nothing changes
            Assert.Equal("colors", active.Value);
            Assert.Equal(new object[] { "colors" }, history.History);
        }

        [Fact]
        public void ShortcutNeedsAModifierUnlessItIsAFunctionKey()
        {
            // A function key stands alone; Return and letter keys need a modifier such as Control.
            Assert.True(Shortcuts.IsValidShortcut(new Hotkey(Modifiers.None, Keys.F5)));
            Assert.True(Shortcuts.IsValidShortcut(new Hotkey(Modifiers.Control, Keys.S)));
            Assert.False(Shortcuts.IsValidShortcut(new Hotkey(Modifiers.None, Keys.Return)));
            Assert.False(Shortcuts.IsValidShortcut(new Hotkey(Modifiers.None, Keys.S)));
        }

        [Fact]
        public void CommandIdsOfTheComponentsParseAsCommandPaths()
        {
            // The ribbon's modifiers and Connect's callbacks turn every command's id into a CommandPath;
            // Settings' commit command has the title id "Confirm", which has no command prefix.
            Container container = NewContainer(new PreferencesMemory());
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.Settings.Settings>(container));
            container.Components.ResolveDependencies(container);
            // Init builds the components' commands, including Settings' commit command.
            container.Components.Init();

            var commit = container.ComponentByType<global::CalvaTia.Settings.Settings>().CommandCommit;
            Assert.Equal("Confirm", new CommandPath(commit.Title.Id).ToString());
            // The container also finds the command by that bare id.
            Assert.Same(commit, container.CommandById("Confirm"));
            var child = new CommandPath("Confirm.1");                                   // a lone command followed by a child index
            // A lone command with a child index: no configuration, id "Confirm", child 1.
            Assert.Equal(new object[] { "", "Confirm", 1 }, new object[] { child.Configuration, child.CommandId, child.ChildCommandIndex });
            var path = new CommandPath("Cfg.CommandShowManualLarge_2");                 // a configuration before a known command prefix
            // "Large" is split off the id as the size, "_2" becomes the index and the part before
            // the dot is the configuration.
            Assert.Equal(new object[] { "Cfg", "CommandShowManual", 2, CommandPath.IconSize.Large }, new object[] { path.Configuration, path.CommandId, path.CommandIndex, path.Size });
            // ToString puts the same text back together.
            Assert.Equal("Cfg.CommandShowManualLarge_2", path.ToString());
        }
    }
}
