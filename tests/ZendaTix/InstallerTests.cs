/*
 * Runs the installer end to end against a test installation: the self-copying start in a child
 * mono process, the listing of installed versions from the uninstall registry key, and install,
 * repair, uninstall and cancel through the main window. Most tests call Installation.Reset first,
 * because they all share the registry and the installation folders. The collection attribute and
 * the assembly setting keep the tests from running side by side. Results are checked through files
 * on disk, registry keys, the window's messages and the records InstallerData reads back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using ZendaTix;

namespace Tests.ZendaTix
{
    [Collection("ZendaTix")]
    public class InstallerTests
    {
        /// <summary>
        /// Install, repair and uninstall tests check this file to tell whether the tools are in
        /// place.
        /// </summary>
        private static string Tool => Path.Combine(Installation.Bin, "applications", "CS", "CS_Tools.txt");
        /// <summary>
        /// The default environment's options file, which the tests expect to read XS_ORIGINAL
        /// before an install, XS_CS_TOOLS after it, and XS_ORIGINAL again after an uninstall or a
        /// cancel.
        /// </summary>
        private static string Options => Path.Combine(Installation.Data, "default", "options.ini");
        /// <summary>
        /// The uninstall test expects this records file to exist after an install and to be gone
        /// after the uninstall.
        /// </summary>
        private static string Records => Path.Combine(Installation.InstallerFolder, "InstallerData.xml");

        /// <summary>
        /// True when the application's key sits under the uninstall key, that is, when the
        /// installer has registered itself.
        /// </summary>
        private static bool Registered()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Installation.UninstallKey))
                return key.GetSubKeyNames().Contains(Installation.AppKey);
        }

        [Fact]
        public void StartCopiesItselfAndRelaunchesTheCopyWithTheFlagsLowercased()
        {
            // This test works in its own folder under the test root, apart from the layout the
            // other tests reset.
            string dir = Path.Combine(Installation.Root, "started");
            Installation.LayOut(dir);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZendaTix.exe");
            Action<string> run = args =>
            {
                ProcessStartInfo info = new ProcessStartInfo("mono", $"\"{exe}\" {args}") { UseShellExecute = false };
                // Points mono's registry and the installer's target folder at this test's folder,
                // which is where the following assertions look for the copied files.
                info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(dir, "registry");
                info.EnvironmentVariables["ZENDATIX_FOLDER"] = Path.Combine(dir, "inst");
                using (Process process = Process.Start(info))
                {
                    // WaitForExit takes milliseconds, so this is a two-minute limit; a hung child
                    // fails the test rather than blocking the run.
                    Assert.True(process.WaitForExit(120000));
                }
            };
            string tool = Path.Combine(dir, "TS", "2020", "nt", "bin", "applications", "CS", "CS_Tools.txt");

            // With "-s", the copy of the installer and DotNetZip.dll are expected in the inst
            // folder, with the tools installed.
            run("-s");
            Assert.True(File.Exists(Path.Combine(dir, "inst", "RalveTor.exe")));
            Assert.True(File.Exists(Path.Combine(dir, "inst", "DotNetZip.dll")));
            Assert.True(File.Exists(tool));

            // Upper-case "-S" and the mixed-case flag must still be recognised, so the uninstall
            // runs and removes the tool.
            run("-S -uninstallAppManager");
            Assert.False(File.Exists(tool));
        }

        [Fact]
        public void WindowListsTheValid2020InstallationsInOrder()
        {
            Installation.Reset();
            // Entries pointing at "other" count as valid because its 2020.0 folder holds the
            // program exe; "missing" has no such folder.
            string other = Path.Combine(Installation.Root, "other");
            Directory.CreateDirectory(Path.Combine(other, "2020.0", "nt", "bin"));
            File.WriteAllText(Path.Combine(other, "2020.0", "nt", "bin", "TeklaStructures.exe"), "");
            // The SR3 entry is already registered after the reset. Of these five, the 2021 and
            // Environment Poland entries are expected to be dropped, and Partner, Learning and
            // Beta kept.
            var entries = new Dictionary<string, string>
            {
                { "Tekla Structures 2021 SR1", other },
                { "Tekla Structures 2020 Environment Poland", other },
                { "Tekla Structures Partner 2020 x64", other },
                { "Tekla Structures Learning", other },
                { "Tekla Structures 2020 Beta", Path.Combine(Installation.Root, "missing") },
            };
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Installation.UninstallKey, true))
                foreach (var entry in entries)
                    using (RegistryKey inner = key.CreateSubKey(entry.Key))
                    {
                        inner.SetValue("DisplayName", entry.Key);
                        inner.SetValue("InstallLocation", entry.Value);
                    }
            try
            {
                List<TeklaData> versions = TeklaData.GetInstalTeklaVersionsTest();
                Assert.Equal(new[] { "Tekla Structures 2020 SR3", "Tekla Structures 2020 Beta", "Tekla Structures Learning", "Tekla Structures Partner 2020 x64" }, versions.Select(v => v.Version));
                // Learning maps to Campus, Partner to Partner, and the other entries to Full.
                Assert.Equal(new[] { Constants.ETeklaType.Full, Constants.ETeklaType.Full, Constants.ETeklaType.Campus, Constants.ETeklaType.Partner }, versions.Select(v => v.TeklaType).ToArray());
                // Beta is listed but marked invalid, because its folder has no exe.
                Assert.Equal(new[] { true, false, true, true }, versions.Select(v => v.IsValidInstallation));
                Assert.Equal(Path.Combine(other, "2020.0"), versions[2].FolderInstall);
                Assert.Equal("default", versions[0].Enviroments.Single().Name);

                // The window shows only the valid versions. Each box's text is cut at " (", so
                // only the version names are compared.
                using (MainForm form = Installation.OpenWindow(Constants.EAction.Install))
                    Assert.Equal(new[] { "Tekla Structures 2020 SR3", "Tekla Structures Learning", "Tekla Structures Partner 2020 x64" }, form.Versions().Select(box => box.Text.Substring(0, box.Text.IndexOf(" ("))));
            }
            finally
            {
                // Removes the fake entries even if an assertion fails, because the other tests
                // call Single() on the version list.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Installation.UninstallKey, true))
                    foreach (string name in entries.Keys)
                        key.DeleteSubKey(name);
            }
        }

        [Fact]
        public void InstallIsRefusedWithNothingCheckedThenInstallsBacksUpRecordsAndRegisters()
        {
            Installation.Reset();
            using (MainForm form = Installation.OpenWindow(Constants.EAction.Install))
            {
                // With nothing checked, the action must only report that nothing was selected and
                // copy nothing.
                form.RunAction();
                Assert.Contains(form.Localization.GetText("albl_Nothing_selected"), form.Messages());
                Assert.False(File.Exists(Tool));

                form.Versions().Single().Checked = true;
                form.RunAction();
                Assert.Contains(form.Localization.GetText("albl_Finished"), form.Messages());
            }
            Assert.True(File.Exists(Tool));
            // Thumbs.db must not be copied along with the tools.
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(Tool), "Thumbs.db")));
            Assert.Equal("set XS_CS_TOOLS=TRUE", Installation.Read(Options));
            Assert.True(File.Exists(Path.Combine(Installation.Data, "Poland", "system", "cs_poland.ini")));
            // Before being overwritten, the original options.ini is backed up under backupData.
            Assert.Equal("set XS_ORIGINAL=TRUE", Installation.Read(Path.Combine(Installation.InstallerFolder, "backupData", "Full", "Environments", "Environments", "default", "options.ini")));
            Assert.True(Registered());
            // FileShare.ReadWrite lets the log be read even while another handle still has it open
            // for writing.
            using (var log = new StreamReader(new FileStream(Path.Combine(Installation.InstallerFolder, "ZendaTix.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Contains("albl_Install_tools", log.ReadToEnd());

            // The install records four files; the tool is stored with an empty second item.
            List<Tuple<string, string>> files = new InstallerData().Find(TeklaData.GetInstalTeklaVersionsTest().Single()).Files;
            Assert.Equal(4, files.Count);
            Assert.Contains(Tuple.Create(Tool, ""), files);

            // Without an environment the install fails after the tools were copied: it keeps their records.
            Installation.Reset();
            Directory.Delete(Path.Combine(Installation.Data, "default"), true);
            // Install returns the messages, so a missing Finished message means the install
            // failed.
            Assert.DoesNotContain("albl_Finished", Installation.Install());
            Assert.Contains(Tuple.Create(Tool, ""), new InstallerData().Find(TeklaData.GetInstalTeklaVersionsTest().Single()).Files);

            // A tool folder that cannot be made, here over a file of its name, fails the install too.
            Installation.Reset();
            // Creates the tools folder's parent, then writes a plain file under the tools folder's
            // own name, so the folder cannot be created.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetDirectoryName(Tool)));
            File.WriteAllText(Path.GetDirectoryName(Tool), "mine");
            Assert.DoesNotContain("albl_Finished", Installation.Install());
        }

        [Fact]
        public void RepairPutsTheRecordedFilesBack()
        {
            Installation.Reset();
            Installation.Install();
            File.Delete(Tool);
            using (MainForm form = Installation.OpenWindow(Constants.EAction.Repair))
            {
                // In the repair window, the single recorded installation starts already checked.
                Assert.True(form.Versions().Single().Checked);
                form.RunAction();
                Assert.Contains(form.Localization.GetText("albl_Copy_tools"), form.Messages());
            }
            Assert.True(File.Exists(Tool));
        }

        [Fact]
        public void UninstallRestoresTheBackupsDeletesTheFilesAndForgetsTheRecords()
        {
            Installation.Reset();
            Installation.Install();
            // A second install must keep the originals for the uninstall.
            Installation.Install();
            Assert.True(File.Exists(Records));
            using (MainForm form = Installation.OpenWindow(Constants.EAction.Uninstall))
            {
                form.RunAction();
                Assert.Contains(form.Localization.GetText("albl_Finished"), form.Messages());
            }
            Assert.False(File.Exists(Tool));
            // The uninstall also removes the cs_tools.lis list that the install placed in the
            // default environment.
            Assert.False(File.Exists(Path.Combine(Installation.Data, "default", "system", "cs_tools.lis")));
            Assert.Equal("set XS_ORIGINAL=TRUE", Installation.Read(Options));
            Assert.False(Registered());
            Assert.False(File.Exists(Records));
            using (MainForm form = Installation.OpenWindow(Constants.EAction.Uninstall))
                Assert.Empty(form.Versions());
        }

        [Fact]
        public void CancelStopsTheInstallAtTheNextCheckAndSaysSo()
        {
            Installation.Reset();
            using (MainForm form = Installation.OpenWindow(Constants.EAction.Install))
            {
                form.Versions().Single().Checked = true;
                // Cancelling at once must leave no tool, the original options and no registration.
                form.RunAction(cancelAtOnce: true);
                Assert.Contains(form.Localization.GetText("albl_Canceled"), form.Messages());
            }
            Assert.False(File.Exists(Tool));
            Assert.Equal("set XS_ORIGINAL=TRUE", Installation.Read(Options));
            Assert.False(Registered());
        }

        [Fact]
        public void ArgumentsMatchWholeAndWithoutCase()
        {
            // The first two items are program paths. Flags are compared whole and without case, so
            // "-u" does not match as a prefix of "-uninstallappmanager".
            var args = new CommandLineArgsParser(new[] { "/tmp/inst/ralvetor.exe", "/home/zendatix.exe", "-s", "-uninstallappmanager" });
            Assert.True(args.Contains("-uninstallAppManager"));
            Assert.True(args.Contains("-S"));
            Assert.False(args.Contains("-u"));
            Assert.False(args.Contains("-repairAppManager"));
        }

        [Fact]
        public void IniFileAndToolsDatabaseReadTheirData()
        {
            string ini = Path.Combine(Installation.Root, "rules.ini");
            // The rem line is skipped. Case and the spaces around '=' and at the ends are ignored,
            // and the first set line wins, so "/second" is never read.
            File.WriteAllText(ini, "rem set XSDATADIR=no\r\n  SET xsdatadir = /a;/b; \r\nset XSDATADIR=/second\r\n");
            Assert.Equal("/a;/b;", new TeklaIniFile(ini).GetAttributte("XSDATADIR"));
            // A missing attribute gives an empty string, not null.
            Assert.Equal("", new TeklaIniFile(ini).GetAttributte("XS_MISSING"));

            ToolsDatabase tools = new InstallerData().ToolsDatabase;
            // Only the final extension counts: part.bak is refused, while part.bak.dll is
            // accepted.
            Assert.False(tools.CanBeInstalled(new FileInfo("/x/part.bak")));
            Assert.True(tools.CanBeInstalled(new FileInfo("/x/part.bak.dll")));
        }
    }
}
