using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace ZendaTix
{
    /// <summary>
    /// What the installer put into each installation, kept in the working folder from one run to
    /// the next, and the tools database that decides which files may be installed.
    /// </summary>
    public class InstallerData
    {
        [DataContract]
        public class InstalledTekla
        {
            [DataMember]
            public string FolderInstall { get; set; }

            /// <summary>
            /// Item1 is an installed file, Item2 its backup or "" when nothing was there before.
            /// </summary>
            [DataMember]
            public List<Tuple<string, string>> Files { get; set; }
        }

        private static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(List<InstalledTekla>));

        private readonly List<InstalledTekla> installedVersions;

        public InstallerData()
        {
            this.installedVersions = new List<InstalledTekla>();
            if (File.Exists(DataFile))
            {
                using (FileStream stream = File.OpenRead(DataFile))
                {
                    this.installedVersions = (List<InstalledTekla>)serializer.ReadObject(stream);
                }
            }
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ZendaTix.tdb"))
            {
                this.ToolsDatabase = new ToolsDatabase(stream);
            }
        }

        public ToolsDatabase ToolsDatabase { get; private set; }

        private static string DataFile
        {
            get { return Path.Combine(Constants.InstallerFolder, "InstallerData.xml"); }
        }

        public InstalledTekla Find(TeklaData teklaData)
        {
            return this.installedVersions.Find(item => item.FolderInstall == teklaData.FolderInstall);
        }

        public InstalledTekla CreateNewInstalledVersion(string folderInstall)
        {
            InstalledTekla installed = new InstalledTekla { FolderInstall = folderInstall, Files = new List<Tuple<string, string>>() };
            this.installedVersions.Add(installed);
            return installed;
        }

        /// <summary>
        /// Writes the records; records without files are forgotten, and with none left the file goes.
        /// </summary>
        public void Save()
        {
            this.installedVersions.RemoveAll(item => item.Files.Count == 0);
            if (this.installedVersions.Count == 0)
            {
                if (File.Exists(DataFile))
                    File.Delete(DataFile);
                return;
            }
            using (FileStream stream = File.Create(DataFile))
            {
                serializer.WriteObject(stream, this.installedVersions);
            }
        }
    }
}
