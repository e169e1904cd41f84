using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using MelmeTor.Extensions;
using MelmeTor.Os;

namespace MelmeTor.Application.Deployment
{
    /// <summary>
    /// Init must be called before any other member is used. BinaryPath, SolutionFilePath and
    /// AppDataPath all read state that Init sets.
    /// </summary>
    public static class AppInfo
    {
        /// <summary>
        /// True when initialized for unit tests.
        /// </summary>
        private static Boolean IsUnitTestMode;

        /// <summary>
        /// Assembly of main application.
        /// </summary>
        public static Assembly Assembly { get; private set; }

        /// <summary>
        /// Information about assembly file.
        /// </summary>
        public static FileVersionInfo AssemblyFileInfo { get; private set; }

        /// <summary>
        /// Release tier, typically beta vs. release.
        /// </summary>
        public static ReleaseTiers ReleaseTier { get; private set; }

        /// <summary>
        /// Current version of application.
        /// </summary>
        public static Version CurrentVersion { get; private set; }

        /// <summary>
        /// Current version of windows.
        /// </summary>
        public static Version WindowsVersion { get; private set; }

        /// <summary>
        /// Information about product used in various paths and application locators.
        /// </summary>
        public static Product Product { get; private set; }
        
        /// <summary>
        /// Path to application data folder (initialized on demand).
        /// </summary>
        public static String AppDataPath
        {
            get
            {
                // The path is rebuilt on every read and the directory is created if absent. In
                // unit test mode it points under Temp instead of local app data.
                var result = IsUnitTestMode ? BuildAppDataPathForUnitTest(AppInfo.Product) : BuildLocalAppDataPath(AppInfo.Product);

                if (!Directory.Exists(result))
                {
                    Directory.CreateDirectory(result);
                }

                return result;
            }
        }

        /// <summary>
        /// Full path to the directory where dlls/exes are stored.
        /// Note: Primary EntryAssembly should be registered at AppInfo.Init for this to work correctly.
        /// </summary>
        public static String BinaryPath
        {
            get
            {
                return new FileInfo(AppInfo.Assembly.Location).Directory.FullName;
            }
        }

        /// <summary>
        /// Local Path of Solution file.
        /// </summary>
        public static DirectoryInfo SolutionFilePath
        {
            get
            {
                FileInfo assemblyFile = new FileInfo(AppInfo.Assembly.Location);

                // We are expecting that the assembly is located in either 64 or 86bit folder which is inside bin folder.
                // Bin folder is expected to be first directory
                if ((assemblyFile.Directory.Name == ("86")
                    || assemblyFile.Directory.Name == ("64"))
                    && assemblyFile.Directory.Parent.Name == ("bin"))
                {
                    // For ...\Repo\Proj\bin\64\App.dll this returns Repo: the parent of the folder
                    // that contains bin.
                    return assemblyFile.Directory.Parent.Parent.Parent;
                }

                throw new DirectoryNotFoundException(("Current Folder hierarchy is not in expected format."));
            }
        }

        /// <summary>
        /// Returns true if the directory of application is ProgramFiles or ProgramFiles (X86).
        /// </summary>
        public static Boolean IsInstalledForAllUsers
        {
            get
            {
                var programFilesPath = Folders.ProgramFiles;
                var programFilesX86Path = Folders.ProgramFilesX86;

                // Each program files folder is compared case-insensitively as a prefix of
                // BinaryPath, and a null folder is skipped.
                return
                    (programFilesPath.IsNotNull() && AppInfo.BinaryPath.StartsWithIgnoreCase(programFilesPath)) ||
                    (programFilesX86Path.IsNotNull() && AppInfo.BinaryPath.StartsWithIgnoreCase(programFilesX86Path));
            }
        }

        /// <summary>
        /// Initializes AppInfo.
        /// </summary>
        public static void Init(System.Reflection.Assembly assembly)
        {
            // Versioning.Init and ReleaseTier must be set before CurrentVersion and Product,
            // because both are built from them.
            AppInfo.Assembly = assembly;
            Versioning.Init(assembly);
            AppInfo.ReleaseTier = ExtractReleaseTier(assembly);
            AppInfo.AssemblyFileInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            AppInfo.CurrentVersion = new Version(Versioning.AssemblyVersion, AppInfo.ReleaseTier, MelmeTor.Patterns.Singleton<Version.FullVersionComparer>.Instance);
            AppInfo.WindowsVersion = OsVersionExtractor.WindowsVersion;
            AppInfo.Product = new Product(string.Empty, AppInfo.AssemblyFileInfo.CompanyName, AppInfo.AssemblyFileInfo.ProductName, AppInfo.ReleaseTier);
        }

        /// <summary>
        /// Initializes AppInfo in unit test mode.
        /// </summary>
        public static void InitForUnitTest(System.Reflection.Assembly assembly)
        {
            Init(assembly);
            // The flag is set after Init, so from here on AppDataPath resolves under the Temp
            // folder.
            IsUnitTestMode = true;
        }

