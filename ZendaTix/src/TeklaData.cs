/*
 * Finds installations from the machine's Uninstall registry entries and installs or undoes files
 * in them. The constructor reads an entry's DisplayName, InstallLocation and InstallDate, derives
 * VersionNumber, TeklaType and Priority from the name, and then FindFolders resolves the real
 * install folder and collects environment folders from the ini file's XSDATADIR. Install first
 * undoes the run recorded for this installation in parent.Installer, then merges the tool and
 * environment trees through BackUpAndInstall. That method moves each overwritten file into a
 * backup folder and records an (installed path, backup path) pair. Uninstall replays those pairs
 * backwards, and the inherited Canceled flag is checked between steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace ZendaTix
{
    /// <summary>
    /// Lists sort by TeklaType and then by the Priority string that ReadRegistry assigns.
    /// </summary>
    public class TeklaData : Cancelable, IComparable<TeklaData>
    {
        /// <summary>
        /// Pairs an environment folder with its backup folder,
        /// InstallerFolder\backupData\&lt;TeklaType&gt;\&lt;folder name&gt;. For example, a folder
        /// named "default" on a Full installation is backed up under backupData\Full\default.
        /// </summary>
        public class EnvironmentData
        {
            public EnvironmentData(DirectoryInfo folderInstall, Constants.ETeklaType teklaType)
            {
                FolderInstall = folderInstall;
                FolderBackUp = new DirectoryInfo(Path.Combine(
                                     Constants.InstallerFolder,
                                     "backupData",
                                     teklaType.ToString(),
                                     FolderInstall.Name));
            }

            public DirectoryInfo FolderBackUp { get; private set; }
            /// <summary>
            /// FolderBackUp is fixed in the constructor, so reassigning FolderInstall later does
            /// not change where backups go.
            /// </summary>
            public DirectoryInfo FolderInstall { get; set; }

            public string Name
            {
                get { return FolderInstall.Name; }
            }

            public override string ToString()
            {
                return FolderInstall.Name;
            }
        }

        /// <summary>
        /// The test scan passes null here. The constructor logs through ?., but Install, Uninstall
        /// and BackUpAndInstall use parent directly, so they need an instance created with a
        /// parent.
        /// </summary>
        private readonly MainForm parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="TeklaData"/> class.
        /// </summary>
        /// <param name="innerKey">The inner key.</param>
        public TeklaData(RegistryKey innerKey, MainForm parent) : base(parent)
        {
            // The order matters: ReadRegistry sets Version, which the parsing below needs, and
            // FindFolders runs last because it uses VersionNumber and TeklaType.
            Update = false;
            this.parent = parent;
            Enviroments = new List<EnvironmentData>();
            IsValidInstallation = false;
            ReadRegistry(innerKey);

            string verNumber = System.Text.RegularExpressions.Regex.Match(Version, @"\d+i").Value;//e.g. '18i'
            // With no "\d+i" match, the first run of digits is used. For example, a DisplayName
            // ending "2020 SR1" gives "2020", and a name with no digits gives an empty string.
            VersionNumber = verNumber != String.Empty ? verNumber : System.Text.RegularExpressions.Regex.Match(Version, @"\d+").Value; //e.g. '18'
            // The checks run in order and the first match wins, so a name containing both
            // "Learning" and "Partner" becomes Campus. A name matching none of them stays Full.
            TeklaType = Constants.ETeklaType.Full;
            if (Version.Contains("Learning"))
                TeklaType = Constants.ETeklaType.Campus;
            else if (Version.Contains("Partner"))
                TeklaType = Constants.ETeklaType.Partner;
            else if (Version.Contains("Daily Build"))
                TeklaType = Constants.ETeklaType.DailyBuild;

            // A non-Full entry whose name has no digits is treated as version 2020, which keeps it
            // through the 2020 filter in the scans.
            if (VersionNumber == String.Empty && TeklaType != Constants.ETeklaType.Full)
                VersionNumber = "2020";

            parent?.LogWriter.WriteLineLog("Version: " + Version + " ");
            parent?.LogWriter.WriteLineLog("Version number: " + VersionNumber);
            parent?.LogWriter.WriteLineLog("Tekla type: " + TeklaType);
            parent?.LogWriter.WriteLineLog("Install location: " + FolderInstall + " ");
            parent?.LogWriter.WriteLineLog("Install date: " + InstallDate + " ");
            parent?.LogWriter.WriteLineLog("Priority: " + Priority);

            FindFolders();
        }

        /// <summary>
        /// Gets the enviroments installed.
        /// </summary>
        /// <value>The enviroments installed.</value>
        public List<EnvironmentData> Enviroments { get; private set; }

        /// <summary>
        /// Gets the folder install.
        /// </summary>
        /// <value>The folder install.</value>
        public string FolderInstall { get; private set; }

        /// <summary>
        /// Gets the folder main back up.
        /// </summary>
        /// <value>The folder main back up.</value>
        public DirectoryInfo FolderMainBackUp { get; private set; }

        /// <summary>
        /// Gets the install date.
        /// </summary>
        /// <value>The install date.</value>
        public string InstallDate { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is valid installation.
        /// </summary>
        /// <value><c>true</c> if this instance is valid installation; otherwise, <c>false</c>.</value>
        public bool IsValidInstallation { get; private set; }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        /// <value>The priority.</value>
        public string Priority { get; private set; }

        /// <summary>
        /// Gets the tekla type.
        /// </summary>
        /// <value>The tekla type.</value>
        public Constants.ETeklaType TeklaType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TeklaData"/> is update.
        /// </summary>
        /// <value><c>true</c> if update; otherwise, <c>false</c>.</value>
        public bool Update { get; private set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version { get; private set; }

        /// <summary>
        /// Gets the version number.
        /// </summary>
        /// <value>The version number.</value>
        public string VersionNumber { get; private set; }

        /// <summary>
        /// Gets the instal tekla versions.
        /// </summary>
        /// <returns>List&lt;TeklaData&gt;.</returns>
        public static List<TeklaData> GetInstalTeklaVersions(MainForm parent)
        {
            List<TeklaData> teklaVersions = new List<TeklaData>();
            // The unescaped dot matches any character. A name with this prefix followed by "2020"
            // therefore matches: "2" and "0" fill the digit classes, the dot takes the second "2",
            // and the last class takes "0".
            Regex pattern = new Regex(@"^Tekla Structures [0-9][0-9].[0-9]", RegexOptions.IgnoreCase);
            Regex partner = new Regex(@"^Tekla Structures Partner [0-9][0-9].[0-9]", RegexOptions.IgnoreCase);
            Regex learning = new Regex(@"^Tekla Structures Learning", RegexOptions.IgnoreCase);
            // These two are exclusions. Any name containing "Rentalin Library" or "Env" anywhere,
            // ignoring case, is dropped even if it matched a prefix above.
            Regex rentalin = new Regex("Rentalin Library", RegexOptions.IgnoreCase);
            Regex env = new Regex("Env", RegexOptions.IgnoreCase);

            try
            {
                using (RegistryKey localKey = Tools.LocalRegistryKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
                {
                    if (Environment.Is64BitOperatingSystem)
                        parent.LogWriter.WriteLineLog("64-bit Operating System");
                    else
                        parent.LogWriter.WriteLineLog("32-bit Operating System");

                    if (localKey != null)
                    {
                        foreach (string innerKeyName in localKey.GetSubKeyNames())
                        {
                            // A failure on one entry, whether reading it or in the TeklaData
                            // constructor, is logged and only that entry is skipped.
                            try
                            {
                                using (RegistryKey innerKey = localKey.OpenSubKey(innerKeyName))
                                {
                                    if (innerKey != null)
                                    {
                                        string displayName = innerKey.GetValue("DisplayName") == null ? string.Empty :
                                            innerKey.GetValue("DisplayName").ToString();

                                        if (pattern.IsMatch(displayName) || partner.IsMatch(displayName) || learning.IsMatch(displayName))
                                        {
                                            if (!rentalin.IsMatch(displayName) && !env.IsMatch(displayName))
                                            {
                                                teklaVersions.Add(new TeklaData(innerKey, parent));
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                parent.LogWriter.WriteLineLog("EXCEPTION: " + ex.Message);
                                parent.LogWriter.WriteLineLog("EXCEPTION ToString(): " + ex.ToString());
                            }
                        }

                        // The filter runs after all matching entries are built. Entries of other
                        // versions are still constructed and logged, but they are not returned.
                        teklaVersions = teklaVersions.FindAll(version => version.VersionNumber == "2020"); 
                    }
                }
            }
            catch (Exception ex)
            {
                parent.LogWriter.WriteLineLog("GENERAL EXCEPTION: " + ex.Message);
                parent.LogWriter.WriteLineLog("GENERAL EXCEPTION ToString(): " + ex.ToString());
                teklaVersions.Clear();
                throw ex;
            }
            // Sorting uses CompareTo. Entries whose IsValidInstallation is false are still in the
            // result.
            teklaVersions.Sort();
            return teklaVersions;
        }


        /// <summary>
        /// Performs the same scan without a parent: nothing is logged, and per-entry failures are
        /// dropped silently. The returned objects have a null parent, so they cannot be passed
        /// through Install or Uninstall.
        /// </summary>
        public static List<TeklaData> GetInstalTeklaVersionsTest()
        {
            List<TeklaData> teklaVersions = new List<TeklaData>();
            Regex pattern = new Regex(@"^Tekla Structures [0-9][0-9].[0-9]", RegexOptions.IgnoreCase);
            Regex partner = new Regex(@"^Tekla Structures Partner [0-9][0-9].[0-9]", RegexOptions.IgnoreCase);
            Regex learning = new Regex(@"^Tekla Structures Learning", RegexOptions.IgnoreCase);
            Regex rentalin = new Regex("Rentalin Library", RegexOptions.IgnoreCase);
            Regex env = new Regex("Env", RegexOptions.IgnoreCase);

            try
            {
                using (RegistryKey localKey = Tools.LocalRegistryKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
                {

                    if (localKey != null)
                    {
                        foreach (string innerKeyName in localKey.GetSubKeyNames())
                        {
                            try
                            {
                                using (RegistryKey innerKey = localKey.OpenSubKey(innerKeyName))
                                {
                                    if (innerKey != null)
                                    {
                                        string displayName = innerKey.GetValue("DisplayName") == null ? string.Empty :
                                            innerKey.GetValue("DisplayName").ToString();

                                        if (pattern.IsMatch(displayName) || partner.IsMatch(displayName) || learning.IsMatch(displayName))
                                            if (!rentalin.IsMatch(displayName) && !env.IsMatch(displayName))
                                                teklaVersions.Add(new TeklaData(innerKey, null));
                                    }
                                }
                            }
                            catch
                            { }
                        }

                        teklaVersions = teklaVersions.FindAll(version => version.VersionNumber == "2020"); 
                    }
                }
            }
            catch (Exception ex)
            {
                teklaVersions.Clear();
                throw ex;
            }

            teklaVersions.Sort();
            return teklaVersions;
        }

        /// <summary>
        /// Implements the ICompare.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>System.Int32.</returns>
        public int CompareTo(TeklaData other)
        {
            // TeklaType is compared by enum value, then Priority as a string. Within a type the
            // order is "1" for SR or Service Pack, "2" for x86/x64, "3" for the rest, "4" for
            // Release Candidate and "5" for Beta.
            int compare = TeklaType.CompareTo(other.TeklaType);
            if (compare == 0)
                compare = Priority.CompareTo(other.Priority);

            return compare;
        }

        /// <summary>
        /// Installs the specified enviroments.
        /// </summary>
        /// <param name="resourcesInstaller">The enviroments.</param>
        public void Install(ResourcesDataToInstall resourcesInstaller, bool reinstall = false)
        {
            // Canceled is checked again after each long step, so a cancel stops the run at the
            // next check. Files already copied stay recorded in installedTeklaVersion.
            if (Canceled)
                return;

            var installedTeklaVersion = parent.Installer.Find(this);
            // The total counts every extracted file, including those that CanBeInstalled later
            // rejects. MaxProgress at the end fills the bar either way.
            int num_files_to_install = resourcesInstaller.Enviroments.FilesCount + resourcesInstaller.Tools.FilesCount;
            if (resourcesInstaller.LocalEnviroment != null)
                num_files_to_install += resourcesInstaller.LocalEnviroment.FilesCount;

            if (installedTeklaVersion == null)
            {
                // With no recorded run, a new empty record is created, and the Uninstall below has
                // nothing to undo.
                installedTeklaVersion = parent.Installer.CreateNewInstalledVersion(FolderInstall);
            }

            // The earlier recorded run is undone first, so this run backs up the originals again.
            Uninstall(installedTeklaVersion);

            if (Canceled)
                return;

            // Environment backups live under this folder too (backupData\type\name). The undo
            // above has put this installation's backups back, so wiping it loses none of them.
            if (!FolderMainBackUp.Exists)
                FolderMainBackUp.Create();
            else
            {
                Tools.ForceDeleteDirectory(FolderMainBackUp);
                FolderMainBackUp.Create();
            }

            if (Canceled)
                return;

            parent.SetProgressBar(maximumValue: num_files_to_install);
            parent.WriteMessage(messageType: Constants.EMessageType.Info, message: reinstall ? "albl_Copy_tools" : "albl_Install_tools", subMessage: "");

            parent.LogWriter.WriteLineLog(reinstall ? "Start copy tools" : "Start install tools");

            // Each extracted top-level folder is merged into the install folder itself, not into a
            // subfolder of the same name. The folder name only appears in the backup path; see
            // BackUpAndInstall.
            foreach (DirectoryInfo directory in resourcesInstaller.Tools.ExtractTempDir.GetDirectories())
            {
                if (Canceled)
                    return;
                BackUpAndInstall(FolderMainBackUp, directory, new DirectoryInfo(FolderInstall), installedTeklaVersion);
            }
            parent.LogWriter.WriteLineLog(reinstall ? "Finished copy tools" : "Finished install tools");

            parent.LogWriter.WriteLineLog(reinstall ? "Start copy of environments" : "Start install of environments");
            foreach (DirectoryInfo directory in resourcesInstaller.Enviroments.ExtractTempDir.GetDirectories())
            {
                if (Canceled)
                    return;

                // The data folder is two levels above the first environment. For example, an
                // environment at D:\Data\Environments\default gives D:\Data. First throws if
                // FindFolders found no environments.
                DirectoryInfo dataFolder = new DirectoryInfo(Directory.GetParent(Enviroments.First().FolderInstall.Parent.FullName).ToString());
                // A folder of the same name is looked up ignoring case. If none exists, the path
                // is built and BackUpAndInstall creates it.
                DirectoryInfo installedDir = dataFolder.GetDirectories().ToList().Find(item => item.Name.ToLower() ==  directory.Name.ToLower());
                    
                if (installedDir == null)
                {
                    installedDir = new DirectoryInfo(Path.Combine(dataFolder.ToString(), directory.Name));
                }

                // This object is built only for its FolderBackUp path,
                // backupData\<TeklaType>\<folder name>.
                EnvironmentData envData = new EnvironmentData(installedDir, TeklaType);
                parent.WriteMessage(messageType: Constants.EMessageType.Info, message: reinstall ? "albl_Copy_to_" : "albl_Install_to_", subMessage: envData.ToString());
                
                BackUpAndInstall(envData.FolderBackUp, directory, envData.FolderInstall, installedTeklaVersion);
            }
            parent.LogWriter.WriteLineLog(reinstall ? "Finished copy of environments" : "Finished install of environments");

            // Local environments are optional. They are merged exactly like the environments
            // above, against the same data folder.
            if (resourcesInstaller.LocalEnviroment != null)
            {
                parent.LogWriter.WriteLineLog(reinstall ? "Start copy of local environments" : "Start install of local environments");
                if (Canceled)
                    return;

                foreach (DirectoryInfo directory in resourcesInstaller.LocalEnviroment.ExtractTempDir.GetDirectories())
                {
                    if (Canceled)
                        return;

                    DirectoryInfo dataFolder = new DirectoryInfo(Directory.GetParent(Enviroments.First().FolderInstall.Parent.FullName).ToString());
                    DirectoryInfo installedDir = dataFolder.GetDirectories().ToList().Find(item => item.Name.ToLower() == directory.Name.ToLower());

                    if (installedDir == null)
                    {
                        installedDir = new DirectoryInfo(Path.Combine(dataFolder.ToString(), directory.Name));
                    }

                    EnvironmentData envData = new EnvironmentData(installedDir, TeklaType);
                    parent.WriteMessage(Constants.EMessageType.Info, reinstall ? "albl_Copy_to_" : "albl_Install_to_", envData.ToString());

                    BackUpAndInstall(envData.FolderBackUp, directory, envData.FolderInstall, installedTeklaVersion);
                }
                parent.LogWriter.WriteLineLog(reinstall ? "Finished copy of local environments" : "Finished install of local environments");
            }

            InstallRentalinToolBar();

            parent.MaxProgress();
        }

        /// <summary>
        /// Returns the version.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string ToString()
        {
            return Version;
        }

        /// <summary>
        /// Uninstalls the specified installed version.
        /// </summary>
        /// <param name="installedVersion">Installed version.</param>
        public void Uninstall(InstallerData.InstalledTekla installedVersion)
        {
            // The undo runs even after a cancel, so an install can still be rolled back. Only the
            // progress bar setup and the third ReportProgress argument depend on Canceled.
            if (!Canceled)
                parent.SetProgressBar(maximumValue: installedVersion.Files.Count);

            // Walking backwards undoes the most recently recorded files first. It also lets
            // RemoveAt(i) drop each processed entry without shifting the entries still to be
            // visited.
            for (int i = installedVersion.Files.Count - 1; i >= 0; --i)
            {
                FileInfo file = new FileInfo(installedVersion.Files[i].Item1);
                FileInfo fileBackUp = null;

                // An empty second value means the file was new when installed, so there is nothing
                // to restore and the file is only deleted.
                if (installedVersion.Files[i].Item2 != string.Empty)
                    fileBackUp = new FileInfo(installedVersion.Files[i].Item2);

                // If both exist, the backup replaces the installed file. If only the backup
                // exists, it is put back. If only the installed file exists, it is deleted.
                if (fileBackUp != null && fileBackUp.Exists && file.Exists)
                {
                    Tools.ForceDeleteFile(file.FullName);
                    Tools.ForceMoveFile(fileBackUp.FullName, file.FullName);
                }
                else if (fileBackUp != null && fileBackUp.Exists)
                {
                    // The folder may have been removed since the install, so it is recreated
                    // before the backup is moved back.
                    file.Directory.Create();
                    Tools.ForceMoveFile(fileBackUp.FullName, file.FullName);
                }
                else if (file.Exists)
                    Tools.ForceDeleteFile(file.FullName);

                parent.ReportProgress(Tools.GetRelativePath(installedVersion.Files[i].Item1, FolderInstall), ToString(), !Canceled);

                // If a step throws, the entries not yet processed stay in the list and can be
                // undone on a later call.
                installedVersion.Files.RemoveAt(i);
            }
        }

        /// <summary>
        /// Updates the changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        public void UpdateChanged(object sender, EventArgs e)
        {
            // The sender must be a CheckBox; with any other sender the `as` cast gives null and
            // reading Checked throws.
            Update = (sender as CheckBox).Checked;
        }

        /// <summary>
        /// Backs up and install.
        /// </summary>
        /// <param name="backUpDirectory">The back up directory.</param>
        /// <param name="original">The original.</param>
        /// <param name="teklaInstalled">The tekla installed.</param>
        /// <param name="installVersion">The install version.</param>
        private void BackUpAndInstall(DirectoryInfo backUpDirectory, DirectoryInfo original, DirectoryInfo teklaInstalled, InstallerData.InstalledTekla installVersion)
        {
            // Recursively merges the source tree into the target folder while mirroring the source
            // tree's folders under the backup folder. For example, a source folder X holding a.dll
            // and nt\b.dll, copied into install folder F with backup root B, installs F\a.dll and
            // F\nt\b.dll and backs up any originals to B\X\a.dll and B\X\nt\b.dll.
            try
            {
            if (Canceled)
                return;

            // The existing files and folders are captured before anything is copied, so only files
            // that were there beforehand are treated as originals to back up.
            DirectoryInfo backUpDirectoryTemp = backUpDirectory.CreateSubdirectory(original.Name);
            List<FileInfo> filesInstalled = new List<FileInfo>();
            List<DirectoryInfo> dirsInstalled = new List<DirectoryInfo>();
            if (teklaInstalled.Exists)
            {
                filesInstalled.AddRange(teklaInstalled.GetFiles());
                dirsInstalled.AddRange(teklaInstalled.GetDirectories());
            }
            else
            {
                teklaInstalled.Create();
            }

            if (Canceled)
                return;

            foreach (FileInfo file in original.GetFiles())
            {
                if (Canceled)
                    return;

                // Files rejected by ToolsDatabase.CanBeInstalled are skipped entirely: they are
                // neither copied nor recorded.
                if (parent.Installer.ToolsDatabase.CanBeInstalled(file))
                {
                    // Names are matched ignoring case. A match is copied to the backup folder,
                    // deleted, and recorded with its backup path. A new file is recorded with an
                    // empty backup path. Both are recorded before the copy, so a copy that fails
                    // is still undone later.
                    FileInfo fileInstalled = filesInstalled.Find(item => item.Name.ToLower() == file.Name.ToLower());
                    if (fileInstalled != null)
                    {
                        fileInstalled.CopyTo(Path.Combine(backUpDirectoryTemp.FullName, fileInstalled.Name));
                        Tools.ForceDeleteFile(fileInstalled);
                        installVersion.Files.Add(new Tuple<string, string>(fileInstalled.FullName, Path.Combine(backUpDirectoryTemp.FullName, fileInstalled.Name)));
                    }
                    else
                        installVersion.Files.Add(new Tuple<string, string>(Path.Combine(teklaInstalled.FullName, file.Name), String.Empty));

                    // Progress is reported before the copy, with the path made relative to
                    // FolderInstall.
                    parent.ReportProgress(Tools.GetRelativePath(Path.Combine(teklaInstalled.FullName, file.Name), FolderInstall), Version, true);
                    file.CopyTo(Path.Combine(teklaInstalled.FullName, file.Name));
                }
            }
            foreach (DirectoryInfo directory in original.GetDirectories())
            {
                if (Canceled)
                    return;

                // Subfolders are matched to existing ones ignoring case. The recursion uses this
                // folder's backup subfolder as the next backup root, which is what mirrors the
                // source tree in the backups.
                DirectoryInfo dirInstalled = dirsInstalled.Find(item => item.Name.ToLower() == directory.Name.ToLower());
                if (dirInstalled == null)
                    dirInstalled = new DirectoryInfo(Path.Combine(teklaInstalled.FullName, directory.Name));

                BackUpAndInstall(backUpDirectoryTemp, directory, dirInstalled, installVersion);
            }
            }
            catch (Exception)
            {
                // A failure stops the install and reaches the caller; what is done so far stays
                // recorded, so that it can be undone.
                throw;
            }
        }

        /// <summary>
        /// Installs the tool bar.
        /// </summary>
        private void InstallRentalinToolBar()
        {
        }

        /// <summary>
        /// Finds the folders.
        /// </summary>
        private void FindFolders()
        {
            // InstallLocation is extended with the version folder, and the installation counts as
            // valid only if nt\bin\TeklaStructures.exe exists under it.
            FolderInstall = Path.Combine(FolderInstall, VersionNumber);
            IsValidInstallation = File.Exists(Path.Combine(FolderInstall, @"nt\bin\TeklaStructures.exe"));

            if (!IsValidInstallation)
            {
                // As a fallback, an "i" version such as 18i turns C:\P\18i into C:\P\18.1, while a
                // plain version such as 2020 turns C:\P\2020 into C:\P\2020.0. Replace changes
                // every occurrence of the version text in the path.
                string verNumber = System.Text.RegularExpressions.Regex.Match(Version, @"\d+i").Value;//e.g. '18i'
                if (verNumber != String.Empty)
                    FolderInstall = FolderInstall.Replace(verNumber, verNumber.Replace("i", ""));

                FolderInstall = FolderInstall + (verNumber != string.Empty ? ".1" : ".0");
                IsValidInstallation = File.Exists(Path.Combine(FolderInstall, @"nt\bin\TeklaStructures.exe"));
            }

            // The backup root is set whether or not the installation is valid. Every installation
            // of the same TeklaType shares it.
            FolderMainBackUp = new DirectoryInfo(Path.Combine(Constants.InstallerFolder, "backupData", TeklaType.ToString()));

            // Environments are collected only for a valid installation that has the ini file. Each
            // XSDATADIR entry, split on ';' with empty entries dropped, contributes the subfolders
            // of its Environments folder.
            if (IsValidInstallation)
            {
                string teklaIniPath = Path.Combine(FolderInstall, @"nt\bin", "TeklaStructures.ini");
                if (File.Exists(teklaIniPath))
                {
                    TeklaIniFile teklaIni = new TeklaIniFile(teklaIniPath);

                    string[] xsDataDirs = teklaIni.GetAttributte("XSDATADIR").Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string xsDataDir in xsDataDirs)
                    {
                        DirectoryInfo envDir = new DirectoryInfo(Path.Combine(xsDataDir, "Environments"));
                        if (envDir.Exists)
                        {
                            foreach (DirectoryInfo directory in envDir.GetDirectories())
                            {
                                Enviroments.Add(new EnvironmentData(directory, TeklaType));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the registry.
        /// </summary>
        /// <param name="innerKey">The inner key.</param>
        private void ReadRegistry(RegistryKey innerKey)
        {
            //Don't localize
            Version = innerKey.GetValue("DisplayName") == null ? string.Empty : innerKey.GetValue("DisplayName").ToString();
            // Missing registry values become empty strings. FindFolders later appends the version
            // folder to this InstallLocation value.
            FolderInstall = innerKey.GetValue("InstallLocation") == null ? string.Empty : innerKey.GetValue("InstallLocation").ToString();
            InstallDate = innerKey.GetValue("InstallDate") == null ? string.Empty : innerKey.GetValue("InstallDate").ToString();
            Priority = string.Empty;

            // The checks run in order and the first match wins, so a Beta that is also an SR gets
            // "5". The values only matter as strings for CompareTo.
            if (Version.Contains("Beta"))
                Priority = "5";
            else if (Version.Contains("Release Candidate"))
                Priority = "4";
            else if (Version.Contains("SR") || Version.Contains("Service Pack"))
                Priority = "1";
            else if (Version.Contains("x86") || Version.Contains("x64"))
                Priority = "2";
            else
                Priority = "3";
        }
    }
}
