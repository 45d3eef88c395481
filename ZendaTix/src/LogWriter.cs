/*
 * Keeps one shared writer guarded by a lock. The constructor only settles the path, OpenLog
 * creates the writer and heads the log with the localized title, and WriteLineLog appends
 * timestamped lines. Until OpenLog runs, or when logging is off, the writer stays null and every
 * entry is dropped.
 */
using System;
using System.IO;

namespace ZendaTix
{
    /// <summary>
    /// The installer's log: one dated line per entry, written at once.
    /// </summary>
    public class LogWriter
    {
        private readonly object sync = new object();
        private readonly CSLocalization loc;
        private readonly string path;
        private readonly bool writeLogfile;
        private StreamWriter writer;

        public LogWriter(string path, CSLocalization loc, bool writeLogfile, bool logInTemp)
        {
            // With logInTemp only the file name of path is kept, and it is placed in the user's
            // temp folder.
            this.path = logInTemp ? Path.Combine(Path.GetTempPath(), Path.GetFileName(path)) : path;
            this.loc = loc;
            this.writeLogfile = writeLogfile;
        }

        public void OpenLog()
        {
            if (!this.writeLogfile)
                return;
            lock (this.sync)
            {
                this.writer = new StreamWriter(new FileStream(this.path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
            }
            this.WriteLineLog("=== " + this.loc.GetText("albl_Title"));
        }

        public void WriteLineLog(string text)
        {
            lock (this.sync)
            {
                if (this.writer != null)
                    this.writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text);
            }
        }
    }
}
