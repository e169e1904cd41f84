/*
 * Runs the command-line program's Main as a caller would, checking its return code and the
 * registry, files and folders it touches. Registration uses a small assembly compiled on the fly,
 * so the registrator has real types with Guid attributes to read. Registry checks go through
 * Value, which reads under the current-user hive and yields null for a missing key or value.
 * Success is 0 and every failure path checked here is -1.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Text;
using LordaVo;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;

namespace Tests.LordaVo
{
    public class ProgramTests
    {
        /// <summary>
        /// An add-in assembly of our own with the two COM classes the Registrator registers.
        /// </summary>
        static string CompileAddin()
        {
            // Fixed name in the temp folder, so each run overwrites the previous build.
            string file = Path.Combine(Path.GetTempPath(), "RegistratorAddin.dll");
            var options = new CompilerParameters { OutputAssembly = file };
            // Two public classes in namespace CalvaTia, each with a Guid attribute. The
            // registrator reads these GUIDs when writing CLSID keys, and the assertions expect
            // them in braces.
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "namespace CalvaTia {" +
                "[System.Runtime.InteropServices.Guid(\"F4CF8339-C97C-46B7-BBF0-A749D6E9E069\")] public class Connect {}" +
                "[System.Runtime.InteropServices.Guid(\"0CEC8399-722F-4688-BB26-02FEAD1C5DFE\")] public class SlideProofTaskPane {} }");
            // A compile failure stops the test here rather than surfacing later as a missing
            // registry key.
            Assert.False(result.Errors.HasErrors);
            return file;
        }

        static object Value(string key, string name)
        {
            // A null key is mapped to null, so after unregister one Null check covers both a
            // removed key and a removed value.
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key))
                return k == null ? null : k.GetValue(name);
        }

        [Fact]
        public void RegisterWritesKeysAndUnregisterRemovesThem()
        {
            string addin = CompileAddin();
            // The CurrentUser root keeps every write under the current-user hive, which Value
            // reads back.
            Assert.Equal(0, Program.Main(new[] { "-Register", addin, "CurrentUser", "Mscoree" }));
            // A null name reads the key's default value.
            Assert.Equal("{F4CF8339-C97C-46B7-BBF0-A749D6E9E069}", Value(@"SOFTWARE\Classes\CalvaTia.Connect\CLSID", null));
            Assert.Equal("{0CEC8399-722F-4688-BB26-02FEAD1C5DFE}", Value(@"SOFTWARE\Classes\CalvaTia.SlideProofTaskPane\CLSID", null));
            // The LoadBehavior value is read back as the int 3.
            Assert.Equal(3, Value(@"Software\Microsoft\Office\Word\Addins\evvotix_SlideProof", "LoadBehavior"));
            Assert.Equal("v4.0.30319", Value(@"Software\Microsoft\Office\Word\Addins\{F4CF8339-C97C-46B7-BBF0-A749D6E9E069}\InprocServer32", "RuntimeVersion"));

            // The verb is written in lower case here but still returns 0 and removes the keys that
            // "-Register" wrote.
            Assert.Equal(0, Program.Main(new[] { "-unregister", addin, "CurrentUser", "Mscoree" }));
            Assert.Null(Value(@"SOFTWARE\Classes\CalvaTia.Connect\CLSID", null));
            Assert.Null(Value(@"Software\Microsoft\Office\Word\Addins\evvotix_SlideProof", "LoadBehavior"));
        }

        [Fact]
        public void EnableAddinRestoresLoadBehaviorAndClearsResiliency()
        {
            // Seeds a disabled state: LoadBehavior 2 on the add-in key, plus resiliency entries
            // stored as binary UTF-16 text.
            using (RegistryKey addin = Registry.CurrentUser.CreateSubKey(@"software\microsoft\office\CalvaTia"))
                addin.SetValue("LoadBehavior", 2, RegistryValueKind.DWord);
            using (RegistryKey resiliency = Registry.CurrentUser.CreateSubKey(@"software\microsoft\office\16.0"))
            {
                resiliency.SetValue("disabled1", Encoding.Unicode.GetBytes(@"c:\addins\calvatia.dll"), RegistryValueKind.Binary);
                // An entry for another file, to prove that only the add-in's own entry is removed.
                resiliency.SetValue("other", Encoding.Unicode.GetBytes("other.dll"), RegistryValueKind.Binary);
            }

            Assert.Equal(0, Program.Main(new[] { "-EnableAddin" }));

            Assert.Equal(3, Value(@"software\microsoft\office\CalvaTia", "LoadBehavior"));
            Assert.Null(Value(@"software\microsoft\office\16.0", "disabled1"));
            Assert.NotNull(Value(@"software\microsoft\office\16.0", "other"));
            // Cleans up the seeded key; false means no exception if it is already gone.
            Registry.CurrentUser.DeleteSubKeyTree(@"software\microsoft\office\16.0", false);
        }

        [Fact]
        public void DiagnosticWithNoArgumentsZipsTheReport()
        {
            // With no arguments the diagnostic runs. It leaves the output file and removes its
            // working folder.
            Assert.Equal(0, Program.Main(new string[0]));
            Assert.True(File.Exists(PathLocations.GetOutputFile()));
            Assert.False(Directory.Exists(PathLocations.GetOutputFolder()));
            // The explicit command takes the same path and also succeeds.
            Assert.Equal(0, Program.Main(new[] { "-Diagnostic" }));
        }

        [Fact]
        public void UpdateDownloadsTheInstallerBeforeRunningMsiexec()
        {
            string source = Path.Combine(Path.GetTempPath(), "source", "SlideProofSetup.msi");
            Directory.CreateDirectory(Path.GetDirectoryName(source));
            File.WriteAllText(source, "msi");
            string downloaded = Path.Combine(Path.GetTempPath(), "SlideProofSetup.msi");
            // Removes any earlier download, so the content check below only passes if this run
            // copied the file.
            File.Delete(downloaded);

            // msiexec does not exist here, so the install step fails after the download.
            Assert.Equal(-1, Program.Main(new[] { "-Update", new Uri(source).AbsoluteUri, "CurrentUser" }));
            // The downloaded copy matches the source, so the download ran before the install step
            // failed.
            Assert.Equal("msi", File.ReadAllText(downloaded));
        }

        [Fact]
        public void TheInstallerCommandLineNamesThePackageRightAfterTheInstallSwitch()
        {
            // The package path is quoted and follows "/i " directly; only the start of the command
            // line is fixed by this test.
            Assert.StartsWith("/i \"setup.msi\" ", Updater.MsiexecCommand("setup.msi", "setup.log", true));
        }

        [Fact]
        public void PageCommandsTakeNoArguments()
        {
            Assert.Equal(0, Program.Main(new[] { "-SlideProofThankYouPage" }));
        }

        [Fact]
        public void WrongArgumentsOrUnknownCommandReturnMinusOne()
        {
            // "-Register" with only an assembly path is too few arguments.
            Assert.Equal(-1, Program.Main(new[] { "-Register", "CalvaTia.dll" }));
            Assert.Equal(-1, Program.Main(new[] { "-Update", "not a uri", "CurrentUser" }));
            // Without the leading dash the word is not recognised as a command.
            Assert.Equal(-1, Program.Main(new[] { "Diagnostic" }));
        }
    }
}
