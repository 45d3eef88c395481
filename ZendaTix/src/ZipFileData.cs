/*
 * Extracts a zip archive, read from a stream with DotNetZip, into a new randomly named temp
 * folder, reporting each entry to the main form. Before each entry it checks the cancel flag
 * inherited from Cancelable. The form gets SetProgressBar with the entry count, then
 * ReportProgress per entry, then MaxProgress when extraction finishes, is cancelled or fails.
 * RemoveTemp deletes the folder afterwards.
 */
using System;
using System.IO;
using Ionic.Zip;

namespace ZendaTix
{
    public class ZipFileData : Cancelable
    {
        private string fileName;
        private MainForm mainForm;
        private ZipFile zip = null;
        private Stream zipFile;

        public ZipFileData(Stream file, MainForm parent, string fileName) : base(parent)
        {
            this.zipFile = file;
            this.mainForm = parent;
            this.fileName = fileName;
        }

        public DirectoryInfo ExtractTempDir { get; private set;}

        /// <summary>
        /// Stays 0 until UnZip has read the archive.
        /// </summary>
        public int FilesCount
        {
            get
            {
                int filesCount = 0;
                if (this.zip != null)
                {
                    filesCount = this.zip.Count;
                }
                return filesCount;
            }
        }

        public bool UnZip()
        {
            bool unzip = true;
            try
            {
                // Every call creates a separate folder, and ExtractTempDir points only to the
                // latest one.
                this.ExtractTempDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
                this.zip = ZipFile.Read(zipFile);
                this.mainForm.SetProgressBar(this.FilesCount);
                string message = this.mainForm.Localization.GetText("albl_ExtractingFile") + " " + this.fileName;
                foreach (ZipEntry entry in this.zip)
                {
                    // Cancellation is checked only between entries, so an entry already extracting
                    // runs to completion.
                    if (!base.Canceled)
                    {
                        // Zip entry names use forward slashes; they are shown with backslashes and
                        // a "... " prefix, the same style GetRelativePath produces.
                        this.mainForm.ReportProgress($"... {entry.FileName.Replace("/", @"\")}", message, true);
                        // OverwriteSilently keeps entries with the same name from throwing; the
                        // later entry wins.
                        entry.Extract(this.ExtractTempDir.FullName, ExtractExistingFileAction.OverwriteSilently);
                    }
                    else
                    {
                        this.mainForm.MaxProgress();
                        this.zip.Dispose();
                        // Files extracted before the cancel stay in ExtractTempDir until
                        // RemoveTemp is called.
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                this.mainForm.MaxProgress();
                unzip = false;
                // The original exception is rethrown after the progress bar is filled, so the
                // caller must handle it.
                throw;
            }
            finally
            {
                if (this.zip != null)
                {
                    this.zip.Dispose();
                }
            }
            this.mainForm.MaxProgress();
            return unzip;
        }

        /// <summary>
        /// Does nothing before UnZip has set ExtractTempDir.
        /// </summary>
        internal void RemoveTemp()
        {
            // Uses ForceDeleteDirectory so that extracted read-only files do not block the
            // deletion.
            if (this.ExtractTempDir != null && this.ExtractTempDir.Exists)
            {
                Tools.ForceDeleteDirectory(this.ExtractTempDir);
            }
        }
    }
}
