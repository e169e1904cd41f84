/*
 * Command-line entry point that maps a command name and its arguments to one entry in a fixed
 * table of actions. The actions register or unregister the add-in's COM classes, download and
 * install an MSI update, run diagnostics, open a tutorial file, and repair add-in load settings.
 * Main always calls Init first, which sets up app info, logging and a preferences container and
 * then builds the command table, so no lookup can happen before it. Context splits the arguments
 * into a command type and a data array, whose length must match the command's declared argument
 * count. Every failure inside the try block is logged and becomes exit code -1.
 */
using System;
using System.IO;
using System.Linq;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Preferences;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Os;
using MelmeTor.Os.Registry;

namespace LordaVo
{
    /// <summary>
    /// Main picks the table entry whose Type equals the parsed command with First, so each value
    /// needs an entry in CreateCommands; with no entry First throws, and if there were duplicates
    /// the earliest would win.
    /// </summary>
    public enum CommandType
    {
        Register,
        Unregister,
        Update,
        Diagnostic,
        SlideProofThankYouPage,
        OpenTutorial,
        EnableAddin,
    }

    /// <summary>
    /// Registrator and Updater parse this from command-line text with Enum.Parse, so the member
    /// names are the accepted spellings.
    /// </summary>
    public enum InstallationType
    {
        /// <summary>
        /// In HKEY_CURRENT_USER
        /// <para>Does not require to be executed as a privileged user</para>
        /// </summary>
        CurrentUser,

        /// <summary>
        /// In HKEY_LOCAL_MACHINE
        /// <para>Requires to be executed as a privileged user</para>
        /// </summary>
        AllUsers,
    }

    /// <summary>
    /// Parsed by name from the third argument of Register and Unregister; it decides which
    /// connect-class registration Registrator performs.
    /// </summary>
    public enum RuntimeType
    {
        /// <summary>
        /// Registers the managed assembly itself with its CodeBase and RuntimeVersion
        /// </summary>
        Mscoree,

        /// <summary>
        /// <para>Registers the native runtime shim as InprocServer32, <see cref="Registrator.Shim32"/> or <see cref="Registrator.Shim64"/> depending on the platform</para>
        /// </summary>
        Shim,
    }

    public class Program
    {
        private static readonly string AppName = "LordaVo.exe";
        /// <summary>
        /// Filled once by Init; Main searches it by Type.
        /// </summary>
        private static Command[] _Commands;

        /// <summary>
        /// Returns 0 if all went well; all other values are error conditions.
        /// </summary>
        public static int Main(string[] args)
        {
            // Init runs outside the try block, so an exception thrown while initialising escapes
            // Main instead of becoming -1.
            Init();
            try
            {
                // With no arguments the Diagnostic entry runs with null data; its action ignores
                // the data, and this path skips the argument-count check.
                if (args.Length == 0)
                {
                    // Display diagnostics by default.
                    _Commands.First(c => c.Type == CommandType.Diagnostic).Execute(null);
                    return 0;
                }

                Context context = new Context(args);
                Command command = _Commands.First(c => c.Type == context.Command);

                // Example: Register declares three arguments, so if Context yields only an
                // assembly path and an installation type, Data.Length is 2 and this throws
                // "Invalid command Register 3 != 2", which the general catch logs and turns into
                // -1.
                if (command.NumArguments != context.Data.Length)
                {
                    throw new ArgumentException(String.Format("Invalid command {0} {1} != {2}", command.Type, command.NumArguments, context.Data.Length));
                }

                Logger.Instance.Debug("Entering {0} ..", command.Type);
                command.Execute(context.Data);
                return 0;
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access failures, such as writing under HKEY_LOCAL_MACHINE in AllUsers mode
                // without elevation, are logged separately but return the same -1 as any other
                // error.
                Logger.Instance.Debug("Access Denied\n{0}\n{1}", ex.Message, ex.StackTrace);
                return -1;
            }
            catch (Exception ex)
            {
                Logger.Instance.Debug("Error\n{0}\n{1}", ex.Message, ex.StackTrace);
                return -1;
            }
        }

