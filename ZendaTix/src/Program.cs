/*
 * Starts the installer in three stages that must run in order. First it makes sure the process is
 * elevated. Next it makes sure it runs from a copy in Constants.InstallerFolder, with
 * DotNetZip.dll written beside that copy. Only the process already running from that copy goes on
 * to load the localization, open the log, turn the command-line switches into an install,
 * uninstall or repair action and run MainForm.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Diagnostics;
using Ionic.Zip;

namespace ZendaTix
{
    internal static class Program
    {
        /// <summary>
        /// Defines the entry point of the application.
        /// </summary>
        [STAThread]
        static int Main()
        {
            // An unelevated process starts the same executable with the "runas" verb and waits for
            // it to end. It then returns 1, whether or not that start succeeded.
            if (!Tools.IsAdministrator)
            {
                // The arguments are rebuilt from the current command line, lowercased, with the
                // executable's file name removed.
                ProcessStartInfo proc = new ProcessStartInfo()
                {
                    UseShellExecute = true,
                    WorkingDirectory = Environment.CurrentDirectory,
                    FileName = Application.ExecutablePath,
                    Verb = "runas",
                    Arguments = string.Join(" ", Environment.GetCommandLineArgs()).ToLower().Replace(Path.GetFileName(Application.ExecutablePath.ToLower()), "").Trim(),
                };

                try
                {
                    Process.Start(proc).WaitForExit();
                }
                catch
                {
                    return 1;
                }

                return 1;
            }

            // A failure to create the installer folder ends the process with -1.
            if (!Directory.Exists(Constants.InstallerFolder))
            {
                try
                {
                    Directory.CreateDirectory(Constants.InstallerFolder);
                }
                catch
                {
                    return -1;
                }
            }

            string tempMe = Path.Combine(Constants.InstallerFolder, "RalveTor.exe");

            // This block runs only in a process that is not yet the copy. Any copy left from an
            // earlier run is deleted first, because the two-argument File.Copy throws when the
            // target already exists.
            if (Application.ExecutablePath != tempMe)
            {
                if (File.Exists(tempMe))
                    Tools.ForceDeleteFile(tempMe);
            

                File.Copy(Application.ExecutablePath, tempMe);

                const string ZIP_DLL = "DotNetZip.dll";
                // Single throws unless exactly one embedded resource name ends with DotNetZip.dll.
                // The file is written next to the copy so the relaunched process can load it from
                // its own folder.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(str => str.EndsWith(ZIP_DLL))))
                {
                    BinaryWriter writer = new BinaryWriter(new System.IO.FileStream(Path.Combine(Constants.InstallerFolder, ZIP_DLL), FileMode.Create));
                    var buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    writer.Write(buffer);
                    writer.Close();
                }

                // The copy is started elevated, with the installer folder as its working
                // directory. This process returns 0 once the copy exits, or 1 if the copy could
                // not be started.
                ProcessStartInfo proc = new ProcessStartInfo()
                {
                    UseShellExecute = true,
                    WorkingDirectory = Constants.InstallerFolder,
                    FileName = tempMe,
                    Verb = "runas",
                    Arguments = string.Join(" ", Environment.GetCommandLineArgs()).ToLower().Replace(Path.GetFileName(tempMe).ToLower(), "").Trim(),
                };

                try
                {
                    Process.Start(proc).WaitForExit();
                }
                catch
                {
                    return 1;
                }

                return 0;
            }

            Constants.ELanguage language = Constants.ELanguage.plk;
            CSLocalization loc;

            // The stream is disposed as soon as the CSLocalization constructor returns.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(str => str.EndsWith("ZendaTix.ail"))))
            {
                loc = new CSLocalization(language, stream);
            }

            var installerData = new InstallerData();
            LogWriter logWriter = new LogWriter(Path.Combine(Constants.InstallerFolder, "ZendaTix.log"), loc, writeLogfile: true, logInTemp: false);
            logWriter.OpenLog();

            var args = new CommandLineArgsParser(Environment.GetCommandLineArgs());

            // Install is the default action. If both are given, "-uninstallAppManager" or "-u"
            // takes precedence over "-repairAppManager".
            bool silentInstall = args.Contains("-s");
            Constants.EAction action = Constants.EAction.Install;
            if (args.Contains("-uninstallAppManager") || args.Contains("-u"))
                action = Constants.EAction.Uninstall;
            else if (args.Contains("-repairAppManager"))
                action = Constants.EAction.Repair;

            // These WinForms settings must be made before the first window is created.
            // Application.Run blocks until MainForm closes.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(action, installerData, loc, logWriter, silentInstall));

            return 0;
        }
    }
}
