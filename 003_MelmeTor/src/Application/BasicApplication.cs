using System;
using System.IO;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace MelmeTor.Application
{
    /// <summary>
    /// Simple application containing minimal loading methods.
    /// </summary>
    public class BasicApplication
    {
        /// <summary>
        /// The order matters. AppInfo.Init must run first because InitPreferences reads
        /// AppInfo.AppDataPath, which is built from the Product that Init sets. Logging is set up
        /// before the exception handler so the handler can log.
        /// </summary>
        public BasicApplication(System.Reflection.Assembly assembly, String name)
        {
            Assembly = assembly;
            Name = name;
            Container = new Container();

            InitAppInfo();
            InitLogging();
            InitExceptionHandler();
            InitPreferences();
        }

        /// <summary>
        /// Assembly of main application.
        /// </summary>
        public System.Reflection.Assembly Assembly { get; set; }

        /// <summary>
        /// Name of application
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Base object of application.
        /// </summary>
        public Container Container { get; set; }

        /// <summary>
        /// Object managing application wide preferences.
        /// </summary>
        public MelmeTor.Application.Preferences.AppPreferences Preferences { get; set; }

        private UnhandledErrorHandler ExceptionHandler { get; set; }
        public MelmeTor.Application.Preferences.PreferencesFile PreferencesFile;

        /// <summary>
        /// Initializes AppInfo object.
        /// </summary>
        private void InitAppInfo()
        {
            Deployment.AppInfo.Init(Assembly);
        }

        /// <summary>
        /// Initializes logger.
        /// </summary>
        private void InitLogging()
        {
            // Index 0 of GetCommandLineArgs is the executable, so only the first real argument (or
            // null) is passed to the logger bootstrap.
            Logging.NLogLogger.Bootstrap(Environment.GetCommandLineArgs().Length > 1 ? Environment.GetCommandLineArgs()[1] : null);
        }

        /// <summary>
        /// Initializes exception handler.
        /// </summary>
        private void InitExceptionHandler()
        {
            ExceptionHandler = new UnhandledErrorHandler(Container, true);
            ExceptionHandler.Init();
        }

        /// <summary>
        /// Initializes preferences.
        /// </summary>
        private void InitPreferences()
        {
            // For Name "Editor" this gives AppDataPath\preferences_Editor.xml. Reading AppDataPath
            // creates the directory if it is missing.
            var preferencesFilePath = new FileInfo(Path.Combine(Deployment.AppInfo.AppDataPath, ("preferences_") + this.Name + (".xml")));
            Preferences = new MelmeTor.Application.Preferences.AppPreferences(Container,
                MelmeTor.Application.Preferences.AppPreferences.CreatePreferencesFile(preferencesFilePath, true, out this.PreferencesFile));
            // Registering the preferences in the container lets other components look them up.
            Container.Components.AddNode(Preferences);
        }
    }
}
