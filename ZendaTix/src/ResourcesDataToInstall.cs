/*
 * Unpacks three ZIP archives embedded in the executing assembly into temporary directories and
 * exposes each as a ZipFileData property. Each archive goes through the same steps: check for
 * cancellation, report the file to the main form, wrap the resource stream, unzip it and log the
 * result. A failed unzip throws, and the catch block deletes what was extracted so far before
 * rethrowing. A cancellation instead returns early with only some archives extracted, which the
 * caller can clear through RemoveTemp.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using static ZendaTix.Constants;


namespace ZendaTix
{
    public class ResourcesDataToInstall : Cancelable
    {
        private MainForm mainForm;
        /// <summary>
        /// Inicializacja obiekt zawierający wszystkie informacje nie zależne od ustawień instalacji
        /// </summary>
        /// <param name="parent"></param>
        public ResourcesDataToInstall(MainForm parent)
            : base(parent)
        {
            this.mainForm = parent;
            // Holds the result of the most recent UnZip, so each check below tests only the
            // archive just processed.
            bool process = true;
            // Starting from null lets RemoveTemp skip any archive that was never created when
            // construction stops partway.
            this.Tools = null;
            this.Enviroments = null;
            this.LocalEnviroment = null;
            #region ZIP files
            try
            {
                // Pobranie ze Embedded Resource plików ZIP
                using (Stream streamResource = Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(str => str.EndsWith("environments.zip"))))
                {
                    // Returning here still yields a constructed object, with earlier archives left
                    // extracted in their temporary directories.
                    if (this.Canceled)
                        return;
                    this.mainForm.WriteMessage(EMessageType.Info, "albl_ExtractingFile", "environments.zip");
                    this.Enviroments = new ZipFileData(streamResource, this.mainForm, "environments.zip");
                    process = this.Enviroments.UnZip();
                    this.mainForm.LogWriter.WriteLineLog(string.Format("End process extract ZIP files ENVIRONMENTS to temporary directory: {0} is {1}", this.Enviroments.ExtractTempDir.FullName, process.ToString()));
                }

                if (this.Canceled)
                    return;
                // This exception carries no message and only sends control into the catch block,
                // which removes the extracted data.
                if (!process)
                    throw new System.Exception();

                using (Stream streamResource = Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(str => str.EndsWith("environments_Poland.zip"))))
                {
                    if (this.Canceled)
                        return;
                    this.mainForm.WriteMessage(EMessageType.Info, "albl_ExtractingFile", "environments_Poland.zip");
                    this.LocalEnviroment = new ZipFileData(streamResource, this.mainForm, "environments_Poland.zip");
                    process = this.LocalEnviroment.UnZip();
                    this.mainForm.LogWriter.WriteLineLog(string.Format("End process extract ZIP files LOCAL ENVIRONMENTS to temporary directory: {0} is {1}", this.LocalEnviroment.ExtractTempDir.FullName, process.ToString()));
                }

                if (this.Canceled)
                    return;
                if (!process)
                    throw new System.Exception();

                using (Stream streamResource = Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(str => str.EndsWith("CS_Tools.zip"))))
                {
                    if (this.Canceled)
                        return;
                    this.mainForm.WriteMessage(EMessageType.Info, "albl_ExtractingFile", "CS_Tools.zip");
                    this.Tools = new ZipFileData(streamResource, this.mainForm, "CS_Tools.zip");
                    process = this.Tools.UnZip();
                    this.mainForm.LogWriter.WriteLineLog(string.Format("End process extract ZIP files RENTALIN DATA to temporary directory: {0} is {1}", this.Tools.ExtractTempDir.FullName, process.ToString()));
                }

                if (this.Canceled)
                    return;
                if (!process)
                    throw new System.Exception();
            }
            catch
            {
                // The caller gets no object when an archive fails, so the ones unpacked so far
                // are removed here.
                this.RemoveTemp();
                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
            #endregion
        }
        public ZipFileData Enviroments { get; private set; }
        public ZipFileData LocalEnviroment { get; private set; }
        public ZipFileData Tools { get; private set; }

        /// <summary>
        /// The null checks let this run after a partial construction, where only the archives
        /// unpacked before the stop exist.
        /// </summary>
        public void RemoveTemp()
        {
            if (this.Tools != null) this.Tools.RemoveTemp();
            if (this.Enviroments != null) this.Enviroments.RemoveTemp();
            if (this.LocalEnviroment != null) this.LocalEnviroment.RemoveTemp();
        }
    }
}
