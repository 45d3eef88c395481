using System;
using System.IO;

namespace ZendaTix
{
    /// <summary>
    /// Values and enumerations shared by the whole installer.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The installer's working folder: its copy, the zip library, the log, the records and the
        /// backups. An absolute ZENDATIX_FOLDER in the environment moves it (tests and tries).
        /// </summary>
        public static string InstallerFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("ZENDATIX_FOLDER");
                if (string.IsNullOrEmpty(folder) || !Path.IsPathRooted(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZendaTix");
                return Path.GetFullPath(folder);
            }
        }

        public enum ELanguage
        {
            plk
        }

        public enum EAction
        {
            Install,
            Uninstall,
            Repair
        }

        public enum EMessageType
        {
            Info
        }

        /// <summary>
        /// The order of the members is the order in which installations are sorted.
        /// </summary>
        public enum ETeklaType
        {
            Full,
            Campus,
            Partner,
            DailyBuild
        }
    }
}
