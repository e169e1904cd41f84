/*
 * Drives automatic updates and the status text shown for them. The constructor creates the
 * preferences and the status objects and sets the initial status. Init hooks registration changes
 * and starts a check, which runs only when auto update is enabled and the product is registered. A
 * check selects a version listing from the base URL, the install scope and the release tier. When
 * the check reports a newer entry, the code marks an update as available and launches the separate
 * updater process with the download URL and the installation type.
 */
using System;
using CalvaTia.Limitations;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Info;
using MelmeTor.Application.Localization;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Os;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Component = MelmeTor.Model.Component;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.AutoUpdate
{
    public partial class AutoUpdate : Component
    {
        private DocObj<bool> isAutoUpdateEnabled;
        private DocObj<bool> isUpdateAvailable;
        private DocObj<LocalizedText> statusText;
        private DocObj<string> autoUpdateUrl;
        private Limitations.Limitations limitations;

        public AutoUpdate(Container container) : base(container)
        {
            StatusText = new DocObj<LocalizedText>(Container, LocalizedText.Empty);
            // The enabled preference defaults to true in release builds and false in debug builds.
            IsAutoUpdateEnabled = DocFactory.CreatePref(Container, PREFERENCE_AUTO_UPDATE_ENABLED, !MelmeTor.Utils.IsDebug());
            IsAutoUpdateEnabled.PropertyChanged += delegate
            {
                OnIsAutoUpdateEnabledChanged();
            };

            // This preference's value is the base for both the listing URL and the download URL.
            AutoUpdateUrl = DocFactory.CreatePref(container, PREFERENCE_AUTO_UPDATE_URL, DEFAULT_AUTO_UPDATE_URL, true, true);


            IsUpdateAvailable = new DocObj<bool>(Container, false);
            IsUpdateAvailable.ForceUiThreadOnly = true;
            IsUpdateAvailable.PropertyChanged += UpdateStatus;
            // Runs once here so StatusText is set before any change fires. It reads
            // IsAutoUpdateEnabled, which is why that preference is created first.
            UpdateStatus();
        }

        public static readonly string PREFERENCE_AUTO_UPDATE_ENABLED = "AutoUpdateEnabled";
        public static readonly string PREFERENCE_AUTO_UPDATE_URL = "AutoUpdateUrl";
        public static readonly string PROCESS_NAME = "LordaVo";

        public static readonly string DEFAULT_AUTO_UPDATE_URL = "http://updates.example/Versions";

        public override void Init()
        {
            base.Init();
            // The registration handler is attached before the first check, so a later registration
            // change starts another check.
            InitHandlers();
            StartCheckAndUpdateAsync();
        }

        public override void Exit()
        {
            // Removes the subscription added in InitHandlers. Init and Exit must be paired, or the
            // handler is attached twice or left behind.
            ExitHandlers();
            base.Exit();
        }

        public virtual void InitHandlers()
        {
            // Limitations is injected and must be set before Init runs, since this line reads it.
            Limitations.IsRegistered.PropertyChanged += OnLimitationsChanged;
        }

        public virtual void ExitHandlers()
        {
            Limitations.IsRegistered.PropertyChanged -= OnLimitationsChanged;
        }

        public override IEnumerable<TreeNode> CreateSettings()
        {
            // The enabled checkbox is nested inside the description node and uses the preference
            // name as its Id.
            return new TreeNode[]
            {
                new TreeNodeDescription(Container, new LocalizedText("SETTINGS_AUTO_UPDATE"), new LocalizedText("AUTO_UPDATE_LAST_CHECK"),
                new TreeNodeBool(Container, new LocalizedText("AUTO_UPDATE_ENABLED"), LocalizedText.Empty, IsAutoUpdateEnabled) { Id = PREFERENCE_AUTO_UPDATE_ENABLED, IsRelevantForPaneRegister = true })
            };
        }

        public DocObj<bool> IsAutoUpdateEnabled
        {
            get { return isAutoUpdateEnabled; }
            private set { isAutoUpdateEnabled = value; }
        }

        public DocObj<bool> IsUpdateAvailable
        {
            get { return isUpdateAvailable; }
            private set { isUpdateAvailable = value; }
        }

        public DocObj<LocalizedText> StatusText
        {
            get { return statusText; }
            private set { statusText = value; }
        }

        public DocObj<string> AutoUpdateUrl
        {
            get { return autoUpdateUrl; }
            private set { autoUpdateUrl = value; }
        }

        [Inject]
        public Limitations.Limitations Limitations
        {
            get { return limitations; }
            set { limitations = value; }
        }

        public virtual void StartCheckAndUpdateAsync()
        {
            // Both conditions are required. A skipped check is retried when the registration flag
            // changes, but re-enabling auto update only refreshes the status text.
            if (IsAutoUpdateEnabled.Value && Limitations.IsRegistered.Value)
            {
                CheckAndUpdateAsync();
            }
        }

        public virtual void CheckAndUpdateAsync()
        {
            // Example: an all-users install on the beta tier gives the base URL followed by
            // /ppc4x/beta/PerMachine/VersionListing.txt.
            string listingUrl = ListingUrl(AppInfo.CurrentVersion.ReleaseTier, AppInfo.IsInstalledForAllUsers);
            MelmeTor.Logging.Logger.Debug("Beginning auto update check, Listing URL: {0}", listingUrl);

            // OnUpdatePresent is the callback that receives the newer listing entry.
            var updateCheck = Container.Factory.Create<MsiUpdateCheck>(Container, listingUrl, new Action<MsiVersionListing.Entry>(OnUpdatePresent));
            updateCheck.CheckAndUpdateAsync();
        }

        public virtual void OnUpdatePresent(MsiVersionListing.Entry entry)
        {
            MelmeTor.Logging.Logger.Debug("New version available: {0}", entry.FileName);
            // Setting this fires UpdateStatus through the handler added in the constructor, so the
            // status text changes too.
            IsUpdateAvailable.Value = true;

            // The download URL is the base URL, a slash, then the entry's file name; for a file
            // name F this gives base/F.
            StartUpdaterProcess(AutoUpdateUrl.Value + "/" + entry.FileName, InstallationTypeFromAppInfo());
        }

        public virtual void StartUpdaterProcess(string url, string installationType)
        {
            ProcessStarter processStarter = Container.Factory.Create<ProcessStarter>();
            // Only one updater instance is launched; if a process with this name is already
            // running, nothing is started.
            if (!processStarter.IsRunning(PROCESS_NAME))
            {
                MelmeTor.Logging.Logger.Debug("Update check completed, starting updater process {0} {1}", url, installationType);

                var path = Path.Combine(AppInfo.BinaryPath, string.Format("{0}.exe", PROCESS_NAME));
                // Double quotes are percent-encoded so the URL cannot close its quoted argument
                // early. A null URL passes through and formats as empty.
                var safeUrl = url == null ? url : url.Replace("\"", "%22");
                // Example: URL U with a per-user install gives -Update "U" "CurrentUser".
                var args = string.Format("-Update \"{0}\" \"{1}\"", safeUrl, installationType);

                processStarter.RunHidden(path, args);
            }
            else
            {
                MelmeTor.Logging.Logger.Debug("Update check completed, no update required.");
            }
        }

        public virtual string InstallationTypeFromAppInfo()
        {
            if (!AppInfo.IsInstalledForAllUsers)
            {
                return "CurrentUser";        
            }

            return "AllUsers";
        }

        public virtual string ListingUrl(ReleaseTiers rt, bool isInstalledForAllUsers)
        {
            ReleaseTierUrls releaseTierUrls = null;

            if (isInstalledForAllUsers)
            {
                releaseTierUrls = new ReleaseTierUrls(
                AutoUpdateUrl.Value + "/ppc4x/release/PerMachine/VersionListing.txt",
                AutoUpdateUrl.Value + "/ppc4x/alpha/PerMachine/VersionListing.txt",
                AutoUpdateUrl.Value + "/ppc4x/beta/PerMachine/VersionListing.txt"
                );
            }
            else
            {
                releaseTierUrls = new ReleaseTierUrls(
                AutoUpdateUrl.Value + "/ppc4x/release/PerUser/VersionListing.txt",
                AutoUpdateUrl.Value + "/ppc4x/alpha/PerUser/VersionListing.txt",
                AutoUpdateUrl.Value + "/ppc4x/beta/PerUser/VersionListing.txt"
                );
            }

            // The three URLs are passed in the order release, alpha, beta, and UrlByReleaseTier
            // picks one by tier.
            return releaseTierUrls.UrlByReleaseTier(rt);
        }

        private void OnLimitationsChanged(object sender, PropertyChangedEventArgs e)
        {
            StartCheckAndUpdateAsync();
        }

        /// <summary>
        /// Example: version text 4.1 and tier T in a release all-users build give "Version 4.1 T
        /// Per Machine". Debug builds append DEBUG instead of the install scope.
        /// </summary>
        public string Version
        {
            get
            {
                var sb = new StringBuilder("Version ");
                sb.Append(AppInfo.CurrentVersion.VersionText);
                sb.Append(' ');
                sb.Append(AppInfo.CurrentVersion.ReleaseTier);

                if (MelmeTor.Utils.IsDebug())
                {
                    sb.Append(" DEBUG");
                }
                else if(AppInfo.IsInstalledForAllUsers)
                {
                    sb.Append(" Per Machine");
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// The disabled state takes precedence: with auto update off, the text shows the disabled
        /// message even when an update was found.
        /// </summary>
        private void UpdateStatus()
        {
            if (IsAutoUpdateEnabled.Value)
            {
                if (IsUpdateAvailable.Value)
                {
                    StatusText.Value = new LocalizedText("AUTO_UPDATE_UPDATE_AVAILABLE");
                }
                else
                {
                    StatusText.Value = new LocalizedText("AUTO_UPDATE_UP_TO_DATE");
                }
            }
            else
            {
                StatusText.Value = new LocalizedText("AUTO_UPDATE_DISABLED");
            }
        }

        private void OnIsAutoUpdateEnabledChanged()
        {
            UpdateStatus();
        }

        /// <summary>
        /// This overload matches the PropertyChanged signature and is used as the IsUpdateAvailable
        /// handler.
        /// </summary>
        private void UpdateStatus(object sender, PropertyChangedEventArgs e)
        {
            UpdateStatus();
        }
    }
}
