/*
 * Starts and stops the add-in inside PowerPoint and supplies the task pane control it shows there.
 * SlideProof.Init runs a BootstrapLoader of fixed startup steps synchronously, and Exit runs a
 * shorter shutdown sequence. The early steps build shared objects (WorkerThreadPool, Preferences,
 * Session, Analytics) and keep them in properties. CreateComponents later adds these objects to
 * Components together with the factory-made components, so the step order matters.
 * SlideProofTaskPane is a COM-creatable WinForms control. Its Init wraps a WindowPane in a WPF
 * pane inside an ElementHost, and its Exit tears that down again.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using CalvaTia.Agenda;
using CalvaTia.Alignment;
using CalvaTia.AutoUpdate;
using CalvaTia.Builder;
using CalvaTia.Builder.Models;
using CalvaTia.Builder.UI;
using CalvaTia.Colors;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.UI;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.Configuration;
using CalvaTia.Content;
using CalvaTia.Development;
using CalvaTia.ExcelLink;
using CalvaTia.FormatPainter;
using CalvaTia.Library;
using CalvaTia.Library.Models;
using CalvaTia.Library.Publishing;
using CalvaTia.Limitations;
using CalvaTia.Limitations.Models;
using CalvaTia.Placeholder;
using CalvaTia.PowerShapes;
using CalvaTia.Productivity;
using CalvaTia.Proofing;
using CalvaTia.Proofing.Rules;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Ribbon;
using CalvaTia.SaveAndSend;
using CalvaTia.SaveAndSend.Models;
using CalvaTia.Settings;
using CalvaTia.StylePainter;
using CalvaTia.Support;
using CalvaTia.TemplateChanger;
using CalvaTia.UI;
using CalvaTia.UiHub;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using CalvaTia.WindowManagement.UI;
using MelmeTor;
using MelmeTor.Application;
using MelmeTor.Application.Analytics;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Localization;
using static MelmeTor.Application.Localization.LanguagePacks;
using MelmeTor.Application.Online;
using MelmeTor.Application.Preferences;
using MelmeTor.Application.Resources;
using MelmeTor.Debugging;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using MelmeTor.Os;
using MelmeTor.Patterns;
using MelmeTor.Security.Cryptography;
using MelmeTor.Serialization.Xml;
using MelmeTor.Threading;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;
namespace CalvaTia
{
    /// <summary>
    /// The root container. It holds the PowerPoint Application object and owns every component
    /// through its Components tree.
    /// </summary>
    public class SlideProof : Container
    {
        /// <summary>
        /// The constructor only stores the PowerPoint application, which is later handed to PptApi
        /// and used for window ownership. No startup work happens until Init is called.
        /// </summary>
        public SlideProof(Microsoft.Office.Interop.PowerPoint.Application application) : base(null) { Application = application; }
        public override void Init()
        {
            // Because this is checked before base.Init, a container that already reports itself
            // initialized skips the whole startup sequence.
            if (!this.IsInitialized)
            {
                base.Init();
                // The bootstrap sequence runs in Sync mode, so Init returns only after every
                // startup step has finished. The surrounding Stopwatch call logs how long the
                // whole sequence took.
                Stopwatch.CallAndLogDuration(
                () => { Execute.Call(w.axo(1580168942), () => { CreateBootstrap().ExecuteSequence(); }, Execute.Mode.Sync); }, w.axo(1580167614), true
                      );
            }
        }
        public override void Exit()
        {
            // base.Exit runs first. The shutdown sequence then exits the components and releases
            // the PowerPoint reference.
            if (this.IsInitialized)
            {
                base.Exit();
                Execute.Call(w.axo(1580167639), () => { CreateShutdown().ExecuteSequence(); }, Execute.Mode.Sync);
            }
        }
        /// <summary>
        /// Returns the components of the active window context of the first WindowManagement
        /// component. It gives an empty sequence, never null, when no WindowManagement exists yet
        /// (for example before CreateComponents) or when there is no active context.
        /// </summary>
        public override IEnumerable<Component> ActiveComponents()
        {
            CalvaTia.WindowManagement.WindowManagement windowManagement = Components.Items.OfType<CalvaTia.WindowManagement.WindowManagement>().FirstOrDefault();
            WindowContext    windowContext    = windowManagement != null ? windowManagement.ActiveWindowContext : null;
            if (windowContext != null) { return windowContext.Components.Items; }
            return Enumerable.Empty<Component>();
        }
        /// <summary>
        /// Later steps depend on state from earlier ones. InitLogger reads AppInfo.AppDataPath, and
        /// InitVersionCheck, InitConfiguration and InitAnalytics read Preferences. CreateComponents
        /// adds the pool, Session and Analytics built earlier, and InitViews needs the ViewRegistry
        /// that CreateComponents creates. Every step uses ErrorHandling.Throw.
        /// </summary>
        private BootstrapLoader CreateBootstrap()
        {
            BootstrapLoader loader = new BootstrapLoader(w.axo(1580167661));
            loader.AddStartup(InitUtils, ErrorHandling.Throw);
            loader.AddStartup(InitAppInfo, ErrorHandling.Throw);
            loader.AddStartup(InitLogger, ErrorHandling.Throw);
            loader.AddStartup(LogBasicInformations, ErrorHandling.Throw);
            loader.AddStartup(InitClassLoader, ErrorHandling.Throw);
            loader.AddStartup(InitPreferences, ErrorHandling.Throw);
            loader.AddStartup(InitVersionCheck, ErrorHandling.Throw);
            loader.AddStartup(InitLocalization, ErrorHandling.Throw);
            loader.AddStartup(InitConfiguration, ErrorHandling.Throw);
            loader.AddStartup(InitAnalytics, ErrorHandling.Throw);
            loader.AddStartup(InitFeatures, ErrorHandling.Throw);
            loader.AddStartup(InitPPTVersionDependentFeatures, ErrorHandling.Throw);
            loader.AddStartup(CreateComponents, ErrorHandling.Throw);
            loader.AddStartup(InitComponents, ErrorHandling.Throw);
            loader.AddStartup(InitViews, ErrorHandling.Throw);
            return loader;
        }
        /// <summary>
        /// Each shutdown step uses ErrorHandling.Continue, so a failing step does not stop the ones
        /// after it. Components exit while Application is still set, the reference is then cleared,
        /// and garbage collection runs last.
        /// </summary>
        private BootstrapLoader CreateShutdown()
        {
            BootstrapLoader loader = new BootstrapLoader(w.axo(1580167661));
            loader.AddStartup(ExitComponents, ErrorHandling.Continue);
            loader.AddStartup(NullifyReferences, ErrorHandling.Continue);
            loader.AddStartup(TwoPassGC, ErrorHandling.Continue);
            return loader;
        }
        /// <summary>
        /// The UI dispatcher is taken from the thread running startup, so Init must be called on
        /// the UI thread. Under Mono, whose WindowsBase cannot invoke on a Dispatcher (WPF does not
        /// run there), the pool keeps its DefaultDispatcher.
        /// </summary>
        private void InitUtils()
        {
            WebServiceFactory.Init();
            // The pool is created with this container and added to Components only later, in
            // CreateComponents.
            WorkerThreadPool           = new WorkerThreadPool(this);
            if (Type.GetType("Mono.Runtime") == null)
            WorkerThreadPool.UiThread = new WpfDispatcher(System.Windows.Threading.Dispatcher.CurrentDispatcher);
        }
        /// <summary>
        /// AppInfo must be initialized before InitLogger, which reads AppInfo.AppDataPath.
        /// </summary>
        private void InitAppInfo() { AppInfo.Init(Assembly.GetExecutingAssembly()); }
        private void InitLogger()
        {
            // Cleanup runs on the application data folder before the logger is initialized for
            // this assembly.
            NLogLogger.Cleanup(AppInfo.AppDataPath);
            NLogLogger.Init(typeof(SlideProof).Assembly);
        }
        private void LogBasicInformations()
        {
            AppInfo.LogAppInfo();
            // Logs the PowerPoint version, FIPS compliance, the auto-start state and the file size
            // limit. The limit is divided twice by 1024 to give mebibytes, so 52,428,800 bytes
            // logs as 50.
            Execute.Call(
            () =>
            {
                Logger.Debug(w.axo(1580168708), Application.Version);
                Logger.Debug(w.axo(1580168742), new HashAlgorithmFactory().IsFIPSCompliant());
                Logger.Debug(w.axo(1580168768), new WebClient().IsAutoStart());
                Logger.Debug(w.axo(1580168802), new WebClient().FileSizeLimitInBytes() / 1024 / 1024);
            },
            Execute.Mode.Sync
                    );
        }
        /// <summary>
        /// Registers every type from this assembly and from the MelmeTor model assembly, then
        /// string, the numeric types, bool and object, so all of these are known to the singleton
        /// ClassLoader.
        /// </summary>
        public void InitClassLoader()
        {
            try
            {
                Singleton<ClassLoader>.Instance.Init(typeof(SlideProof).Assembly);
                Singleton<ClassLoader>.Instance.Init(typeof(MelmeTor.Model.TreeNode).Assembly);
                Singleton<ClassLoader>.Instance.Add(typeof(string));
                Singleton<ClassLoader>.Instance.Add(typeof(int));
                Singleton<ClassLoader>.Instance.Add(typeof(long));
                Singleton<ClassLoader>.Instance.Add(typeof(float));
                Singleton<ClassLoader>.Instance.Add(typeof(double));
                Singleton<ClassLoader>.Instance.Add(typeof(bool));
                Singleton<ClassLoader>.Instance.Add(typeof(object));
            }
            catch (ReflectionTypeLoadException loadException)
            {
                // LoaderExceptions is checked before the loop. Each loader exception is logged,
                // because the outer exception alone does not show which types failed to load.
                if (Utils.IsNotNull(loadException.LoaderExceptions))
                {
                    foreach (Exception exception in loadException.LoaderExceptions) { Logger.LogException(exception); }
                }
                // The bare throw keeps the original stack trace. With ErrorHandling.Throw this
                // failure ends startup.
                throw;
            }
        }
        private void InitPreferences()
        {
            // Preferences are backed by the registry and added to Components right away, ahead of
            // all components added in CreateComponents.
            Preferences = new AppPreferences(this, AppPreferences.CreatePreferencesRegistry());
            Components.AddNode(Preferences);
            // A preferences file at the default location is merged into the registry preferences
            // and then deleted, so its contents are imported only once.
            if (PreferencesFile.DefaultFilename.Exists)
            {
                Logger.Debug(w.axo(1580167426));
                Logger.Debug(w.axo(1580167459));
                PreferencesFile preferencesFile = null;
                IPreferences    filePreferences = AppPreferences.CreatePreferencesFile(PreferencesFile.DefaultFilename, false, out preferencesFile);
                Logger.Debug(w.axo(1580167500));
                Preferences.Add(filePreferences);
                Logger.Debug(w.axo(1580167535));
                PreferencesFile.DefaultFilename.Delete();
            }
        }
        private void InitVersionCheck()
        {
            // Session is created here, before components exist, because the version check below
            // and InitComponents both use it.
            Session = new Session(this, Assembly.GetExecutingAssembly());
            // On a start after an older installed version, below the given threshold, a stored
            // preference key is removed. A first start ever, or one without the key, skips this
            // (the threshold is read only when the key is there).
            if (!Session.IsFirstStartEver && Preferences.HasKey(w.axo(1580168863)) && Session.OtherVer < new MelmeTor.Application.Deployment.Version(w.axo(1580168841), Singleton<MelmeTor.Application.Deployment.Version.FullVersionComparer>.Instance)) { Preferences.DeleteKey(w.axo(1580168863)); }
        }

        public void InitLocalization()
        {
            // Every embedded resource of this assembly whose name contains the given text is
            // registered with the singleton LocalizationDatabase. Other resources are ignored.
            LanguagePacks.Init();
            Assembly assembly = Assembly.GetExecutingAssembly();
            foreach (string resourceName in
            assembly.GetManifestResourceNames().Where(name => name.Contains(w.axo(1580167598)))
            ) { Singleton<LocalizationDatabase>.Instance.Add(assembly, resourceName); }
        }

        public void InitConfiguration()
        {
            // Configurators are set up before the configuration, which is built from this
            // container and Preferences.
            Configurators.InitConfigurators(this);
            Configuration.Configuration.InitConfiguration(this, Preferences);
        }
        public void InitAnalytics()
        {
            // A debug build, or the boolean preference (false when missing), selects the first
            // key. Otherwise the second key is used.
            string analyticsKey = Utils.IsDebug() || Preferences.Get<bool>(w.axo(1580168884), false) ? w.axo(1580168925) : w.axo(1580168908);
            // Analytics is initialized here but added to Components only in CreateComponents.
            Analytics = new CalvaTia.Analytics.Analytics(this);
            Analytics.Init(analyticsKey, true);
        }
        /// <summary>
        /// Runs after InitComponents and relies on the ViewRegistry created in CreateComponents. It
        /// maps six view models to their windows. Indicator, navigator, callout and reminder
        /// windows are placed bottom-right, while the message box and builder window are centered.
        /// SetOwnerWindow is passed as the callback, and which overload binds depends on the
        /// parameter type of RegisterView.
        /// </summary>
        private void InitViews()
        {
            ComponentByType<ViewRegistry>().RegisterView(typeof(IndicatorWindowModel), typeof(ErrorIndicator), true, WindowAlignmentVertical.Bottom, WindowAlignmentHorizontal.Right, true, SetOwnerWindow);
            ComponentByType<ViewRegistry>().RegisterView(typeof(NavigatorWindowModel), typeof(NavigatorWindow), true, WindowAlignmentVertical.Bottom, WindowAlignmentHorizontal.Right, true, SetOwnerWindow);
            ComponentByType<ViewRegistry>().RegisterView(typeof(CalloutModel), typeof(CalloutWindow), true, WindowAlignmentVertical.Bottom, WindowAlignmentHorizontal.Right, true, SetOwnerWindow);
            ComponentByType<ViewRegistry>().RegisterView(typeof(NotifierCheckReminderModel), typeof(NotifierCheckReminder), false, WindowAlignmentVertical.Bottom, WindowAlignmentHorizontal.Right, true, SetOwnerWindow);
            ComponentByType<ViewRegistry>().RegisterView(typeof(MelmeTor.UI.MessageBoxModel), typeof(CalvaTia.Common.UI.MessageBox), false, WindowAlignmentVertical.Center, WindowAlignmentHorizontal.Center, true, SetOwnerWindow);
            ComponentByType<ViewRegistry>().RegisterView(typeof(BuilderDocument), typeof(CalvaTia.Builder.UI.Window), true, WindowAlignmentVertical.Center, WindowAlignmentHorizontal.Center, true, SetOwnerWindow);
        }
        private void InitFeatures() { SlideProofFeatures.Init(); }
        public void InitPPTVersionDependentFeatures()
        {
            // isAtLeast2010 is true for 2010 and every later version, but is2010 is true only for
            // exactly 2010. On 2013, for example, undo and theme colors are enabled while the 2010
            // math-zone handling stays off. Before 2010 all of these flags are false. They are
            // static and are set before CreateComponents, so components see them when they
            // initialize.
            MelmeTor.Application.Deployment.Version pptVersion = Application.ToVersion();
            bool isAtLeast2010 = pptVersion >= PPTVersions.VERSION_2010;
            bool is2010 = pptVersion == PPTVersions.VERSION_2010;
            RootNode.SupportsUndo                                   = isAtLeast2010;
            ColorFactory.SupportsThemeColors                        = isAtLeast2010;
            ShapeWrapper.ApplicationSupportsSmartArtsAndCharts      = isAtLeast2010;
            ShapeWrapper.ApplicationSupportsReflection              = isAtLeast2010;
            ShapeWrapper.ApplicationSupportsSoftEdge                = isAtLeast2010;
            TextFrameWrapperBase.ApplicationRequires2010MathZoneHandling = is2010;
            RuleUpdateAgenda.SupportsAgenda                         = isAtLeast2010;
            BuilderUtils.SupportsSections                           = isAtLeast2010;
            PresentationSaveUtils.SupportsSections                  = isAtLeast2010;
            PptUtils.SupportsSmartArtTextRanges                     = isAtLeast2010;
            NetworkPathConverter.PPTVersion                         = pptVersion;
        }
        public void CreateComponents()
        {
            Execute.Call(
            () =>
            {
                // The pool, Session and Analytics were created by earlier steps and are added as
                // they are. The other components come from Factory.Create with this container as
                // their parent. Preferences is already in the tree from InitPreferences.
                Components.AddNode(WorkerThreadPool);
                Components.AddNode(Session);
                Components.AddNode(Factory.Create<CalvaTia.UiHub.UiHub>(this));
                Components.AddNode(Factory.Create<ViewRegistry>(this));
                Components.AddNode(Factory.Create<CalvaTia.Limitations.Limitations>(this));
                Components.AddNode(Analytics);
                Components.AddNode(Factory.Create<CrashDetection>(this));
                Components.AddNode(Factory.Create<CalvaTia.AutoStart>(this));
                // PptApi is the only component here that receives the PowerPoint Application
                // object directly.
                Components.AddNode(Factory.Create<CalvaTia.PptApi.PptApi>(this, Application));
                Components.AddNode(Factory.Create<CalvaTia.Library.Models.Cache>(this));
                Components.AddNode(Factory.Create<CalvaTia.UI.UI>(this));
                Components.AddNode(Factory.Create<UnhandledErrorHandler>(this, false));
                Components.AddNode(Factory.Create<CalvaTia.WindowManagement.WindowManagement>(this));
                // Resources are looked up in both this assembly and the MelmeTor utility assembly.
                Components.AddNode(Factory.Create<MelmeTor.Application.Resources.Resources>(this, new Assembly[] { typeof(SlideProof).Assembly, typeof(MelmeTor.Utils).Assembly }));
                Components.AddNode(Factory.Create<CalvaTia.Library.Library>(this));
                Components.AddNode(Factory.Create<Proofing.Proofing>(this));
                Components.AddNode(Factory.Create<CalvaTia.Agenda.Agenda>(this));
                Components.AddNode(Factory.Create<CalvaTia.Alignment.Alignment>(this));
                Components.AddNode(Factory.Create<Colors.Colors>(this));
                Components.AddNode(Factory.Create<Placeholder.Placeholder>(this));
                Components.AddNode(Factory.Create<CalvaTia.SaveAndSend.SaveAndSend>(this));
                Components.AddNode(Factory.Create<CalvaTia.TemplateChanger.TemplateChanger>(this));
                Components.AddNode(Factory.Create<CalvaTia.StylePainter.StylePainter>(this));
                Components.AddNode(Factory.Create<CalvaTia.FormatPainter.FormatPainter>(this));
                Components.AddNode(Factory.Create<PowerShapes.PowerShapes>(this));
                Components.AddNode(Factory.Create<CalvaTia.Builder.Builder>(this));
                Components.AddNode(Factory.Create<Content.Content>(this));
                Components.AddNode(Factory.Create<Development.Development>(this));
                Components.AddNode(Factory.Create<Support.Support>(this));
                Components.AddNode(Factory.Create<Productivity.Productivity>(this));
                Components.AddNode(Factory.Create<CalvaTia.Settings.Settings>(this));
                Components.AddNode(Factory.Create<CalvaTia.Shortcuts>(this));
                Components.AddNode(Factory.Create<CalvaTia.Ribbon.Ribbon>(this));
                Components.AddNode(Factory.Create<CalvaTia.AutoUpdate.AutoUpdate>(this));
                Components.AddNode(Factory.Create<CalvaTia.ExcelLink.ExcelLink>(this));
            },
            Execute.Mode.Sync
                    );
        }
        public void InitComponents()
        {
            Execute.Call(
            () =>
            {
                // This order is required. BeforeInit receives the session, dependencies are
                // resolved once every component has been added, then Init runs, and AfterInit gets
                // the session last.
                Components.BeforeInit(Session);
                Components.ResolveDependencies(this);
                Components.Init();
                Components.AfterInit(Session);
            },
            Execute.Mode.Sync
                    );
        }
        private void ExitComponents()
        {
            // This runs before NullifyReferences, so components can still reach PowerPoint while
            // they exit.
            Execute.Call(
            () => { Components.Exit(); },
            Execute.Mode.Sync
                    );
        }
        /// <summary>
        /// Clearing the reference before TwoPassGC leaves the PowerPoint object unreachable from
        /// this container when garbage collection runs.
        /// </summary>
        private void NullifyReferences() { Application = null; }
        private void TwoPassGC() { Utils.TwoPassGC(); }
        /// <summary>
        /// Makes PowerPoint's main window the owner of the WPF window, which keeps the window tied
        /// to PowerPoint. It reads Application.HWND, so it depends on Application being set, which
        /// is true until NullifyReferences runs.
        /// </summary>
        private void SetOwnerWindow(System.Windows.Window window)
        {
            Execute.Call(
            () =>
            {
                WindowInteropHelper helper = new WindowInteropHelper(window);
                helper.Owner = new IntPtr(Application.HWND);
            },
            Execute.Mode.Sync
                    );
        }
        /// <summary>
        /// Same as the overload above, for WindowBase windows. Both overloads exist so that views
        /// of either window type can be registered.
        /// </summary>
        private void SetOwnerWindow(WindowBase window)
        {
            Execute.Call(
            () =>
            {
                WindowInteropHelper helper = new WindowInteropHelper(window);
                helper.Owner = new IntPtr(Application.HWND);
            },
            Execute.Mode.Sync
                    );
        }
        /// <summary>
        /// Set by the constructor and cleared to null during shutdown.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Application Application { get; set; }
        /// <summary>
        /// Set by InitPreferences and also read by the version check, configuration and analytics
        /// steps.
        /// </summary>
        public AppPreferences                           Preferences { get; set; }
        public CalvaTia.Analytics.Analytics     Analytics   { get; set; }
        public Session                                  Session     { get; set; }
        public WorkerThreadPool                         WorkerThreadPool { get; set; }
    }
    /// <summary>
    /// COM clients create this control through its ProgId and fixed Guid. AutoDispatch exposes only
    /// the members that are not marked ComVisible(false).
    /// </summary>
    [ComVisible(true)]
    [ProgId("CalvaTia.SlideProofTaskPane")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Guid("0CEC8399-722F-4688-BB26-02FEAD1C5DFE")]
    public class SlideProofTaskPane : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Holds the WPF pane and is non-null only between Init and Exit. IsInitialized is derived
        /// from this field.
        /// </summary>
        private System.Windows.Controls.UserControl                   mainPane;
        /// <summary>
        /// Hosts the WPF pane inside this WinForms control.
        /// </summary>
        private ElementHost                                           host;
        public SlideProofTaskPane()
        {
            Logger.Debug(w.axo(1580169103));
            // The control is white from construction on, before any pane is hosted.
            BackColor = GetBackgroundColor();
        }
        [ComVisible(false)]
        public virtual void Init(WindowPane pane)
        {
            Logger.Debug(w.axo(1580169139));
            mainPane = new CalvaTia.WindowManagement.UI.WpfPane {DataContext = pane};
            host  = new CalvaTia.Common.UI.NavigationKeysConfiningElementHost {Child = mainPane, Dock = DockStyle.Fill, BackColor = GetBackgroundColor()};
            Controls.Add(host);
        }
        [ComVisible(false)]
        public virtual void Exit()
        {
            Logger.Debug(w.axo(1580169169));
            // The host is removed from Controls before it is disposed. Both fields are then
            // nulled, so a repeat call to Exit does nothing.
            if (host != null)
            {
                Controls.Remove(host);
                host.Dispose();
                host = null;
            }
            if (mainPane != null)
            {
                // Clearing DataContext detaches the pane from the WindowPane before the field is
                // dropped.
                mainPane.DataContext = null;
                mainPane             = null;
            }
        }
        [ComVisible(false)]
        public virtual bool IsInitialized { get { return mainPane != null; } }
        [ComVisible(false)]
        public virtual System.Windows.Controls.UserControl MainPane { get { return mainPane; } }
        [ComVisible(false)]
        private System.Drawing.Color GetBackgroundColor() { return System.Drawing.Color.White; }
    }
}
