/*
 * Builds a throwaway installation tree under a per-process temporary folder by running a bash
 * script, points the registry store and the installer's folder variable into it, and drives the
 * installer's main window through its named controls. The static constructor lays the tree out
 * before any member is first used; Reset wipes and rebuilds it and removes the uninstall entry so
 * each test starts from the same state. OpenWindow, RunAction, Versions and Messages show the
 * window, pump its messages and read it back, and Install chains them. The collection fixture
 * deletes the whole root once its tests are done.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using ZendaTix;

namespace Tests.ZendaTix
{
    /// <summary>
    /// A stand-in installation laid out by stubs/fake-tekla-installation.sh in a temporary folder,
    /// and the installer's window run on it as Program joins it.
    /// </summary>
    internal static class Installation
    {
        /// <summary>
        /// The process id in the folder name keeps two test runs on one machine from sharing a
        /// tree.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "zendatix-tests-" + Process.GetCurrentProcess().Id);
        public const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        public const string AppKey = "{f329a189-4844-4994-9c06-f43c71c8efda}";

        static Installation()
        {
            LayOut(Root);
            // One registry store for this process: Mono reads the variable once.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("ZENDATIX_FOLDER", Path.Combine(Root, "inst"));
        }

        public static string Data => Path.Combine(Root, "TS", "data", "Environments");
        public static string Bin => Path.Combine(Root, "TS", "2020", "nt", "bin");
        public static string InstallerFolder => Constants.InstallerFolder;

        public static void LayOut(string dir)
        {
            string script = Path.Combine(RepositoryRoot, "stubs", "fake-tekla-installation.sh");
            // WaitForExit makes sure the tree is complete before the caller goes on.
            using (Process process = Process.Start(new ProcessStartInfo("bash", $"\"{script}\" \"{dir}\"") { UseShellExecute = false }))
                process.WaitForExit();
        }

        /// <summary>
        /// A fresh installation, no installer folder and no uninstall entry of the installer.
        /// </summary>
        public static void Reset()
        {
            // Only TS and inst are deleted; the registry folder under Root survives, so the
            // uninstall entry is removed by hand below.
            foreach (string dir in new[] { Path.Combine(Root, "TS"), Path.Combine(Root, "inst") })
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            LayOut(Root);
            // The empty installer folder gives OpenWindow's log file a place to be written.
            Directory.CreateDirectory(InstallerFolder);
            // Opened writable because DeleteSubKey needs write access to the parent key.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UninstallKey, true))
                if (key.OpenSubKey(AppKey) != null)
                    key.DeleteSubKey(AppKey);
        }

        public static string RepositoryRoot
        {
            get
            {
                // Climbs from the test binaries' folder until the solution file appears; if no
                // ancestor holds it, Parent becomes null and the next check throws.
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "CSTools.slnx")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static MainForm OpenWindow(Constants.EAction action)
        {
            CSLocalization loc;
            using (Stream stream = typeof(MainForm).Assembly.GetManifestResourceStream("ZendaTix.ail"))
                loc = new CSLocalization(Constants.ELanguage.plk, stream);
            LogWriter log = new LogWriter(Path.Combine(InstallerFolder, "ZendaTix.log"), loc, writeLogfile: true, logInTemp: false);
            log.OpenLog();
            MainForm form = new MainForm(action, new InstallerData(), loc, log, false);
            form.Show();
            // Runs pending window messages so the form has loaded and laid out its controls before
            // the caller reads them.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Installs into the stand-in installation, checked as a user would; gives the window's messages.
        /// </summary>
        public static string[] Install()
        {
            using (MainForm form = OpenWindow(Constants.EAction.Install))
            {
                // Single throws unless the tree offers exactly one version checkbox.
                form.Versions().Single().Checked = true;
                form.RunAction();
                return form.Messages();
            }
        }

        /// <summary>
        /// Searches nested controls too; Single throws when the name is missing or repeated, and
        /// the cast throws on another control type.
        /// </summary>
        public static T Find<T>(this Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        public static CheckBox[] Versions(this Control form) => form.Find<FlowLayoutPanel>("versionsPanel").Controls.OfType<CheckBox>().ToArray();

        public static string[] Messages(this Control form) => form.Find<ListBox>("messagesList").Items.Cast<string>().ToArray();

        /// <summary>
        /// Clicks the action button and lets the window work until the action has ended.
        /// </summary>
        public static void RunAction(this MainForm form, bool cancelAtOnce = false)
        {
            form.Find<Button>("actionButton").PerformClick();
            if (cancelAtOnce)
                form.Find<Button>("cancelButton").PerformClick();
            // Waiting stops when the action button is enabled again, the cancel button shows the
            // localized Close text, or 60 seconds pass; the time limit ends it without an error.
            DateTime end = DateTime.Now.AddSeconds(60);
            do
                Application.DoEvents();
            while (!form.Find<Button>("actionButton").Enabled && form.Find<Button>("cancelButton").Text != form.Localization.GetText("albl_Close") && DateTime.Now < end);
            // One more pass handles messages queued by the last state change.
            Application.DoEvents();
        }

        /// <summary>
        /// Trim drops a trailing newline so file contents compare equal to plain strings.
        /// </summary>
        public static string Read(string path) => File.ReadAllText(path).Trim();
    }

    /// <summary>
    /// Removes the installation's temporary folder once the installer's tests have run.
    /// </summary>
    [CollectionDefinition("ZendaTix")]
    public class InstallationCollection : ICollectionFixture<InstallationCollection>, IDisposable
    {
        /// <summary>
        /// Recursive delete removes the registry store along with the installation tree.
        /// </summary>
        public void Dispose() => Directory.Delete(Installation.Root, true);
    }
}