        private static void Init()
        {
            // AppInfo must be initialised before the cleanup, because NLogLogger.Cleanup reads
            // AppInfo.AppDataPath.
            AppInfo.Init(typeof(Program).Assembly);

            // Cleanup failures are swallowed so that they cannot stop startup.
            try
            {
                NLogLogger.Cleanup(AppInfo.AppDataPath);
            }
            catch { }

            // The cast assumes Logger.Instance is the NLogLogger that was just initialised;
            // console output is added on top of it.
            NLogLogger.Init(typeof(Program).Assembly);
            (Logger.Instance as NLogLogger).InitLoggerConsole();

            Container container = new Container();
            {
                container.Components.AddNode(new AppPreferences(container, new PreferencesMemory()));
            }
            _Commands = CreateCommands(container);
        }

        /// <summary>
        /// Each entry pairs a command type with the exact number of string arguments Main will
        /// require and an action that receives them in order.
        /// </summary>
        private static Command[] CreateCommands(Container container)
        {
            Command[] commands =
            {
                new Command
                {
                    Type = CommandType.Register,
                    NumArguments = 3,
                    Execute = c =>
                    {
                        // Arguments: assembly path, installation type name, runtime type name.
                        // Enum.Parse is case-sensitive here and throws for unknown names, which
                        // Main reports as -1.
                        string assemblyFile = c[0];
                        InstallationType installationType = (InstallationType)Enum.Parse(typeof(InstallationType), c[1]);
                        RuntimeType runtimeType = (RuntimeType)Enum.Parse(typeof(RuntimeType), c[2]);
                        Registrator registrator = new Registrator(assemblyFile, installationType, runtimeType);
                        registrator.Register();
                        Logger.Instance.Debug("Registered Connect and TaskPane with {0} and Runtime {1}", installationType, runtimeType);
                    }
                },
                new Command
                {
                    Type = CommandType.Unregister,
                    NumArguments = 3,
                    Execute = c =>
                    {
                        // Takes the same three arguments as Register, so the same keys are
                        // computed and then removed.
                        string assemblyFile = c[0];
                        InstallationType installationType = (InstallationType)Enum.Parse(typeof(InstallationType), c[1]);
                        RuntimeType runtimeType = (RuntimeType)Enum.Parse(typeof(RuntimeType), c[2]);
                        Registrator registrator = new Registrator(assemblyFile, installationType, runtimeType);
                        registrator.Unregister();
                        Logger.Instance.Debug("Unregistered Connect and TaskPane with {0}", installationType, runtimeType);
                    }
                },
                new Command
                {
                    Type = CommandType.Update,
                    NumArguments = 2,
                    Execute = c =>
                    {
                        // Updater's constructor rejects a non-absolute uri before anything is
                        // downloaded.
                        string uri = c[0];
                        InstallationType installationType = (InstallationType)Enum.Parse(typeof(InstallationType), c[1]);
                        Updater updater = new Updater(uri, installationType);
                        updater.Execute();
                        Logger.Instance.Debug("Installed {0} with {1}", uri, installationType);
                    }
                },
                new Command
                {
                    Type = CommandType.Diagnostic,
                    NumArguments = 0,
                    Execute = c =>
                    {
                        Diagnostic diagnostic = new Diagnostic();
                        diagnostic.Execute();
                    }
                },
                new Command
                {
                    Type = CommandType.SlideProofThankYouPage,
                    NumArguments = 0,
                    Execute = c =>
                    {
                    }
                },
                new Command
                {
                    Type = CommandType.OpenTutorial, 
                    NumArguments = 0,
                    Execute = c =>
                    {
                        // The tutorial the add-in keeps in the product's app-data folder, opened with the shell.
                        string tutorial = Path.Combine(PathLocations.GetDeploymentFolder(), "Evvotix Tutorial.pptx");
                        // A missing tutorial is raised as an exception, so Main returns -1 instead
                        // of handing a nonexistent path to the shell.
                        if (!File.Exists(tutorial))
                        {
                            throw new FileNotFoundException("No tutorial at " + tutorial, tutorial);
                        }
                        new ProcessStarter().RunSafe(tutorial);
                    }
                },
                new Command
                {
                    Type = CommandType.EnableAddin, 
                    NumArguments = 0,
                    Execute = c =>
                    {
                        // Takes no arguments; it repairs load-behaviour and disabled-item values
                        // under both the current-user and local-machine roots.
                        new AddinEnabler().Run();
                        Logger.Instance.Debug("AddinEnabler done.");
                    }
                }
            };

            return commands;
        }
    }
}
