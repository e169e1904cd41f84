/*
 * Writes and removes the registry entries that let Office load the add-in's COM classes, under
 * either the current-user or the local-machine hive. The constructor loads the assembly, chooses
 * the base key from the installation type and derives the version strings. Register and Unregister
 * dispatch on the runtime type, either to the managed-assembly registration or to the native-shim
 * registration. They then handle the task pane class and the Word add-in key. Every class key is
 * named by the GUID read from the GuidAttribute of the type whose name is the ProgId, so the
 * loaded assembly must define those types. All paths are relative to BaseKey, so one code path
 * serves both hives.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using MelmeTor;
using Microsoft.Win32;
using MelmeTor.Os.Registry;

namespace LordaVo
{
    public class Registrator
    {
        private Assembly _assembly;
        private InstallationType _installation;
        private RuntimeType _runtime;
        /// <summary>
        /// Registry.CurrentUser or Registry.LocalMachine, chosen in the constructor; every key
        /// below is created or deleted relative to it.
        /// </summary>
        private RegistryKey _baseKey;
        private string _assemblyVersion;
        private string _assemblyVersionMajorMinor;

        public Registrator(string assemblyFile, InstallationType installation, RuntimeType runtime)
        {
            // Assembly.LoadFile loads the file into this process so its types and GuidAttributes
            // can be read by reflection; a missing or invalid file throws here.
            Assembly = Assembly.LoadFile(assemblyFile);
            InstallationType = installation;
            RuntimeType = runtime;

            switch (InstallationType)
            {
                case InstallationType.CurrentUser:
                    BaseKey = Registry.CurrentUser;
                    break;
                case InstallationType.AllUsers:
                    BaseKey = Registry.LocalMachine;
                    break;
                // Reached only for a numeric value outside the enum, because Enum.Parse also
                // accepts numeric strings such as "5".
                default:
                    throw new ArgumentOutOfRangeException("unknown InstallationType=" + InstallationType);
            }

            Version assemblyVersion = Assembly.GetName().Version;
            AssemblyVersion = assemblyVersion.ToString();
            AssemblyVersionMajorMinor = String.Format("version-{0}.{1}", assemblyVersion.Major, assemblyVersion.Minor);
        }

        private Assembly Assembly
        {
            get { return _assembly; }
            set { _assembly = value; }
        }

        private InstallationType InstallationType
        {
            get { return _installation; }
            set { _installation = value; }
        }

        private RuntimeType RuntimeType
        {
            get { return _runtime; }
            set { _runtime = value; }
        }

        private RegistryKey BaseKey
        {
            get { return _baseKey; }
            set { _baseKey = value; }
        }

        public string AssemblyVersion
        {
            get { return _assemblyVersion; }
            private set { _assemblyVersion = value; }
        }

        public string AssemblyVersionMajorMinor
        {
            get { return _assemblyVersionMajorMinor; }
            private set { _assemblyVersionMajorMinor = value; }
        }

        public void Register()
        {
            // Only the connect class varies with the runtime type; the task pane always gets the
            // managed registration, and the Word add-in key is written either way.
            switch (RuntimeType)
            {
                case RuntimeType.Mscoree:
                    RegisterConnect();
                    break;
                case RuntimeType.Shim:
                    RegisterConnectShim();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("unknown RuntimeType=" + RuntimeType);
            }
            RegisterTaskPane();
            RegisterAddin();
        }

        public void Unregister()
        {
            // Mirrors Register. Every delete passes false for throwOnMissingSubKey, so absent keys
            // are ignored and Unregister can run over a partial or missing install.
            switch (RuntimeType)
            {
                case RuntimeType.Mscoree:
                    UnregisterConnect();
                    break;
                case RuntimeType.Shim:
                    UnregisterConnectShim();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("unknown RuntimeType=" + RuntimeType);
            }
            UnregisterTaskPane();
            UnregisterAddin();
        }

        /// <summary>
        /// Writes the Word add-in entry with an empty CodeBase and FriendlyName
        /// "LoadBehavior"=dword:00000003
        /// </summary>
        public void RegisterAddin()
        {
            // CreateSubKey opens the key if it already exists, so running Register again
            // overwrites the values instead of failing. The LoadBehavior of 3 matches the value
            // AddinEnabler treats as autostart.
            RegistryKey key = BaseKey.CreateSubKey(@"Software\Microsoft\Office\Word\Addins\evvotix_SlideProof");
            key.SetValue("CodeBase", @"", RegistryValueKind.String);
            key.SetValue("FriendlyName", @"", RegistryValueKind.String);
            key.SetValue("LoadBehavior", 0x3, RegistryValueKind.DWord);

            // The second copy is written only when opening SOFTWARE\Wow6432Node under the base key
            // returns a key, that is, when the hive has a 32-bit view.
            if (Utils.IsNotNull(BaseKey.OpenSubKey(@"SOFTWARE\Wow6432Node")))
            {
                RegistryKey key2 = BaseKey.CreateSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Office\Word\Addins\evvotix_SlideProof");
                key2.SetValue("CodeBase", @"", RegistryValueKind.String);
                key2.SetValue("FriendlyName", @"", RegistryValueKind.String);
                key2.SetValue("LoadBehavior", 0x3, RegistryValueKind.DWord);
            }
        }

        public void UnregisterAddin()
        {
            // Both paths are deleted unconditionally; because throwOnMissingSubKey is false, a
            // copy that was never written causes no error.
            BaseKey.DeleteSubKeyTree(@"Software\Microsoft\Office\Word\Addins\evvotix_SlideProof", false);
            BaseKey.DeleteSubKeyTree(@"SOFTWARE\Wow6432Node\Microsoft\Office\Word\Addins\evvotix_SlideProof", false);
        }

        public void RegisterConnect()
        {
            // First writes the ProgId-to-CLSID mapping under SOFTWARE\Classes, then the full class
            // key under the Addins path and under the second path.
            RegisterHKR("CalvaTia.Connect");

            // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\Word\Addins
            RegisterHKR("CalvaTia.Connect", @"Software\Microsoft\Office\Word\Addins");

            // HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Office\Word\Addins
            RegisterHKR("CalvaTia.Connect", @"SOFTWARE\Wow6432Node\Office\Word\Addins");
        }

        public void UnregisterConnect()
        {
            // UnregisterHKCU deletes SOFTWARE\Classes\<progId> relative to BaseKey, so for
            // AllUsers it acts on HKEY_LOCAL_MACHINE as well.
            UnregisterHKCU("CalvaTia.Connect");

            // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\Word\Addins
            UnregisterHKR("CalvaTia.Connect", @"Software\Microsoft\Office\Word\Addins");

            // HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Office\Word\Addins
            UnregisterHKR("CalvaTia.Connect", @"SOFTWARE\Wow6432Node\Office\Word\Addins");
        }

        /// <summary>
        /// Registers the native runtime shim as InprocServer32 of the connect class:
        /// <see cref="Shim64"/> and <see cref="Shim32"/> on a 64-bit system, <see cref="Shim32"/> otherwise
        /// </summary>
        public void RegisterConnectShim()
        {
            // Same ProgId mapping as the managed path; only the contents of the class keys differ.
            RegisterHKR("CalvaTia.Connect");

            // On a 64-bit system the first path gets the 64-bit shim and the Wow6432Node path gets
            // the x86 shim. Otherwise only the first path is written, pointing at the x86 shim.
            if (Utils.Is64Bit())
            {
                // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\Word\Addins
                RegisterHKR("CalvaTia.Connect", @"Software\Microsoft\Office\Word\Addins", Shim64);

                // HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Office\Word\Addins
                RegisterHKR("CalvaTia.Connect", @"SOFTWARE\Wow6432Node\Office\Word\Addins", Shim32);
            }
            else
            {
                // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\Word\Addins
                RegisterHKR("CalvaTia.Connect", @"Software\Microsoft\Office\Word\Addins", Shim32);
            }
        }

        public void UnregisterConnectShim()
        {
            UnregisterHKCU("CalvaTia.Connect");

            // Uses the same bitness branch as RegisterConnectShim, so the keys it wrote are the
            // ones removed.
            if (Utils.Is64Bit())
            {
                // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\Word\Addins
                UnregisterHKR("CalvaTia.Connect", @"Software\Microsoft\Office\Word\Addins");

                // HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\Office\Word\Addins
                UnregisterHKR("CalvaTia.Connect", @"SOFTWARE\Wow6432Node\Office\Word\Addins");
            }
            else
            {
                // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\Word\Addins
                UnregisterHKR("CalvaTia.Connect", @"Software\Microsoft\Office\Word\Addins");
            }
        }

        public void RegisterTaskPane()
        {
            // The task pane class always uses the managed registration, whatever the runtime type.
            RegisterHKR("CalvaTia.SlideProofTaskPane");
            RegisterHKR("CalvaTia.SlideProofTaskPane", @"Software\Microsoft\Office\Word\Addins");
            RegisterHKR("CalvaTia.SlideProofTaskPane", @"SOFTWARE\Wow6432Node\Office\Word\Addins");
        }

        public void UnregisterTaskPane()
        {
            UnregisterHKCU("CalvaTia.SlideProofTaskPane");
            UnregisterHKR("CalvaTia.SlideProofTaskPane", @"Software\Microsoft\Office\Word\Addins");
            UnregisterHKR("CalvaTia.SlideProofTaskPane", @"SOFTWARE\Wow6432Node\Office\Word\Addins");
        }

        /// <summary>
        /// Writes SOFTWARE\Classes\&lt;progId&gt; with the ProgId as its default value and a CLSID
        /// subkey holding the braced GUID, so the ProgId can be resolved to its class key.
        /// </summary>
        private void RegisterHKR(string progId)
        {
            string clsid = ClassGuid(progId);

            BaseKey.CreateSubKey(@"SOFTWARE\Classes\" + progId).SetValue(null, progId, RegistryValueKind.String);
            BaseKey.CreateSubKey(@"SOFTWARE\Classes\" + progId + @"\CLSID").SetValue(null, clsid, RegistryValueKind.String);
        }

        /// <summary>
        /// Builds &lt;basekey&gt;\&lt;clsid&gt; for a managed class. The key gets the ProgId as its
        /// default value and a category subkey. Its InprocServer32 key carries the assembly's full
        /// name, the runtime version and the CodeBase, and a copy of those values sits under a
        /// subkey named by AssemblyVersion. A ProgId subkey completes it.
        /// </summary>
        private void RegisterHKR(string progId, string basekey)
        {
            string clsid = ClassGuid(progId);

            RegistryKey root = BaseKey.CreateSubKey(basekey + @"\" + clsid);
            root.SetValue(null, progId, RegistryValueKind.String);

            RegistryKey sub;

            root.CreateSubKey(@"Implemented Categories\{62C8FE65-4EBB-45E7-B440-6E39B2CDBF29}");

            sub = root.CreateSubKey(@"InprocServer32");
            sub.SetValue(null, @"evvotix", RegistryValueKind.String);
            sub.SetValue(@"ThreadingModel", @"evvotix", RegistryValueKind.String);
            sub.SetValue(@"ThreadingModel", @"threading-model", RegistryValueKind.String);
            sub.SetValue(@"evvotix", progId, RegistryValueKind.String);
            sub.SetValue(@"ManagedType", Assembly.FullName, RegistryValueKind.String);
            sub.SetValue(@"RuntimeVersion", @"v4.0.30319", RegistryValueKind.String);
            // Assembly.CodeBase is the file location in URI form.
            sub.SetValue(@"CodeBase", Assembly.CodeBase, RegistryValueKind.String);

            // The same managed values are repeated under a subkey named by the full version, e.g.
            // InprocServer32\2.3.1.0.
            sub = root.CreateSubKey(@"InprocServer32\" + AssemblyVersion);
            sub.SetValue(@"evvotix", progId, RegistryValueKind.String);
            sub.SetValue(@"ManagedType", Assembly.FullName, RegistryValueKind.String);
            sub.SetValue(@"RuntimeVersion", @"v4.0.30319", RegistryValueKind.String);
            sub.SetValue(@"CodeBase", Assembly.CodeBase, RegistryValueKind.String);

            root.CreateSubKey(@"ProgId").SetValue(null, progId, RegistryValueKind.String);
        }

        /// <summary>
        /// Shim variant: InprocServer32 points straight at the given native DLL path with
        /// ThreadingModel Both, and carries none of the managed-assembly values.
        /// </summary>
        private void RegisterHKR(string progId, string basekey, string codebase)
        {
            string clsid = ClassGuid(progId);

            RegistryKey root = BaseKey.CreateSubKey(basekey + @"\" + clsid);
            root.SetValue(null, progId, RegistryValueKind.String);

            RegistryKey sub;

            sub = root.CreateSubKey(@"InprocServer32");
            sub.SetValue(null, codebase, RegistryValueKind.String);
            sub.SetValue(@"ThreadingModel", @"Both", RegistryValueKind.String);

            root.CreateSubKey(@"ProgId").SetValue(null, progId, RegistryValueKind.String);
        }

        private void UnregisterHKCU(string progId)
        {
            // Removes the whole ProgId tree, including its CLSID subkey; a missing tree is
            // ignored.
            BaseKey.DeleteSubKeyTree(@"SOFTWARE\Classes\" + progId, false);
        }

        private void UnregisterHKR(string progId, string basekey)
        {
            // The key name is recomputed from the loaded assembly's GuidAttribute, not read back
            // from the registry, so unregistering needs the same assembly file.
            string clsid = ClassGuid(progId);
            BaseKey.DeleteSubKeyTree(basekey + @"\" + clsid, false);
        }

        /// <summary>
        /// A GuidAttribute value g yields "{g}". If the ProgId names no type, Assembly.GetType
        /// returns null and the next call throws. If the type has no GuidAttribute, First throws.
        /// Either way the registration is aborted.
        /// </summary>
        private string ClassGuid(string progId)
        {
            // The GuidAttribute of application DLL is known.
            object[] guido = Assembly.GetType(progId).GetCustomAttributes(typeof (GuidAttribute), false);
            string classGuid = (guido.First() as GuidAttribute).Value;

            return @"{" + classGuid + @"}";
        }

        /// <summary>
        /// Both shim paths resolve to files next to the loaded assembly.
        /// </summary>
        public string Shim32
        {
            get { return Path.Combine(AssemblyDir, @"EvvotixMSOfficeToolboxRuntime.x86.dll"); }
        }

        public string Shim64
        {
            get { return Path.Combine(AssemblyDir, @"EvvotixMSOfficeToolboxRuntime.dll"); }
        }

        public string AssemblyDir
        {
            get
            {
                // CodeBase is a file URI; its path is unescaped, turning %20 back into a space,
                // before the directory part is taken.
                UriBuilder uri = new UriBuilder(Assembly.CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
            }
        }
    }
}
