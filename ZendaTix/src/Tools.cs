/*
 * Static helpers for an installer-style tool: they check whether the process runs with
 * administrator rights, open the local-machine registry hive in the view that matches the
 * operating system, and add or remove one uninstall entry under the Windows Uninstall key. They
 * also find WinForms controls by type, delete files and folders after clearing their attributes,
 * and format relative paths. They can also tell whether a process with a fixed name is running
 * from one of the listed install folders. The create and remove methods use the same subkey name,
 * so an entry written by one is the one deleted by the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ZendaTix
{
	static class Tools
	{
		/// <summary>
		/// Reflects the token of the current process, so under UAC a non-elevated process of an
		/// administrator account reports false.
		/// </summary>
		public static bool IsAdministrator
		{
			get
			{
				return (new WindowsPrincipal(WindowsIdentity.GetCurrent())).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
        /// <summary>
        /// Choosing the view by operating-system bitness means a 32-bit process on 64-bit Windows
        /// reaches the real 64-bit HKLM instead of the redirected one; each read opens a new base
        /// key.
        /// </summary>
        public static RegistryKey LocalRegistryKey
        {
            get
            {
                RegistryKey registryKey = null;
                if (Environment.Is64BitOperatingSystem)
                {
                    registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                else
                {
                    registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }
                return registryKey;
            }
        }
        /// <summary>
        /// Creates the uninstall entry, or overwrites its values if it exists, and needs write
        /// access to HKLM; the exceptions carry label-like message keys rather than readable text.
        /// </summary>
        public static void CreateUninstallerToProgramsAndFeatures()
        {
            RegistryKey registryKey = null;
            if (Environment.Is64BitOperatingSystem)
            {
                registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }
            // Opened writable because the child key is created and written through it; a null
            // result means the Uninstall key is absent.
            using (RegistryKey unistallKey = registryKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", true))
            {
                if (unistallKey == null)
                {
                    throw new Exception("albl_Uninstall_registry_key_not_found");
                }
                try
                {
                    // Reusing an existing key lets repeated runs overwrite the values instead of
                    // failing.
                    using (RegistryKey appUnistallKey = unistallKey.OpenSubKey("{f329a189-4844-4994-9c06-f43c71c8efda}", true) ?? unistallKey.CreateSubKey("{f329a189-4844-4994-9c06-f43c71c8efda}"))
                    {
                        if (appUnistallKey == null)
                        {
                            throw new Exception(string.Format("{0} '{1}\\{2}'", "albl_Unable_to_create_uninstaller", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", "{f329a189-4844-4994-9c06-f43c71c8efda}"));
                        }
                        Version version = Assembly.GetExecutingAssembly().GetName().Version;
                        appUnistallKey.SetValue("DisplayName", string.Format("Tekla Structures {0} Rentalin Library", (version.Minor == 1 ? (version.ToString(1) + "i") : version.ToString(1))));
                        appUnistallKey.SetValue("ApplicationVersion", version.ToString());
                        appUnistallKey.SetValue("Publisher", "Rentalin");
                        appUnistallKey.SetValue("DisplayIcon", Application.ExecutablePath);
                        appUnistallKey.SetValue("DisplayVersion", version.ToString());
						appUnistallKey.SetValue("URLInfoAbout", "http://www.rentalin.com");
						appUnistallKey.SetValue("Contact", "info-nl@rentalin.com");
                        appUnistallKey.SetValue("InstallDate", DateTime.Now.ToString("yyyyMMdd"));
                        // Uninstall and modify both launch this same executable, told apart only
                        // by the command-line switch.
                        appUnistallKey.SetValue("UninstallString", Application.ExecutablePath + " -uninstallAppManager");
                        appUnistallKey.SetValue("ModifyPath", Application.ExecutablePath + " -repairAppManager");
                        appUnistallKey.SetValue("Language", 12, RegistryValueKind.DWord);
                    }
                }
                catch (Exception ex)
                {
                    // Also catches the "unable to create" exception thrown inside the try, so
                    // every failure reaches the caller wrapped with the original as
                    // InnerException.
                    throw new Exception("albl_An_error_occurred_writing_uninstall_information_to_the_registry", ex);
                }
            }
        }
		/// <summary>
		/// The result lists direct children in Controls order; when getAllChild is set, each match
		/// comes before the matches among its own descendants (depth-first). For example, a form
		/// holding a panel with a button returns no buttons without the flag and that button with
		/// it.
		/// </summary>
		public static List<T> FindControlByType<T>(this Control mainControl, bool getAllChild = false ) where T : Control
		{
			List<T> result = new List<T>();
			for (int ii = 0; ii < mainControl.Controls.Count; ii++)
			{
				if (mainControl.Controls[ii] is T)
				{
					result.Add((T)mainControl.Controls[ii]);
				}
				if (getAllChild)
				{
					result.AddRange(mainControl.Controls[ii].FindControlByType<T>(getAllChild));
				}
			}
			return result;
		}
        public static void ForceDeleteDirectory(string path)
        {
            DirectoryInfo directory = new DirectoryInfo(path){Attributes = FileAttributes.Normal};
            ForceDeleteDirectory(directory);
        }
        /// <summary>
        /// Clears the attributes of the folder and of every nested entry first, because a recursive
        /// Delete throws on read-only files.
        /// </summary>
        public static void ForceDeleteDirectory(DirectoryInfo directory)
        {
            directory.Attributes = FileAttributes.Normal;
            foreach (FileSystemInfo info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
            {
                info.Attributes = FileAttributes.Normal;
            }
            directory.Delete(true);
        }
        public static void ForceDeleteFile(string path)
        {
            FileInfo file = new FileInfo(path);
            ForceDeleteFile(file);
        }
        public static void ForceDeleteFile(FileInfo file)
        {
            // Clears read-only first because FileInfo.Delete refuses read-only files.
            file.IsReadOnly = false;
            file.Delete();
        }
        /// <summary>
        /// Unlike the delete helpers, no attributes are changed; MoveTo throws if the destination
        /// already exists.
        /// </summary>
        public static void ForceMoveDirectory(DirectoryInfo directory, string destinationPath)
        {
            directory.MoveTo(destinationPath);
        }
        public static void ForceMoveFile(string sourcePath, string destinationPath)
        {
            File.Move(sourcePath, destinationPath);
        }
        /// <summary>
        /// MakeRelativeUri treats a folder path without a trailing separator as a file, so that
        /// folder's name stays in the result. For example, folder C:\a\b with file C:\a\b\c\d.txt
        /// gives "... b\c\d.txt", while C:\a\b\ gives "... c\d.txt". Escapes such as %20 are
        /// decoded and slashes turned into backslashes.
        /// </summary>
        public static string GetRelativePath(string filePath, string folderPath)
        {
            return $"... {Uri.UnescapeDataString(new Uri(folderPath).MakeRelativeUri(new Uri(filePath)).ToString()).Replace("/", @"\")}";
        }
        /// <summary>
        /// An already missing entry is not an error, but a missing Uninstall parent key throws.
        /// </summary>
        public static void RemoveFromProgramsAndFeatures()
        {
            using (RegistryKey unistallKey = LocalRegistryKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", true))
            {
                if (unistallKey == null)
                {
                    throw new Exception("albl_Uninstall_registry_key_not_found");
                }
                try
                {
                    // Opened read-only just to test whether the entry exists; the deletion itself
                    // goes through the writable parent.
                    using (RegistryKey appUnistallKey = unistallKey.OpenSubKey("{f329a189-4844-4994-9c06-f43c71c8efda}", false))
                    {
                        if (appUnistallKey != null)
                        {
                            unistallKey.DeleteSubKey("{f329a189-4844-4994-9c06-f43c71c8efda}");
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("albl_An_error_occurred_writing_uninstall_information_to_the_registry", ex);
                }
            }
        }
        /// <summary>
        /// A process's install folder is taken as the parent of the folder that holds its
        /// executable's folder. For example, C:\P\V\nt\bin\app.exe maps to C:\P\V, which is
        /// compared with FolderInstall by exact, case-sensitive string equality. The loop stops at
        /// the first match.
        /// </summary>
        public static bool TeklaIsRunning(List<TeklaData> teklaVersionsInstalled)
        {
            bool itIsRunning = false;
            System.Diagnostics.Process[] teklasRunnning = System.Diagnostics.Process.GetProcessesByName("TeklaStructures");
            for (int ii = 0; (ii < teklasRunnning.Length) && !itIsRunning; ii++)
            {
                itIsRunning = teklaVersionsInstalled.Find((TeklaData version) => version.FolderInstall == new FileInfo(teklasRunnning[ii].MainModule.FileName).Directory.Parent.Parent.FullName) != null;
            }
            return itIsRunning;
        }
    }
}
