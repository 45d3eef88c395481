/*
 * Test harness that opens MainDialog on a temporary folder and points HostSide.ModelPath inside
 * it. It reaches the dialog's private fields, controls and handlers through reflection. After each
 * action it pumps the message loop with Application.DoEvents, so handlers, timers and layout run
 * before the asserts. A second Dialog can be opened on the folder of a first one to see what was
 * saved. Only the Dialog that created the folder deletes it on Dispose.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CS_Sequence_Tool;

namespace Tests.SequenceTool
{
    /// <summary>
    /// MainDialog as Program creates it, shown; its controls and handlers reached as the form's
    /// own events would reach them.
    /// </summary>
    internal sealed class Dialog : IDisposable
    {
        public readonly MainDialog Form;
        public readonly string Folder;
        private readonly bool ownsFolder;

        /// <summary>A dialog on a new folder, or on the folder (and saved settings) of another.</summary>
        public Dialog(string folder = null)
        {
            // Only a Dialog that makes its own folder owns it and deletes it later.
            ownsFolder = folder == null;
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "sequence-" + Guid.NewGuid().ToString("N"));
            // Set before MainDialog is built, so a second dialog on the same folder starts with
            // what the first one saved there.
            Tekla.Structures.HostSide.ModelPath = Path.Combine(Folder, "model");
            Directory.CreateDirectory(Folder);
            Form = new MainDialog();
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// A wrong field name gives a null FieldInfo and a NullReferenceException. A wrong T gives
        /// an InvalidCastException.
        /// </summary>
        public T Get<T>(string field) => (T)typeof(MainDialog).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);

        public DataGridView Sequence => Get<DataGridView>("SequenceGrid");
        public DataGridView Register => Get<DataGridView>("DetailGrid");

        /// <summary>Calls a handler with the event's arguments.</summary>
        public void Raise(string handler, EventArgs e = null, object sender = null)
        {
            // The sender defaults to the form and the arguments to EventArgs.Empty, matching the
            // two-parameter signature of an event handler.
            typeof(MainDialog).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new[] { sender ?? Form, e ?? EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Shows the button's tab, as a user would, and clicks it.</summary>
        public void Click(string button)
        {
            Control control = Get<Button>(button);
            // Every TabPage found on the way up is selected in MainTabs, since Button.PerformClick
            // does nothing for a button that cannot be selected, such as one on a hidden tab.
            for (Control parent = control.Parent; parent != null; parent = parent.Parent)
                if (parent is TabPage page)
                    Get<TabControl>("MainTabs").SelectedTab = page;
            Application.DoEvents();
            Get<Button>(button).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Lets a worker finish.</summary>
        public void Wait(string worker)
        {
            // The loop pumps at least once even if the worker is idle. It gives up after 30
            // seconds without failing, leaving the asserts to show the result.
            DateTime end = DateTime.Now.AddSeconds(30);
            do
                Application.DoEvents();
            while (Get<BackgroundWorker>(worker).IsBusy && DateTime.Now < end);
            // A few extra passes let the completion handler, which runs on the UI thread, and
            // anything it queues finish before the asserts.
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        /// <summary>
        /// Creates any subfolder in the name, such as "sub/c.txt". The content defaults to one
        /// character, so the file is 1 byte long.
        /// </summary>
        public string File(string name, string text = "x")
        {
            string path = Path.Combine(Folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// The new-row placeholder is skipped. Null cell values come back as empty strings from
        /// Convert.ToString.
        /// </summary>
        public string[] Column(DataGridView grid, int column) =>
            grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();

        public void Select(DataGridView grid, params int[] rows)
        {
            // The selection is cleared first so that only the listed rows are selected. An index
            // past the last row throws.
            grid.ClearSelection();
            foreach (int row in rows)
                grid.Rows[row].Selected = true;
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
            // A Dialog opened on another's folder leaves it to that owner.
            if (ownsFolder)
                Directory.Delete(Folder, true);
        }
    }
}
