/*
 * Collects a diagnostic snapshot of the machine for a PowerPoint add-in and packs it into a ZIP
 * archive. Execute runs a fixed sequence: it recreates an empty output folder, writes
 * Environment.log by running a list of collectors, copies the deployment folder's files next to
 * the log, zips the folder's files into the output file and then deletes the folder. All
 * collectors share one TextWriter held in LogWriter, which is set only while WriteLogFile runs, so
 * LogWrite works only inside that window. Registry checks are written as rows of strings and
 * evaluated by CheckRegistryKeys, which writes one log line per row, while progress lines go to
 * the shared logger through ConsoleWrite.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;
using MelmeTor.Extensions;
using MelmeTor.IO;
namespace LordaVo
{
    public partial class Diagnostic
    {
        public Diagnostic()
        {
        }
        /// <summary>
        /// Names every file that a deployment subfolder must contain to count as a full
        /// installation in IsValidInstallation; CheckAppData also treats these names as known
        /// files. Matching is by exact, case-sensitive file name, so a file with different casing
        /// makes a folder fail the check.
        /// </summary>
        private static string[] s_FILES_INSTALLATION = new string[] {"Microsoft.mshtml.dll", "SLIDE.CADCheck.dll", "SLIDE.CADHelper.dll", "SLIDE.PowerPointAPI.dll", 
            "SLIDE.VBA.dll", "SLIDE.VBAHelper.dll", "SLIDE.WPF.dll", "SlideProof.cmd", "SlideProof_ExcelChecklist.dll", 
            "SlideProof_PowerPointAddIn.dll", "SlideProof_PowerPointAddIn.dll.config", "SLIDE.PowerPointAPI.Server.exe", "SLIDE.PowerPointAPI.Server.exe.config", 
            "log4net.dll"};

        /// <summary>
        /// Used, together with s_FILES_RUNTIME_OPTIONAL, only by CheckAppData to decide whether a
        /// file in the deployment folder is logged plainly or with a leading '?' that marks it as
        /// unknown.
        /// </summary>
        private static string[] s_FILES_RUNTIME_MUST = new string[] {"SLIDE.PowerPointAPI.Server.exe", "mshtml.dll", "shdocvw.dll"};

        /// <summary>
        /// Has the same role as s_FILES_RUNTIME_MUST; CheckAppData does not tell the lists apart
        /// and only tests membership in any of the three arrays.
        /// </summary>
        private static string[] s_FILES_RUNTIME_OPTIONAL = new string[] {"SLIDE.PowerPointAPI.Server.config", "advapi32.dll", "kernel32.dll", "ntdll.dll", 
            "psapi.dll", "user32.dll", "ws2_32.dll"};

        /// <summary>
        /// Runs the steps strictly in this order, and no step catches its own exceptions, so a
        /// failure stops the sequence. For example, an exception while zipping leaves the output
        /// folder on disk because DeleteOutputDirectory is never reached.
        /// </summary>
        public void Execute()
        {
            WriteHeader();
            CreateOutputDirectory();
            // Must follow CreateOutputDirectory, because Environment.log is opened inside the
            // output folder and that folder has to exist.
            WriteLogFile();
            // Copying comes after the log is written so that ZipOutput, which takes whatever is in
            // the folder at that moment, picks up both the log and the copied files.
            CopyLogFiles();
            ZipOutput();
            // Runs last so that only the archive remains once the folder's contents have been
            // zipped.
            DeleteOutputDirectory();
        }

        private void WriteHeader()
        {
            ConsoleWrite("SDDUtils(Diagnostic)");
        }

        /// <summary>
        /// Guarantees an empty output folder. An existing folder is deleted recursively with all
        /// its contents, and then a new one is created. Each delete or create is followed by a 100
        /// ms pause before the next step.
        /// </summary>
        private void CreateOutputDirectory()
        {
            ConsoleWrite("CreateOutputDirectory");
            if (Directory.Exists(PathLocations.GetOutputFolder()))
            {
                ConsoleWrite("\tDeleting {0} ...", PathLocations.GetOutputFolder());
                Directory.Delete(PathLocations.GetOutputFolder(), true);
                Thread.Sleep(100);
            }
            // Checked again rather than assumed, so the folder is created both when it never
            // existed and after the deletion above.
            if (!Directory.Exists(PathLocations.GetOutputFolder()))
            {
                ConsoleWrite("\tCreating {0} ...", PathLocations.GetOutputFolder());
                Directory.CreateDirectory(PathLocations.GetOutputFolder());
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Points LogWriter at a writer for Environment.log only for the duration of Write, then
        /// clears it. File.OpenWrite does not truncate an existing file, which is why the freshly
        /// emptied folder from CreateOutputDirectory matters here.
        /// </summary>
        private void WriteLogFile()
        {
            ConsoleWrite("WriteLogFile");
            FileInfo file = new FileInfo(Path.Combine(PathLocations.GetOutputFolder(), "Environment.log"));
            using (FileStream stream = File.OpenWrite(file.FullName))
            using (StreamWriter sw = new StreamWriter(stream))
            {
                this.LogWriter = sw;
                this.Write();
                // Cleared before the using blocks dispose the writer, so after this method returns
                // the property never refers to a disposed writer.
                this.LogWriter = null;
            }
        }

        /// <summary>
        /// Copies each file directly inside the deployment folder, but not its subfolders, into the
        /// output folder under the same name. When the deployment folder is missing, the step does
        /// nothing. File.Copy is called without overwrite, so a name already present in the output
        /// folder throws and ends Execute.
        /// </summary>
        private void CopyLogFiles()
        {
            ConsoleWrite("CopyLogFiles");
            if (Directory.Exists(PathLocations.GetDeploymentFolder()))
            {
                // Directory.GetFiles returns only top-level files, so nested folders are not
                // copied.
                IEnumerable<FileInfo> files = from f in Directory.GetFiles(PathLocations.GetDeploymentFolder())
                                              select new FileInfo(f);
                foreach (FileInfo file in files)
                {
                    this.ConsoleWrite("\tCopying {0} ...", file.Name);
                    File.Copy(file.FullName, Path.Combine(PathLocations.GetOutputFolder(), file.Name));
                }
            }
        }

        /// <summary>
        /// Replaces any earlier archive at the output file path, then compresses the files directly
        /// in the output folder into it through FileUtils.CompressZIP. Subfolders are not part of
        /// the list.
        /// </summary>
        private void ZipOutput()
        {
            this.ConsoleWrite("ZipOutput");
            if (File.Exists(PathLocations.GetOutputFile()))
            {
                this.ConsoleWrite("\tDeleting {0} ...", PathLocations.GetOutputFile());
                File.Delete(PathLocations.GetOutputFile());
                Thread.Sleep(100);
            }
            this.ConsoleWrite("\tCreating {0} ...", PathLocations.GetOutputFile());
            
            // The list is taken at this point, so it covers Environment.log and the files copied
            // by CopyLogFiles.
            IEnumerable<FileInfo> ops = from f in Directory.GetFiles(PathLocations.GetOutputFolder())
                                        select new FileInfo(f);
            FileUtils.CompressZIP(ops, new FileInfo(PathLocations.GetOutputFile()));
        }

        /// <summary>
        /// Removes the working folder once it has been archived; if the folder is already gone, the
        /// step is skipped without error.
        /// </summary>
        private void DeleteOutputDirectory()
        {
            this.ConsoleWrite("DeleteOutputDirectory");
            if (Directory.Exists(PathLocations.GetOutputFolder()))
            {
                this.ConsoleWrite("\tDeleting {0} ...", PathLocations.GetOutputFolder());
                Directory.Delete(PathLocations.GetOutputFolder(), true);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Writes the 'Diagnostic' heading and then runs each collector in the listed order, which
        /// is also the order of the sections in Environment.log.
        /// </summary>
        private void Write()
        {
            this.LogWrite("Diagnostic");
            Action[] dataCollectors = new Action[]{
                LogDateAndtime, LogEnvironment, CheckAppData, CheckInstallations, CheckSlideProofRegistryKeys, CheckSlidePowerPointAddInSettings, CheckSlidePowerPointGroupPolicy,
                CheckSlidePowerPointReciliencySettings, CheckSlideInteropInterfaces, CheckWebClient, CheckMRxDAV,LogPowerPointExecutable, LogAddins, LogSpecialFolders, 
                LogEnvironmentVariables, LogInstalledSoftware
            };
            // Each collector runs in its own try block. An exception writes its message and stack
            // trace into the log in place of the rest of that section, and the loop moves on, so
            // one failing check does not stop the others.
            foreach (Action dataCollector in dataCollectors)
            {
                try
                {
                    // For a delegate built from a method group, Method.Name is the method's own
                    // name, for example 'CheckWebClient', which gives one progress line per
                    // section.
                    ConsoleWrite("\t" + dataCollector.Method.Name);
                    dataCollector();
                }
                catch (Exception exc)
                {
                    LogWrite("{0}", exc.Message);
                    LogWrite("{0}", exc.StackTrace);
                }
            }
        }

        /// <summary>
        /// Logs both local time and UTC, so the log shows the machine's offset from UTC.
        /// </summary>
        private void LogDateAndtime()
        {
            this.LogWrite("DateAndTime");
            this.LogWrite("\tDateTime.Now = {0}", DateTime.Now);
            this.LogWrite("\tDateTime.UtcNow = {0}", DateTime.UtcNow);
        }

        /// <summary>
        /// Records process and OS facts. Is64BitProcess matters when reading the registry sections,
        /// because a 32-bit process on a 64-bit OS sees the redirected 32-bit view of parts of
        /// HKLM.
        /// </summary>
        private void LogEnvironment()
        {
            this.LogWrite("Environment");
            this.LogWrite("\tEnvironment.CommandLine = {0}", Environment.CommandLine);
            this.LogWrite("\tEnvironment.CurrentDirectory = {0}", Environment.CurrentDirectory);
            this.LogWrite("\tEnvironment.OSVersion = {0}", Environment.OSVersion);
            this.LogWrite("\tEnvironment.Version = {0}", Environment.Version);
            this.LogWrite("\tEnvironment.Is64BitOperatingSystem = {0}", Environment.Is64BitOperatingSystem);
            this.LogWrite("\tEnvironment.Is64BitProcess = {0}", Environment.Is64BitProcess);
            this.LogWrite("\tEnvironment.ProcessorCount = {0}", Environment.ProcessorCount);
            this.LogWrite("\tEnvironment.MachineName = {0}", Environment.MachineName);
            this.LogWrite("\tEnvironment.UserDomainName = {0}", Environment.UserDomainName);
            this.LogWrite("\tEnvironment.UserInteractive = {0}", Environment.UserInteractive);
            this.LogWrite("\tEnvironment.UserName = {0}", Environment.UserName);
        }

        /// <summary>
        /// Probes a fixed list of ten possible install paths for the PowerPoint executable and logs
        /// a true or false line for each, so the log shows every location tried, not only the first
        /// one found.
        /// </summary>
        private void LogPowerPointExecutable()
        {
            this.LogWrite("PowerPointExecutable");
            string[] paths = new string[] {
                @"C:\Program Files\Microsoft Office\root\Office16\POWERPNT.exe", @"C:\Program Files (x86)\Microsoft Office\root\Office16\POWERPNT.exe", @"C:\Program Files\Microsoft Office\Office16\POWERPNT.exe", @"C:\Program Files (x86)\Microsoft Office\Office16\POWERPNT.exe",
                @"C:\Program Files\Microsoft Office\root\Office15\POWERPNT.exe", @"C:\Program Files (x86)\Microsoft Office\root\Office15\POWERPNT.exe", @"C:\Program Files\Microsoft Office 15\root\Office15\POWERPNT.exe", @"C:\Program Files (x86)\Microsoft Office 15\root\Office15\POWERPNT.exe",
                @"C:\Program Files\Microsoft Office\Office15\POWERPNT.exe", @"C:\Program Files (x86)\Microsoft Office\Office15\POWERPNT.exe"
            };
            foreach (string path in paths)
            {
                if (File.Exists(path))
                {
                    this.LogWrite("\tFile.Exists == true: {0}", path);
                    continue;
                }
                this.LogWrite("\tFile.Exists == false: {0}", path);
            }
        }

        /// <summary>
        /// Logs each value that EnumExtensions.Values yields for Environment.SpecialFolder,
        /// together with its resolved path.
        /// </summary>
        private void LogSpecialFolders()
        {
            this.LogWrite("SpecialFolders");
            foreach (Environment.SpecialFolder folder in EnumExtensions.Values<Environment.SpecialFolder>())
            {
                // GetFolderPath returns an empty string for a folder that does not exist on this
                // machine, so such entries show nothing after the colon.
                string value = Environment.GetFolderPath(folder);
                if (Directory.Exists(value))
                {
                    this.LogWrite("\tSpecialFolder {0}: {1}", folder, value);
                    continue;
                }
                this.LogWrite("\tSpecialFolder {0}: {1}", folder, value);
            }
        }

        /// <summary>
        /// Writes every environment variable of this process as name = value. The dictionary has no
        /// defined order, so the order of lines can differ between runs.
        /// </summary>
        private void LogEnvironmentVariables()
        {
            this.LogWrite("EnvironmentVariables");
            System.Collections.IDictionary variables = Environment.GetEnvironmentVariables();
            foreach (object key in variables.Keys)
            {
                this.LogWrite("\t{0} = {1}", key, variables[key]);
            }
        }

        private void LogInstalledSoftware()
        {
            this.LogWrite("InstalledSoftware");
            // Item3 of each tuple from SubKeys is the opened child key and Item4 is its name. The
            // machine-wide Uninstall key is read in the registry view of the current process.
            foreach (var ops in SubKeys(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall"))
            {
                // When DisplayName is missing or empty, the key name is logged instead, so every
                // entry yields one line. For example, a key named '{X}' without DisplayName is
                // logged as '{X}'.
                object displayName = ops.Item3.GetValue("DisplayName");
                if (displayName != null && !string.IsNullOrEmpty(displayName.ToString()))
                {
                    this.LogWrite("\t{0}", displayName.ToString());
                    continue;
                }
                this.LogWrite("\t{0}", ops.Item4);
            }
        }

        /// <summary>
        /// Reads add-in registrations from the current user first and then from the local machine,
        /// each under its own heading that shows the hive.
        /// </summary>
        private void LogAddins()
        {
            this.LogAddins(Microsoft.Win32.Registry.CurrentUser);
            this.LogAddins(Microsoft.Win32.Registry.LocalMachine);
        }

        /// <summary>
        /// Walks each subkey under the PowerPoint Addins key of the given root. The enumerator is
        /// disposed in the finally block, just as a foreach loop would dispose it.
        /// </summary>
        private void LogAddins(Microsoft.Win32.RegistryKey regKeyBase)
        {
            this.LogWrite("Addins - {0}", regKeyBase);
            IEnumerator<System.Tuple<RegistryKey, RegistryKey, RegistryKey, string>> enumerator = SubKeys(regKeyBase, "Software\\Microsoft\\Office\\PowerPoint\\Addins").GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    var ops = enumerator.Current;
                    // Item1 is the hive root, not the Addins key, which is why LogAddin rebuilds
                    // the full path from the root.
                    this.LogAddin(ops.Item1, ops.Item3, ops.Item4);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }

        /// <summary>
        /// Checks three named values of one add-in entry. The path is built relative to regKeyBase,
        /// so regKeyBase must be the hive root and addinName the subkey's name under Addins.
        /// </summary>
        private void LogAddin(Microsoft.Win32.RegistryKey regKeyBase, Microsoft.Win32.RegistryKey addin, string addinName)
        {
            this.LogWrite("\t" + addinName);
            string[][] checks = new string[][]{
                new string[]{string.Format("Software\\Microsoft\\Office\\PowerPoint\\Addins\\{0}", addinName), "CommandLineSafe", "None", ""},
                new string[]{string.Format("Software\\Microsoft\\Office\\PowerPoint\\Addins\\{0}", addinName), "LoadBehavior", "None", ""},
                new string[]{string.Format("Software\\Microsoft\\Office\\PowerPoint\\Addins\\{0}", addinName), "Path", "None", ""}
            };
            this.CheckRegistryKeys(regKeyBase, checks);
        }

        /// <summary>
        /// Checks values under the .NET 2.0 default proxy configuration key in the 32-bit registry
        /// node of HKLM. The last row uses an empty value name, which the registry API treats as
        /// the key's default value.
        /// </summary>
        private void CheckWebClient()
        {
            this.LogWrite("WebClient");
            string[][] checks = new string[][]{
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "ImagePath", "False", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "Enabled", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "ModuleNames", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "Proxies", "0", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "UseDefaultCredentials", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "UseRegistryDefaults", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "UserName", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "Password", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "ProxyUserName", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "ProxyPassword", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "ProxyTypes", "0", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "Class", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "Bypass", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "Script", "", ""},
                new string[]{"SOFTWARE\\Wow6432Node\\Microsoft\\.NETFramework\\v2.0.50727\\Config\\DefaultProxy", "", "", ""}
            };
            this.CheckRegistryKeys(Microsoft.Win32.Registry.LocalMachine, checks);
        }

        /// <summary>
        /// Checks the MRxDAV service key and its NetworkProvider subkey in HKLM, writing one log
        /// line per row through CheckRegistryKeys.
        /// </summary>
        private void CheckMRxDAV()
        {
            this.LogWrite("MRxDAV");
            string[][] checks = new string[][]{
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV", "ImagePath", "None", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "Class", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "DeviceName", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "Name", "None", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "ProviderPath", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "ProviderType", "0", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "AuthentFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "GetConnectionFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "LogonFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "ServicePath", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "SupportsShortNames", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "LogoffFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "AddConnectFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "CancelConnectFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "EnumFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "FallbackPriority", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "CachingFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "DirectoryNotifyFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "SupportsShellPropertyDialog", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "ConnectionFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "PrintJobFlags", "", ""},
                new string[]{"SYSTEM\\CurrentControlSet\\Services\\MRxDAV\\NetworkProvider", "Type", "0", ""}
            };
            this.CheckRegistryKeys(Microsoft.Win32.Registry.LocalMachine, checks);
        }

        /// <summary>
        /// Runs one table of the add-in's registration rows against both HKCU and HKLM. Rows with a
        /// null value name only test whether the key exists.
        /// </summary>
        private void CheckSlideProofRegistryKeys()
        {
            this.LogWrite("SlideProofRegistryKeys");
            string[][] checks = new string[][]{
                new string[]{"SOFTWARE\\Evvotix GmbH\\SlideProof", "LoadBehavior", "", "DEADBEEF"},
                new string[]{"SOFTWARE\\Evvotix GmbH\\SlideProof", "CommandLineSafe", "", "C:\\Program Files (x86)\\Evvotix GmbH\\SlideProof"},
                new string[]{"SOFTWARE\\Evvotix GmbH\\SlideProof", "Path", "None", "C:\\Program Files (x86)\\Evvotix GmbH\\SlideProof\\SlideProof.settings"},
                new string[]{"Software\\Evvotix GmbH\\SlideProof", "LoadBehavior", "", "DEADBEEF"},
                new string[]{"Software\\Evvotix GmbH\\SlideProof", "CommandLineSafe", "", "C:\\Program Files (x86)\\Evvotix GmbH\\SlideProof"},
                new string[]{"Software\\Evvotix GmbH\\SlideProof", "Path", "None", "C:\\Program Files (x86)\\Evvotix GmbH\\SlideProof\\SlideProof.settings"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{ADDB104E-00E1-4AB4-AA1A-E9222D670FEE}", "(Default)", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{ADDB104E-00E1-4AB4-AA1A-E9222D670FEE}\\InprocServer32", "(Default)", "", "mscoree.dll"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{ADDB104E-00E1-4AB4-AA1A-E9222D670FEE}\\ProgId", "(Default)", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SOFTWARE\\Classes\\AppID\\{a75d4ed7-2eac-4e5b-9f79-0c55b2ba20e6}", "(Default)", "", "SLIDE.PowerPointAPI.Server"},
                new string[]{"SOFTWARE\\Classes\\AppID\\{a75d4ed7-2eac-4e5b-9f79-0c55b2ba20e6}", "AppID", "", "{a75d4ed7-2eac-4e5b-9f79-0c55b2ba20e6}"},
                new string[]{"SOFTWARE\\Classes\\AppID\\Remote.SLIDE.PowerPointAPI.Server.exe", "(Default)", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{a6fe8aa6-9c59-4ff5-ab6b-87c8b686c2d4}", "(Default)", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{a6fe8aa6-9c59-4ff5-ab6b-87c8b686c2d4}\\InprocServer32", "(Default)", "", "mscoree.dll"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{a6fe8aa6-9c59-4ff5-ab6b-87c8b686c2d4}\\ProgId", "(Default)", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SYSTEM\\CurrentControlSet\\Control\\SafeBoot\\Network\\SlideProof_PowerPointAddIn_AddInClass", null, null, "Service"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{ADDB104E-00E1-4AB4-AA1A-E9222D670FEE}\\InprocServer32", "(Default)", "", "mscoree.dll"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{ADDB104E-00E1-4AB4-AA1A-E9222D670FEE}\\InprocServer32", "Assembly", "", "SlideProof_PowerPointAddIn, Version=1.5.0.0, Culture=neutral, PublicKeyToken=6d1c885d53959125"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{ADDB104E-00E1-4AB4-AA1A-E9222D670FEE}\\InprocServer32", "Class", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{ADDB104E-00E1-4AB4-AA1A-E9222D670FEE}\\InprocServer32", "CodeBase", "", "file:///C:/Program Files (x86)/Evvotix GmbH/SlideProof/SlideProof_PowerPointAddIn.dll"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{ADDB104E-00E1-4AB4-AA1A-E9222D670FEE}\\InprocServer32", "RuntimeVersion", "", "v4.0.30319"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{ADDB104E-00E1-4AB4-AA1A-E9222D670FEE}\\InprocServer32", "AppID", "", "{a75d4ed7-2eac-4e5b-9f79-0c55b2ba20e6}"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{ADDB104E-00E1-4AB4-AA1A-E9222D670FEE}\\ProgId", "(Default)", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SOFTWARE\\Classes\\WOW6432Node\\CLSID\\{addb104e-00e1-4ab4-aa1a-e9222d670fee}", "(Default)", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SOFTWARE\\Classes\\AppID\\{a75d4ed7-2eac-4e5b-9f79-0c55b2ba20e6}", "(Default)", "", "SLIDE.PowerPointAPI.Server"},
                new string[]{"SOFTWARE\\Classes\\AppID\\{a75d4ed7-2eac-4e5b-9f79-0c55b2ba20e6}", "AppID", "", "{a75d4ed7-2eac-4e5b-9f79-0c55b2ba20e6}"},
                new string[]{"SOFTWARE\\Classes\\AppID\\Remote.SLIDE.PowerPointAPI.Server.exe", "(Default)", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SOFTWARE\\Classes\\CLSID\\{a6fe8aa6-9c59-4ff5-ab6b-87c8b686c2d4}", "(Default)", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SYSTEM\\CurrentControlSet\\Control\\SafeBoot\\Network\\SLIDE_PowerPointAPI_Server_Service", null, null, "Service"},
                new string[]{"SOFTWARE\\Classes\\WOW6432Node\\CLSID\\{addb104e-00e1-4ab4-aa1a-e9222d670fee}\\InprocServer32", "(Default)", "", "mscoree.dll"},
                new string[]{"SOFTWARE\\Classes\\WOW6432Node\\CLSID\\{addb104e-00e1-4ab4-aa1a-e9222d670fee}\\InprocServer32", "Assembly", "", "SlideProof_PowerPointAddIn, Version=1.5.0.0, Culture=neutral, PublicKeyToken=6d1c885d53959125"},
                new string[]{"SOFTWARE\\Classes\\WOW6432Node\\CLSID\\{addb104e-00e1-4ab4-aa1a-e9222d670fee}\\InprocServer32", "Class", "", "SlideProof_PowerPointAddIn.AddInClass"},
                new string[]{"SOFTWARE\\Classes\\WOW6432Node\\CLSID\\{addb104e-00e1-4ab4-aa1a-e9222d670fee}\\InprocServer32", "CodeBase", "", "file:///C:/Program Files (x86)/Evvotix GmbH/SlideProof/SlideProof_PowerPointAddIn.dll"},
                new string[]{"SOFTWARE\\Classes\\WOW6432Node\\CLSID\\{addb104e-00e1-4ab4-aa1a-e9222d670fee}\\InprocServer32", "RuntimeVersion", "", "v4.0.30319"},
                new string[]{"SOFTWARE\\Classes\\WOW6432Node\\CLSID\\{addb104e-00e1-4ab4-aa1a-e9222d670fee}\\InprocServer32", "AppID", "", "{a75d4ed7-2eac-4e5b-9f79-0c55b2ba20e6}"},
                new string[]{"SOFTWARE\\Classes\\WOW6432Node\\CLSID\\{addb104e-00e1-4ab4-aa1a-e9222d670fee}\\ProgId", "(Default)", "", "SlideProof_PowerPointAddIn.AddInClass"}
            };
            // The same rows are evaluated under the current user and then under the local machine,
            // so each row produces two lines, one per hive.
            this.CheckRegistryKeys(Microsoft.Win32.Registry.CurrentUser, checks);
            this.CheckRegistryKeys(Microsoft.Win32.Registry.LocalMachine, checks);
        }

        /// <summary>
        /// Reads every value under three fixed HKCU keys. Values whose names match a setting in the
        /// table are compared as strings with its expected text, and all other values are logged as
        /// they are. A missing key produces a single line.
        /// </summary>
        private void CheckSlidePowerPointAddInSettings()
        {
            this.LogWrite("SlidePowerPointAddInSettings");
            string[] subKeys = new string[] {
                "Software\\Microsoft\\Office\\15.0\\PowerPoint\\Settings", "Software\\Microsoft\\Office\\16.0\\Common\\Smart Lookup\\Storage", "Software\\Microsoft\\Office\\16.0\\PowerPoint\\Resiliency"
            };
            ExpectedValue<string, string>[] settings = new ExpectedValue<string, string>[] {
                new ExpectedValue<string, string>("DefaultDesignDir", "0"), new ExpectedValue<string, string>("SmartLookupScope", "0")
            };
            foreach (string subKey in subKeys)
            {
                // OpenSubKey returns null when the key does not exist, which leads to the line at
                // the end of the loop.
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey);
                if (regKey != null)
                {
                    foreach (string valueName in regKey.GetValueNames())
                    {
                        string valueNameLocal = valueName;
                        // Looks the name up by exact, case-sensitive match. FirstOrDefault returns
                        // null for names not in the table, which sends the value to the plain log
                        // line below.
                        ExpectedValue<string, string> setting = settings.FirstOrDefault((ExpectedValue<string, string> s) => { return s.Key == valueNameLocal; });
                        object actualValue = regKey.GetValue(valueNameLocal);
                        if (setting != null)
                        {
                            if (actualValue == null)
                            {
                                this.LogWrite("\tKey.GetValue == null: \"{0}\\{1}\" = <null>", subKey, valueNameLocal);
                                continue;
                            }
                            // Compares the stored value's ToString with the expected text, so a
                            // DWORD 0 matches the expected '0'. For example, DefaultDesignDir
                            // stored as 1 is logged as '"1" (0 expected)'.
                            if (!setting.Expected.Equals(actualValue.ToString()))
                            {
                                this.LogWrite("\tKey.GetValue != expected value: \"{0}\\{1}\" = \"{2}\" ({3} expected)", subKey, valueNameLocal, actualValue.ToString(), setting.Expected);
                                continue;
                            }
                            this.LogWrite("\tKey.GetValue == expected value: \"{0}\\{1}\" = \"{2}\"", subKey, valueNameLocal, actualValue);
                            continue;
                        }
                        this.LogWrite("\tKey.GetValue == expected value: \"{0}\\{1}\" = \"{2}\"", subKey, valueNameLocal, actualValue);
                    }
                    continue;
                }
                this.LogWrite("\tFile.Exists == false: {0}", subKey);
            }
        }

        /// <summary>
        /// Checks the DisableAllTrustedLocations policy value under the Office 15.0 and 16.0
        /// PowerPoint security policy keys in HKCU against the expected text '0'.
        /// </summary>
        private void CheckSlidePowerPointGroupPolicy()
        {
            this.LogWrite("SlidePowerPointGroupPolicy");
            string[][] checks = new string[][]{
                new string[]{"Software\\Policies\\Microsoft\\Office\\15.0\\PowerPoint\\Security", "DisableAllTrustedLocations", "0", @"1\My Documents\Desktop.pptm"},
                new string[]{"Software\\Policies\\Microsoft\\Office\\16.0\\PowerPoint\\Security", "DisableAllTrustedLocations", "0", @"1\My Documents\Desktop.pptm"},
                new string[]{"Software\\Policies\\Microsoft\\Office\\15.0\\PowerPoint\\Security", "DisableAllTrustedLocations", "0", @"1\My Documents\Desktop.pptm"},
                new string[]{"Software\\Policies\\Microsoft\\Office\\16.0\\PowerPoint\\Security", "DisableAllTrustedLocations", "0", @"1\My Documents\Desktop.pptm"}
            };
            this.CheckRegistryKeys(Microsoft.Win32.Registry.CurrentUser, checks);
        }

        /// <summary>
        /// Scans the document recovery keys under both HKCU and HKLM, decodes each value as UTF-16
        /// text and flags values that contain a fixed executable name.
        /// </summary>
        private void CheckSlidePowerPointReciliencySettings()
        {
            this.LogWrite("SlidePowerPointReciliencySettings");
            Microsoft.Win32.RegistryKey[] regKeyBases = new Microsoft.Win32.RegistryKey[] {
                Microsoft.Win32.Registry.CurrentUser, Microsoft.Win32.Registry.LocalMachine
            };
            foreach (Microsoft.Win32.RegistryKey regKeyBase in regKeyBases)
            {
                // The try block wraps one hive at a time. Any exception abandons the remaining
                // keys of that hive without a log line, and the loop continues with the next hive.
                try
                {
                    string[] subKeyNames = new string[] {
                        "Software\\Microsoft\\Office\\16.0\\PowerPoint\\Resiliency\\DocumentRecovery\\15.0", "Software\\Microsoft\\Office\\16.0\\PowerPoint\\Resiliency\\DocumentRecovery\\16.0", "SOFTWARE\\Microsoft\\Office\\16.0\\PowerPoint\\Resiliency\\DocumentRecovery\\15.0", "SOFTWARE\\Microsoft\\Office\\16.0\\PowerPoint\\Resiliency\\DocumentRecovery\\16.0", 
                        "Software\\Microsoft\\Office\\15.0\\PowerPoint\\Resiliency\\DocumentRecovery", "Software\\Microsoft\\Office\\16.0\\PowerPoint\\Resiliency\\DocumentRecovery", "SOFTWARE\\Microsoft\\Office\\15.0\\PowerPoint\\Resiliency\\DocumentRecovery", "SOFTWARE\\Microsoft\\Office\\16.0\\PowerPoint\\Resiliency\\DocumentRecovery"
                    };
                    foreach (string subKeyName in subKeyNames)
                    {
                        Microsoft.Win32.RegistryKey regKey = regKeyBase.OpenSubKey(subKeyName);
                        if (regKey != null)
                        {
                            string[] valueNames = regKey.GetValueNames();
                            foreach (string valueName in valueNames)
                            {
                                // Registry binary values come back as byte[]; any other value type
                                // gives null here, which makes the next line throw into the catch
                                // above.
                                byte[] bytes = regKey.GetValue(valueName) as byte[];
                                string value = System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
                                // ToLower makes the substring test case-insensitive.
                                if (value.ToLower().Contains("slideproof.exe"))
                                {
                                    this.LogWrite("\tFound \"{0}\\{1}\\{2}\" = \"{3}\"", regKeyBase, subKeyName, valueName, value);
                                    continue;
                                }
                                this.LogWrite("\tKey.GetValue == expected value: \"{0}\\{1}\" = \"{2}\"", regKeyBase, subKeyName, valueName, value);
                            }
                            continue;
                        }
                        // A missing recovery key gets one line naming the hive and the subkey.
                        this.LogWrite("\tKey.GetValue == null: \"{0}\\{1}\" = <null>", regKeyBase, subKeyName);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Checks COM interface registrations under HKCR. For each interface key it checks the
        /// default value, the proxy stub and type library subkeys, and the expected TypeLib version
        /// text such as '2.4' or '4.0'.
        /// </summary>
        private void CheckSlideInteropInterfaces()
        {
            this.LogWrite("SlideInteropInterfaces");
            string[][] checks = new string[][]{
                new string[]{"interface\\{ea95b4a3-dbcf-4239-aea7-e1fd4f5fcc17}", "(Default)", "", ""},
                new string[]{"interface\\{ea95b4a3-dbcf-4239-aea7-e1fd4f5fcc17}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{ea95b4a3-dbcf-4239-aea7-e1fd4f5fcc17}\\ProxyStubClsid", "(Default)", "", ""},
                new string[]{"interface\\{ea95b4a3-dbcf-4239-aea7-e1fd4f5fcc17}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{ea95b4a3-dbcf-4239-aea7-e1fd4f5fcc17}\\TypeLib", "Version", "2.4", ""},
                new string[]{"interface\\{033d651c-829b-4843-9cf8-96a2e5b7ede5}", "(Default)", "", ""},
                new string[]{"interface\\{033d651c-829b-4843-9cf8-96a2e5b7ede5}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{033d651c-829b-4843-9cf8-96a2e5b7ede5}\\ProxyStubClsid", "(Default)", "", ""},
                new string[]{"interface\\{033d651c-829b-4843-9cf8-96a2e5b7ede5}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{033d651c-829b-4843-9cf8-96a2e5b7ede5}\\TypeLib", "Version", "2.4", ""},
                new string[]{"interface\\{9831e775-73eb-46d9-9294-fd0dea69b154}", "(Default)", "", ""},
                new string[]{"interface\\{9831e775-73eb-46d9-9294-fd0dea69b154}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{9831e775-73eb-46d9-9294-fd0dea69b154}\\ProxyStubClsid", "(Default)", "", ""},
                new string[]{"interface\\{9831e775-73eb-46d9-9294-fd0dea69b154}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{9831e775-73eb-46d9-9294-fd0dea69b154}\\TypeLib", "Version", "2.4", ""},
                new string[]{"interface\\{f043f3e5-302e-4616-a310-e7647f4d27ba}", "(Default)", "", ""},
                new string[]{"interface\\{f043f3e5-302e-4616-a310-e7647f4d27ba}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{f043f3e5-302e-4616-a310-e7647f4d27ba}\\ProxyStubClsid", "(Default)", "", ""},
                new string[]{"interface\\{f043f3e5-302e-4616-a310-e7647f4d27ba}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{f043f3e5-302e-4616-a310-e7647f4d27ba}\\TypeLib", "Version", "2.4", ""},
                new string[]{"interface\\{b98f805a-1bcb-4223-9d46-b38287d6019e}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{b98f805a-1bcb-4223-9d46-b38287d6019e}\\TypeLib", "Version", "4.0", ""},
                new string[]{"interface\\{b98f805a-1bcb-4223-9d46-b38287d6019e}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{b98f805a-1bcb-4223-9d46-b38287d6019e}", "(Default)", "0", ""},
                new string[]{"interface\\{39f39936-5a6a-4cd8-b575-520266a9b510}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{39f39936-5a6a-4cd8-b575-520266a9b510}\\TypeLib", "Version", "2.7", ""},
                new string[]{"interface\\{39f39936-5a6a-4cd8-b575-520266a9b510}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{39f39936-5a6a-4cd8-b575-520266a9b510}", "(Default)", "0", ""},
                new string[]{"interface\\{536ec3e1-efed-440b-99f3-644ae981b16c}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{536ec3e1-efed-440b-99f3-644ae981b16c}\\TypeLib", "Version", "4.0", ""},
                new string[]{"interface\\{536ec3e1-efed-440b-99f3-644ae981b16c}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{536ec3e1-efed-440b-99f3-644ae981b16c}\\NumMethods", "(Default)", "", ""},
                new string[]{"interface\\{536ec3e1-efed-440b-99f3-644ae981b16c}", "(Default)", "0", ""},
                new string[]{"interface\\{91493447-5a91-11cf-8700-00aa0060263b}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{91493447-5a91-11cf-8700-00aa0060263b}\\TypeLib", "Version", "4.0", ""},
                new string[]{"interface\\{91493447-5a91-11cf-8700-00aa0060263b}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{91493447-5a91-11cf-8700-00aa0060263b}\\NumMethods", "(Default)", "", ""},
                new string[]{"interface\\{91493447-5a91-11cf-8700-00aa0060263b}", "(Default)", "0", ""},
                new string[]{"interface\\{56eda439-e834-42d8-96fc-9cd2596b0568}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{56eda439-e834-42d8-96fc-9cd2596b0568}\\TypeLib", "Version", "4.0", ""},
                new string[]{"interface\\{56eda439-e834-42d8-96fc-9cd2596b0568}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{56eda439-e834-42d8-96fc-9cd2596b0568}", "(Default)", "0", ""},
                new string[]{"interface\\{51ab68d1-0feb-45ba-9112-74fb2aba9163}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{51ab68d1-0feb-45ba-9112-74fb2aba9163}\\TypeLib", "Version", "2.7", ""},
                new string[]{"interface\\{51ab68d1-0feb-45ba-9112-74fb2aba9163}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{51ab68d1-0feb-45ba-9112-74fb2aba9163}", "(Default)", "0", ""},
                new string[]{"interface\\{7360e9c8-dfec-4963-9ba9-11d1ccf19bfb}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{7360e9c8-dfec-4963-9ba9-11d1ccf19bfb}\\TypeLib", "Version", "4.0", ""},
                new string[]{"interface\\{7360e9c8-dfec-4963-9ba9-11d1ccf19bfb}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{7360e9c8-dfec-4963-9ba9-11d1ccf19bfb}\\NumMethods", "(Default)", "", ""},
                new string[]{"interface\\{7360e9c8-dfec-4963-9ba9-11d1ccf19bfb}", "(Default)", "0", ""},
                new string[]{"interface\\{3c043e34-972b-42ab-83aa-9ea609a67242}\\TypeLib", "(Default)", "", ""},
                new string[]{"interface\\{3c043e34-972b-42ab-83aa-9ea609a67242}\\TypeLib", "Version", "4.0", ""},
                new string[]{"interface\\{3c043e34-972b-42ab-83aa-9ea609a67242}\\ProxyStubClsid32", "(Default)", "", ""},
                new string[]{"interface\\{3c043e34-972b-42ab-83aa-9ea609a67242}\\NumMethods", "(Default)", "", ""},
                new string[]{"interface\\{3c043e34-972b-42ab-83aa-9ea609a67242}", "(Default)", "0", ""}
            };
            this.CheckRegistryKeys(Microsoft.Win32.Registry.ClassesRoot, checks);
        }

        /// <summary>
        /// Lists the deployment folder's entries, skipping any path that contains '.log'. Files
        /// whose names appear in one of the three known-file arrays are logged by full path, other
        /// files get a leading '?', and directories are logged without a marker. When the folder
        /// does not exist, a single line says so.
        /// </summary>
        private void CheckAppData()
        {
            this.LogWrite("AppData");
            if (Directory.Exists(PathLocations.GetDeploymentFolder()))
            {
                foreach (string path in PathLocations.GetFileSystemEntries(PathLocations.GetDeploymentFolder()))
                {
                    // Tests the whole path as a substring, so an entry is excluded wherever '.log'
                    // appears in it, not only in its extension.
                    if (!path.Contains(".log"))
                    {
                        if (File.Exists(path))
                        {
                            FileInfo fileInfo = new FileInfo(path);
                            // Compares only the file name, not the folder, against each array with
                            // the default case-sensitive string comparison.
                            if (Enumerable.Contains<string>(s_FILES_INSTALLATION, fileInfo.Name) || Enumerable.Contains<string>(s_FILES_RUNTIME_MUST, fileInfo.Name) || Enumerable.Contains<string>(s_FILES_RUNTIME_OPTIONAL, fileInfo.Name))
                            {
                                this.LogWrite("\t{0}", fileInfo.FullName);
                                continue;
                            }
                            this.LogWrite("\t?{0}", fileInfo.FullName);
                        }
                        else if (Directory.Exists(path))
                        {
                            this.LogWrite("\t{0}", new DirectoryInfo(path).FullName);
                        }
                    }
                }
                return;
            }
            this.LogWrite("\t.\\{0}\\ does not exist ?!?", PathLocations.GetDeploymentFolder());
        }

        /// <summary>
        /// Treats every immediate subfolder of the deployment folder as an installation and logs
        /// its name, with a leading '?' when IsValidInstallation rejects it. If the deployment
        /// folder is missing, GetDirectories throws and Write records the exception in place of
        /// this section.
        /// </summary>
        private void CheckInstallations()
        {
            this.LogWrite("Installations");
            IEnumerable<DirectoryInfo> directories = from d in Directory.GetDirectories(PathLocations.GetDeploymentFolder())
                                                     select new DirectoryInfo(d);
            foreach (DirectoryInfo dirInfo in directories)
            {
                if (this.IsValidInstallation(dirInfo.FullName))
                {
                    this.LogWrite("\t{0}", dirInfo.Name);
                    continue;
                }
                this.LogWrite("\t?{0}", dirInfo.Name);
            }
        }

        /// <summary>
        /// Evaluates rows of the form {subkey, value name, expected pattern, ...} against
        /// regKeyBase and writes one line per row. A leading '!' marks a missing key or value, and
        /// a leading space marks a present one.
        /// </summary>
        private void CheckRegistryKeys(Microsoft.Win32.RegistryKey regKeyBase, string[][] checks)
        {
            foreach (string[] check in checks)
            {
                string subKey = check[0];
                string fieldName = check[1];
                string fieldValueExpected = check[2];
                string comment = check[3];
                // The subkey path is relative to regKeyBase, so the same rows can be run against
                // different hives.
                Microsoft.Win32.RegistryKey key = regKeyBase.OpenSubKey(subKey);
                if (key == null)
                {
                    this.LogWrite("\t!{0}\\{1} = <null>", regKeyBase, subKey);
                    continue;
                }
                // A null value name means that only the key's existence is checked; the key is
                // logged and no value is read.
                if (fieldName == null)
                {
                    this.LogWrite("\t {0}\\{1}", regKeyBase, subKey);
                    continue;
                }
                object fieldValue = null;
                // '(Default)' is a marker for the key's unnamed default value, which
                // GetValue(null) reads.
                if (fieldName == "(Default)")
                {
                    fieldValue = key.GetValue(null);
                }
                else
                {
                    fieldValue = key.GetValue(fieldName);
                }
                if (fieldValue != null)
                {
                    // ToStringEx turns array values into comma-separated text, so multi-string and
                    // binary values can be compared as text.
                    string fieldValueText = Diagnostic.ToStringEx(fieldValue);
                    // A value matches only when the actual and expected texts agree on being empty
                    // and the expected text, turned into a regex by WildcardsToRegex, matches the
                    // actual text. For example, expected '' with actual '1' already fails on the
                    // emptiness test and is logged as '1 (actual):  (expected)'.
                    if (string.IsNullOrEmpty(fieldValueText) == string.IsNullOrEmpty(fieldValueExpected) && new Regex(StringExtensions.WildcardsToRegex(fieldValueExpected)).IsMatch(fieldValueText))
                    {
                        this.LogWrite("\t {0}\\{1}\\{2} = {3}", regKeyBase, subKey, fieldName, fieldValueText);
                        continue;
                    }
                    this.LogWrite("\t {0}\\{1}\\{2} = {3} (actual): {4} (expected)", regKeyBase, subKey, fieldName, fieldValueText, fieldValueExpected);
                    continue;
                }
                // An absent value is logged with '<null>', and the expected text is added when the
                // row supplies one.
                if (fieldValueExpected == null)
                {
                    this.LogWrite("\t!{0}\\{1}\\{2} = <null>", regKeyBase, subKey, fieldName);
                    continue;
                }
                this.LogWrite("\t!{0}\\{1}\\{2} = <null> (actual): {3} (expected)", regKeyBase, subKey, fieldName, fieldValueExpected);
            }
        }

        /// <summary>
        /// Turns a registry value into display text. Null becomes '&lt;null&gt;', arrays such as
        /// multi-string or binary data are joined element by element with ', ' through the
        /// ToEnumerable and Join extensions, and anything else uses ToString.
        /// </summary>
        private static string ToStringEx(object obj)
        {
            if (obj == null)
            {
                return "<null>";
            }
            if (obj.GetType().IsArray)
            {
                return ((System.Array)obj).ToEnumerable<object>(false).Join(", ");
            }
            return obj.ToString();
        }

        /// <summary>
        /// Lazily yields, for each subkey under key0\path, a tuple of the root, the opened parent
        /// key, the opened child key and the child's name. Because this is an iterator, no key is
        /// opened until enumeration starts.
        /// </summary>
        private static IEnumerable<Tuple<RegistryKey, RegistryKey, RegistryKey, string>> SubKeys(Microsoft.Win32.RegistryKey key0, string path)
        {
            RegistryKey parentKey = key0.OpenSubKey(path);
            // If the path does not exist, OpenSubKey returns null and nothing is yielded.
            if (parentKey == null)
            {
                yield break;
            }
            // The names are read once up front, and each child is opened just before it is
            // yielded.
            string[] subKeyNames = parentKey.GetSubKeyNames();
            for (int index = 0; index < subKeyNames.Length; index++)
            {
                string subKeyName = subKeyNames[index];
                RegistryKey childKey = parentKey.OpenSubKey(subKeyName);
                yield return new Tuple<RegistryKey, RegistryKey, RegistryKey, string>(key0, parentKey, childKey, subKeyName);
            }
        }

        /// <summary>
        /// A folder counts as a valid installation only when every name in s_FILES_INSTALLATION is
        /// present among its top-level files; extra files are ignored and names are compared with
        /// the case-sensitive ==. For example, a folder holding every listed file except
        /// log4net.dll returns false, and an empty folder always returns false.
        /// </summary>
        private bool IsValidInstallation(string path)
        {
            HashSet<FileInfo> files = Directory.GetFiles(path).Select(f => new FileInfo(f)).ToHashSet();
            return s_FILES_INSTALLATION.All((f) =>
            {
                return files.FirstOrDefault<FileInfo>((fileInfo) =>
                {
                    return fileInfo.Name == f;
                }) != null;
            });
        }

        /// <summary>
        /// Formats a progress line and passes it to the shared logger's Debug method. This output
        /// is separate from Environment.log and works even when LogWriter is null.
        /// </summary>
        private void ConsoleWrite(string format, params object[] args)
        {
            MelmeTor.Logging.Logger.Instance.Debug(string.Format(format, args));
        }

        /// <summary>
        /// Writes one formatted line to Environment.log through LogWriter. It works only while
        /// WriteLogFile has set the writer; at any other time LogWriter is null and the call
        /// throws.
        /// </summary>
        private void LogWrite(string format, params object[] args)
        {
            this.LogWriter.WriteLine(string.Format(format, args));
        }

        /// <summary>
        /// The writer shared by all collectors; it is non-null only during WriteLogFile.
        /// </summary>
        private TextWriter LogWriter
        {
            get;
            set;
        }
    }
}