        /// <summary>
        /// Logs AppInfo.
        /// </summary>
        public static void LogAppInfo()
        {
            Logging.Logger.Debug(("Company Name: {0}"), Product.PublisherName);
            Logging.Logger.Debug(("Product Name: {0}"), Product.ProductName);
            Logging.Logger.Debug(("Deployment Product Name: {0}"), DeploymentProductName);
            Logging.Logger.Debug(("Release Tier: {0}"), ReleaseTier);
            Logging.Logger.Debug(("Assembly CurrentVersion: {0}"), CurrentVersion);
            Logging.Logger.Debug(("AppData Path: {0}"), AppDataPath);
            Logging.Logger.Debug(("Executable File: {0}"), BinaryPath);
            Logging.Logger.Debug(("Executing Assembly: {0}"), Assembly.GetExecutingAssembly().FullName);
            // GetCallingAssembly reports whichever assembly called LogAppInfo, not necessarily the
            // main application.
            Logging.Logger.Debug(("Calling Assembly: {0}"), Assembly.GetCallingAssembly().FullName);
            Logging.Logger.Debug(("Deployed for all users? {0}"), IsInstalledForAllUsers);
            Logging.Logger.Debug(("Is user in the admin group? {0}"), UserAccountControl.IsUserInAdminGroup());
            Logging.Logger.Debug(("OS Version: {0}"), Environment.OSVersion);
            Logging.Logger.Debug((".NET Version: {0}"), Environment.Version);
            Logging.Logger.Debug(("Process Bit: {0}"), IntPtr.Size * 8);
            Logging.Logger.Debug(("Processor Count: {0}"), Environment.ProcessorCount);
            Logging.Logger.Debug(("Is Debug Build? {0}"), Utils.IsDebug());
            Logging.Logger.Debug(("Time UTC: {0}"), DateTime.UtcNow);
        }

        /// <summary>
        /// Determines AppDataPath for product.
        /// </summary>
        public static String BuildLocalAppDataPath(Product product)
        {
            return BuildAppDataPath(Folders.AppDataLocal, product);
        }

        /// <summary>
        /// Determines AppDataPath for product in unit test mode.
        /// </summary>
        public static String BuildAppDataPathForUnitTest(Product product)
        {
            return BuildAppDataPath(Folders.Temp, product);
        }

		/// <summary>
		/// Builds the path for app data.
		/// </summary>
		public static String BuildAppDataPath(string root, Product product)
		{
			ThrowUtils.ThrowIfArgNull(product, ("productName"));
			// For root R, publisher "Pub" and product "Tool" this gives R\Pub\Tool.
			return Path.Combine(root, product.PublisherName, product.ProductName);
		}

        /// <summary>
        /// Name of the product that has been deployed.
        /// </summary>
        public static String DeploymentProductName
        {
            get
            {
                return AppInfo.AppendReleaseTier(AppInfo.AssemblyFileInfo.ProductName, AppInfo.ReleaseTier);
            }
        }

        /// <summary> Appends release tier to application name.
        /// </summary>
        public static String AppendReleaseTier(String productName, ReleaseTiers releaseTier)
        {
            // Stable names are left unchanged. Every other tier is appended, e.g. "Tool" with Beta
            // becomes "Tool[Beta]".
            if (releaseTier == ReleaseTiers.Stable)
            {
                return productName; // app name already includes the info we need
            }

            return String.Format(("{0}[{1}]"), productName, releaseTier);
        }

        /// <summary>
        /// Obtains release level from name of assembly.
        /// </summary>
        static ReleaseTiers ExtractReleaseTier(Assembly assembly)
        {
            // An assembly without a title attribute is treated as Stable.
            var result = ReleaseTiers.Stable;
            var titleAttribute = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false).FirstOrDefault() as AssemblyTitleAttribute;

            if (titleAttribute.IsNotNull())
            {
                result = ExtractReleaseTier(titleAttribute.Title);
            }

            return result;
        }

        /// <summary>
        /// Extracts release tier from application name.
        /// </summary>
        public static ReleaseTiers ExtractReleaseTier(String applicationName)
        {
            ReleaseTiers result = ReleaseTiers.Stable;

            if (!String.IsNullOrEmpty(applicationName))
            {
                // This is a case-insensitive substring match against every enum name. If several
                // names match, the one declared last wins. A null or empty name gives Unknown.
                foreach (ReleaseTiers releaseTier in EnumExtensions.Values<ReleaseTiers>())
                {
                    // Look for 'beta' in the name (!)
                    if (applicationName.ContainsCaseInsensitive(releaseTier.ToString()))
                    {
                        result = releaseTier;
                    }
                }
            }
            else
            {
                result = ReleaseTiers.Unknown;
            }

            return result;
        }
    }
}
