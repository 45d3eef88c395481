/*
 * Gathers files into SequenceGrid from folder scans, file dialogs, pasting or blank rows, and puts
 * them in order with sort keys, header clicks, move buttons or drag and drop. It then writes a
 * numbered text into the first column, either through SequenceWorker in the background or directly
 * through Renumber. Switching to the Grid tab passes a snapshot of each row's value, name, date
 * and path through PreviewWorker into DetailGrid, where rows can be filtered, dated and exported
 * to CSV. Value edits made there flow back to the SequenceGrid rows with the same path. The
 * numbering flag silences SequenceGrid_CellValueChanged while code writes values, and
 * RefreshStatus, also run by a timer, keeps the status bar counts in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CS_Sequence_Tool
{
    /// <summary>
    /// Builds an ordered, numbered list of files (the sequence): the Sequence tab collects, orders
    /// and numbers the files, the Grid tab shows them as a register to filter, date and export,
    /// and the other tabs hold settings and display options. No file on disk is changed.
    /// </summary>
    public partial class MainDialog
    {
        #region Fields

        // Column indices of SequenceGrid (column n of the grid is index n - 1).
        private const int ValueColumn = 0;
        private const int NameColumn = 1;
        private const int PathColumn = 7;
        private const int ItemColumn = 15;
        private const int StatusColumn = 24;
        /// <summary>
        /// Columns left visible while the List radio is on; see ToggleButton_Click.
        /// </summary>
        private static readonly int[] ListViewColumns = { 0, 1, 15, 22, 23 };

        /// <summary>
        /// Selector index of each of the three sort keys, with -1 meaning the key is unused;
        /// SortButton_Click drops the unused ones.
        /// </summary>
        private readonly int[] sortKeys = { -1, -1, -1 };
        /// <summary>
        /// Row index under the last mouse press in SequenceGrid, or -1 when there is none; the drag
        /// handlers read it and reset it.
        /// </summary>
        private int dragRow = -1;
        /// <summary>
        /// Drag-size rectangle centred on the press point; a drag starts only once the pointer
        /// leaves it.
        /// </summary>
        private Rectangle dragBox = Rectangle.Empty;
        /// <summary>
        /// True while code writes value cells, so that SequenceGrid_CellValueChanged neither marks
        /// those rows as changed nor renumbers from inside a renumber.
        /// </summary>
        private bool numbering;
        /// <summary>
        /// Extra text shown after the path in the status bar until it is replaced; Say(null) clears
        /// it.
        /// </summary>
        private string statusMessage;
        /// <summary>
        /// Grid the context menu was opened on; the menu handlers fall back to SequenceGrid while
        /// it is null.
        /// </summary>
        private DataGridView menuGrid;
        /// <summary>
        /// Designer value of each check box, combo box and numeric box on the Options tab, restored
        /// by OptionsResetButton_Click.
        /// </summary>
        private readonly Dictionary<Control, object> optionDefaults = new Dictionary<Control, object>();

        #endregion

        public MainDialog()
        {
            InitializeComponent();
            // The format list and the designer's options are taken before the saved settings load.
            FormatCombo.Items.AddRange(new object[] { "yyyy-MM-dd", "dd.MM.yyyy", "MM/dd/yyyy" });
            // AllControls also walks nested containers, so options inside panels or group boxes
            // are captured; other control types are skipped.
            foreach (Control control in AllControls(OptionsTab))
            {
                if (control is CheckBox check)
                    optionDefaults[control] = check.Checked;
                else if (control is ComboBox combo)
                    optionDefaults[control] = combo.SelectedIndex;
                else if (control is NumericUpDown number)
                    optionDefaults[control] = number.Value;
            }
            InitializeForm();
        }

        protected override void Dispose(bool disposing)
        {
            // Components is disposed only on explicit disposal, not when called from a finalizer.
            if (disposing && Components != null)
                Components.Dispose();
            base.Dispose(disposing);
        }

        #region Helpers

        /// <summary>
        /// Whether some cell of the row contains the text, ignoring case.
        /// </summary>
        private static bool RowMatches(DataGridViewRow row, string text)
        {
            // Cells are compared in their CellText form, so dates match as yyyy-MM-dd. An empty
            // search text matches any row that has at least one non-null cell, because IndexOf of
            // an empty string returns 0.
            return row.Cells.Cast<DataGridViewCell>().Any(cell => cell.Value != null
                && CellText(cell.Value).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        /// <summary>
        /// A date whose time of day is zero prints only its day, and any other date adds HH:mm.
        /// Other values use the invariant culture, and null gives an empty string.
        /// </summary>
        private static string CellText(object value)
        {
            if (value is DateTime date)
                return date.TimeOfDay == TimeSpan.Zero ? date.ToString("yyyy-MM-dd") : date.ToString("yyyy-MM-dd HH:mm");
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        /// <summary>
        /// Skips the placeholder new-row line that the grid shows while users may add rows.
        /// </summary>
        private static IEnumerable<DataGridViewRow> DataRows(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow);
        }

        private static List<DataGridViewRow> SelectedDataRows(DataGridView grid)
        {
            // Ordered by index, so callers get the selected rows top to bottom whatever order they
            // were clicked in; InsertButton_Click relies on the first one being the topmost.
            return DataRows(grid).Where(row => row.Selected).OrderBy(row => row.Index).ToList();
        }

        private void Say(string message)
        {
            statusMessage = message;
            RefreshStatus();
        }

        private void RefreshStatus()
        {
            // Labels 2, 5, 8 and 11 show all sequence rows, selected sequence rows, register rows
            // and visible register rows.
            StatusLabel2.Text = SequenceGrid.Rows.Count.ToString();
            StatusLabel5.Text = SequenceGrid.SelectedRows.Count.ToString();
            StatusLabel8.Text = DataRows(DetailGrid).Count().ToString();
            StatusLabel11.Text = DataRows(DetailGrid).Count(row => row.Visible).ToString();
            StatusLabel14.Text = PathTextBox.Text + (string.IsNullOrEmpty(statusMessage) ? string.Empty : "  " + statusMessage);
            // Maximum is set before Value, so the new count never falls outside the allowed range.
            CountNumeric.Maximum = SequenceGrid.Rows.Count;
            CountNumeric.Value = SequenceGrid.Rows.Count;
        }

        private int AddFiles(IEnumerable<string> files)
        {
            int added = 0;
            // The Where runs lazily, one file at a time, after the earlier files are already
            // added. A path that is already in the grid, or that repeats in the input, is
            // therefore added only once. Paths are compared ordinally, so paths differing only in
            // case count as different files.
            foreach (string file in files.Where(f => !SequenceGrid.Rows.Cast<DataGridViewRow>().Any(row => string.Equals(row.Cells[PathColumn].Value as string, f, StringComparison.Ordinal))))
            {
                FileInfo info = new FileInfo(file);
                DataGridViewRow row = SequenceGrid.Rows[SequenceGrid.Rows.Add()];
                row.Cells[NameColumn].Value = info.Name;
                row.Cells[2].Value = info.Extension;
                row.Cells[3].Value = info.DirectoryName;
                // Size and times are stored as a number and as DateTime values, so SortRows
                // compares them by value rather than as text.
                row.Cells[4].Value = info.Length;
                row.Cells[5].Value = info.LastWriteTime;
                row.Cells[6].Value = info.CreationTime;
                row.Cells[PathColumn].Value = info.FullName;
                added++;
            }
            RefreshStatus();
            return added;
        }

        private void ScanFolder()
        {
            string folder = PathTextBox.Text;
            if (!Directory.Exists(folder))
            {
                Say("Folder not found: " + folder);
                return;
            }
            // Files are added in ordinal path order; the subfolder check decides whether the scan
            // recurses. An empty folder reports 0 files added.
            int added = AddFiles(Directory.GetFiles(folder, "*", PathOptionCheck.Checked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).OrderBy(f => f, StringComparer.Ordinal));
            Say(added + " files added");
        }

        private void DigitsOnlyInValueColumn(DataGridView grid, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing control from cell to cell, so the digit filter is
            // detached first and attached again only for the value column. Without the detach,
            // handlers would pile up or keep filtering other columns.
            e.Control.KeyPress -= Input_KeyPress;
            if (grid.CurrentCell.ColumnIndex == ValueColumn)
                e.Control.KeyPress += Input_KeyPress;
        }

        private void RefuseBadValue(DataGridView grid, DataGridViewDataErrorEventArgs e)
        {
            // Stops the grid from throwing on a value it cannot convert, and names the column in
            // the status bar instead.
            e.ThrowException = false;
            Say("Invalid value in column " + grid.Columns[e.ColumnIndex].HeaderText);
        }

        private void DeleteSelectedOnKey(DataGridView grid, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                RemoveRows(grid, SelectedDataRows(grid));
        }

        private void RemoveRows(DataGridView grid, IEnumerable<DataGridViewRow> rows)
        {
            // The rows are copied with ToList, so removing them does not change the sequence being
            // walked; the new-row line cannot be removed and is filtered out.
            foreach (DataGridViewRow row in rows.Where(r => !r.IsNewRow).ToList())
                grid.Rows.Remove(row);
            RefreshStatus();
        }

        /// <summary>
        /// Puts the grid's rows in the order given, keeping the selection.
        /// </summary>
        private void Reorder(DataGridView grid, List<DataGridViewRow> order)
        {
            // Removing the rows loses their selection, so the selected ones are noted before Clear
            // and selected again after AddRange. The same row objects are added back, so their
            // cell values move with them. With auto numbering on, every value is then rewritten
            // from the start number, unless a renumber is already running.
            List<DataGridViewRow> selected = order.Where(row => row.Selected).ToList();
            grid.Rows.Clear();
            grid.Rows.AddRange(order.ToArray());
            grid.ClearSelection();
            selected.ForEach(row => row.Selected = true);
            if (grid == SequenceGrid && AutoNumberCheckBox.Checked && !numbering)
                Renumber(0, NumberSetting(StartNumberBox));
        }

        private void SortRows(DataGridView grid, IEnumerable<int> columns, bool descending)
        {
            List<int> keys = columns.ToList();
            // Column after column: empty cells first, then numbers and dates by value, text without case.
            Comparison<DataGridViewRow> compare = (rowA, rowB) =>
            {
                foreach (int column in keys)
                {
                    object a = rowA.Cells[column].Value, b = rowB.Cells[column].Value;
                    // An empty cell sorts before a filled one: with A empty and B filled,
                    // true.CompareTo(false) is 1, and times -1 gives -1. Two empty cells compare
                    // equal, and the next key decides.
                    bool emptyA = a == null || a.ToString().Length == 0, emptyB = b == null || b.ToString().Length == 0;
                    int result;
                    if (emptyA || emptyB)
                        result = emptyA.CompareTo(emptyB) * -1;
                    else if (a is DateTime dateA && b is DateTime dateB)
                        result = dateA.CompareTo(dateB);
                    else if (double.TryParse(a.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double numberA)
                        && double.TryParse(b.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double numberB))
                        result = numberA.CompareTo(numberB);
                    else
                        result = string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
                    // Descending flips the result of every key, so empty cells then come last.
                    if (result != 0)
                        return (descending ? -1 : 1) * result;
                }
                return 0;
            };
            // OrderBy is a stable sort, so rows that are equal on every key keep their current
            // order.
            List<DataGridViewRow> order = DataRows(grid).OrderBy(row => row, Comparer<DataGridViewRow>.Create(compare)).ToList();
            if (grid.AllowUserToAddRows)
            {
                // The grid keeps its new-row line; only the data rows are put in order.
                for (int i = 0; i < order.Count; i++)
                {
                    // Removing a row and inserting it at i places the rows one by one; rows
                    // already placed above i are not moved again. This path neither restores the
                    // selection nor renumbers, unlike Reorder.
                    grid.Rows.Remove(order[i]);
                    grid.Rows.Insert(i, order[i]);
                }
                return;
            }
            Reorder(grid, order);
        }

        private void SortByHeader(DataGridView grid, int column)
        {
            DataGridViewColumn sorted = grid.Columns[column];
            if (sorted.SortMode == DataGridViewColumnSortMode.NotSortable)
                return;
            // A column not showing ascending is sorted ascending, and one showing ascending is
            // sorted descending, so repeated clicks toggle; the glyph of every other column is
            // cleared.
            bool descending = sorted.HeaderCell.SortGlyphDirection == SortOrder.Ascending;
            SortRows(grid, new[] { column }, descending);
            foreach (DataGridViewColumn other in grid.Columns)
                other.HeaderCell.SortGlyphDirection = SortOrder.None;
            sorted.HeaderCell.SortGlyphDirection = descending ? SortOrder.Descending : SortOrder.Ascending;
        }

        /// <summary>
        /// Moves the selected rows one place up (-1) or down (+1), keeping them selected.
        /// </summary>
        private void MoveSelected(int direction)
        {
            List<DataGridViewRow> order = SequenceGrid.Rows.Cast<DataGridViewRow>().ToList();
            IEnumerable<int> indices = Enumerable.Range(0, order.Count);
            // Rows are walked starting from the side they move toward, so a selected block moves
            // as one. With rows 1 and 2 selected and moving up, row 1 swaps with row 0, then row 2
            // swaps with the row that is now unselected at index 1. A selected row never swaps
            // with another selected row, so a block already at the edge stays where it is.
            foreach (int i in direction < 0 ? indices : indices.Reverse())
            {
                int target = i + direction;
                if (order[i].Selected && target >= 0 && target < order.Count && !order[target].Selected)
                {
                    DataGridViewRow row = order[i];
                    order[i] = order[target];
                    order[target] = row;
                }
            }
            Reorder(SequenceGrid, order);
        }

        private long NumberSetting(NumericTextBox box)
        {
            // The text is rounded to a whole number with Math.Round, which rounds halves to even,
            // so 2.5 gives 2 and 3.5 gives 4.
            return (long)Math.Round(NumericTextBox.ParseDouble(box.Text));
        }

        private object[] NumberingSettings()
        {
            // Positions are fixed, and NumberText and SequenceWorker_DoWork read them by index: 0
            // start, 1 step, 2 end, 3 digits, 4 prefix, 5 suffix, 6 row count. The values are read
            // on the UI thread, so the worker never touches controls.
            return new object[] { NumberSetting(StartNumberBox), NumberSetting(StepBox), NumberSetting(EndNumberBox), NumericTextBox.ParseInteger(DigitsBox.Text), PrefixBox.Text, SuffixBox.Text, SequenceGrid.Rows.Count };
        }

        /// <summary>
        /// The sequence text of row i: prefix + (start + i * step) with at least digits digits +
        /// suffix; null when the number is past end (an end of 0 or less means no end).
        /// </summary>
        private static string NumberText(object[] settings, int row)
        {
            // With start 10, step 5, 3 digits, prefix A and suffix -x, row 2 gives 20 and the text
            // A020-x; with end 15, the same row gives null.
            long number = (long)settings[0] + row * (long)settings[1];
            if ((long)settings[2] > 0 && number > (long)settings[2])
                return null;
            // A negative digit count counts as 0, and a negative number keeps its minus sign ahead
            // of the padding, so -5 with 3 digits gives -005.
            return (string)settings[4] + number.ToString("D" + Math.Max(0, (int)settings[3]), CultureInfo.InvariantCulture) + (string)settings[5];
        }

        /// <summary>
        /// Writes the sequence values of the rows from the given row on, continuing from a number.
        /// </summary>
        private void Renumber(int fromRow, long firstNumber)
        {
            // Runs on the UI thread and does not stop at the end number: rows past it get null.
            // The row fromRow gets firstNumber, and each row below it adds one step.
            object[] settings = NumberingSettings();
            settings[0] = firstNumber;
            numbering = true;
            for (int i = fromRow; i < SequenceGrid.Rows.Count; i++)
                SequenceGrid.Rows[i].Cells[ValueColumn].Value = NumberText(settings, i - fromRow);
            numbering = false;
        }

        private void StartNumbering()
        {
            // A request made while the worker is running is ignored; RetryButton stays hidden
            // until a run fails.
            if (SequenceWorker.IsBusy)
                return;
            RetryButton.Visible = false;
            SequenceWorker.RunWorkerAsync(NumberingSettings());
        }

        /// <summary>
        /// Applies every display option at once, each through its own handler.
        /// </summary>
        private void ApplyOptions()
        {
            // The handlers ignore their arguments, so calling them directly has the same effect as
            // the change events, even when no value changed.
            ShowLabelsCheck_CheckedChanged(this, EventArgs.Empty);
            ShowGridCheck_CheckedChanged(this, EventArgs.Empty);
            ShowTitleCheck_CheckedChanged(this, EventArgs.Empty);
            ShowFooterCheck_CheckedChanged(this, EventArgs.Empty);
            EnableOptionCheck_CheckedChanged(this, EventArgs.Empty);
            FontSizeBox_ValueChanged(this, EventArgs.Empty);
            ColumnSizingCombo_SelectedIndexChanged(this, EventArgs.Empty);
            VisibilityCombo_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            // Depth first, each parent before its children; the root itself is not returned.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        private void ExportCsv(string file)
        {
            // A field holding a comma, quote or line break is wrapped in quotes and its inner
            // quotes are doubled, so a"b,c becomes "a""b,c".
            Func<string, string> quote = text => text.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
            // Only visible columns, in display order, and only visible rows are written, so the
            // current filter and column choice shape the file.
            List<DataGridViewColumn> columns = DetailGrid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            StringBuilder csv = new StringBuilder();
            csv.AppendLine(string.Join(",", columns.Select(c => quote(c.HeaderText ?? string.Empty))));
            foreach (DataGridViewRow row in DataRows(DetailGrid).Where(r => r.Visible))
                csv.AppendLine(string.Join(",", columns.Select(c => quote(CellText(row.Cells[c.Index].Value)))));
            File.WriteAllText(file, csv.ToString(), Encoding.UTF8);
            Say("Exported to " + file);
        }

        private string ChooseFolder(string current)
        {
            // Cancelling the dialog keeps the current folder.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = current })
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.SelectedPath : current;
        }

        #endregion

        #region Form, timer and tabs

        private void MainDialog_Load(object sender, EventArgs e)
        {
            foreach (ComboBox selector in new[] { FirstSelector, SecondSelector, ThirdSelector })
                selector.SelectedIndex = 0;
            SequenceGrid.ContextMenuStrip = GridContextMenu;
            DetailGrid.ContextMenuStrip = GridContextMenu;
            MainTabs.ContextMenuStrip = TabContextMenu;
            // The About title shows the version of the executing assembly.
            AboutTitleLabel.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            RefreshStatus();
        }

        private void MainDialog_Shown(object sender, EventArgs e)
        {
            // From now on the timer calls RefreshStatus on every tick; it is stopped when the form
            // closes.
            RefreshTimer.Start();
        }

        private void MainDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            RefreshTimer.Stop();
            // CancelAsync only asks for a stop; each worker loop checks CancellationPending
            // between rows.
            SequenceWorker.CancelAsync();
            PreviewWorker.CancelAsync();
        }

        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            RefreshStatus();
        }

        private void MainTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only entering the Grid tab rebuilds the register, and a rebuild that is already
            // running turns the switch into a no-op.
            if (MainTabs.SelectedTab != GridTab || PreviewWorker.IsBusy)
                return;
            // The snapshot is built on the UI thread so the worker never reads the grid. Each
            // entry holds value, name, modified date (cell 5) and path.
            List<object[]> snapshot = SequenceGrid.Rows.Cast<DataGridViewRow>()
                .Select(row => new[] { row.Cells[ValueColumn].Value, row.Cells[NameColumn].Value, row.Cells[5].Value, row.Cells[PathColumn].Value }).ToList();
            PreviewWorker.RunWorkerAsync(snapshot);
        }

        #endregion

        #region Workers

        /// <summary>
        /// Only computes texts off the UI thread; each result goes through ReportProgress to
        /// SequenceWorker_ProgressChanged, which writes it into the grid. It stops at the first row
        /// past the end number, so the result counts the rows written. With no rows the loop never
        /// runs and never divides by zero.
        /// </summary>
        private void SequenceWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            object[] settings = (object[])e.Argument;
            int rows = (int)settings[6];
            int numbered = 0;
            for (int i = 0; i < rows; i++)
            {
                if (SequenceWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                string text = NumberText(settings, i);
                if (text == null)
                    break;
                // Percent for row i is (i + 1) * 100 / rows, so row 0 of 3 reports 33.
                SequenceWorker.ReportProgress((i + 1) * 100 / rows, new object[] { i, text });
                numbered++;
            }
            e.Result = numbered;
        }

        private void SequenceWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            object[] state = (object[])e.UserState;
            int row = (int)state[0];
            numbering = true;
            // Rows may have been removed since the settings were taken, so an index past the end
            // is skipped.
            if (row < SequenceGrid.Rows.Count)
                SequenceGrid.Rows[row].Cells[ValueColumn].Value = state[1];
            numbering = false;
            Say("Numbering " + e.ProgressPercentage + "%");
        }

        private void SequenceWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The * change marks are cleared after every run, whether it succeeded, failed or was
            // cancelled.
            foreach (DataGridViewRow row in SequenceGrid.Rows)
                row.Cells[StatusColumn].Value = null;
            if (e.Error != null)
            {
                // RetryButton starts a new run with freshly read settings.
                RetryButton.Visible = true;
                Say("Numbering failed: " + e.Error.Message);
            }
            else
                Say(e.Cancelled ? "Numbering cancelled" : e.Result + " rows numbered");
        }

        private void PreviewWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The entries are added to a new list one by one; each entry array is the same object
            // as in the snapshot. An empty snapshot never reaches the division.
            List<object[]> snapshot = (List<object[]>)e.Argument;
            List<object[]> rows = new List<object[]>();
            for (int i = 0; i < snapshot.Count; i++)
            {
                if (PreviewWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                rows.Add(snapshot[i]);
                PreviewWorker.ReportProgress((i + 1) * 100 / snapshot.Count);
            }
            e.Result = rows;
        }

        private void PreviewWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Say("Register " + e.ProgressPercentage + "%");
        }

        private void PreviewWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled or failed run leaves the register as it was.
            if (e.Cancelled || e.Error != null)
                return;
            DetailGrid.Rows.Clear();
            foreach (object[] values in (List<object[]>)e.Result)
            {
                DataGridViewRow row = DetailGrid.Rows[DetailGrid.Rows.Add()];
                // Cells 0 to 2 get value, name and date, and the path goes into Tag, where
                // DetailGrid_CellValueChanged looks for it.
                row.Cells[0].Value = values[0];
                row.Cells[1].Value = values[1];
                row.Cells[2].Value = values[2];
                row.Tag = values[3];
            }
            // Clears the progress message.
            Say(null);
        }

        #endregion

        #region Sequence tab

        private void PathBrowseButton_Click(object sender, EventArgs e)
        {
            PathTextBox.Text = ChooseFolder(PathTextBox.Text);
            RefreshStatus();
        }

        private void PathClearButton_Click(object sender, EventArgs e)
        {
            PathTextBox.Text = string.Empty;
            RefreshStatus();
        }

        private void PathScanButton_Click(object sender, EventArgs e)
        {
            ScanFolder();
        }

        private void PathOptionCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the state into IncludeSubfoldersCheck, whose handler mirrors it back. The
            // second assignment sets the same value, which raises no further change event, so the
            // exchange ends there. Rescanning adds only files not already listed.
            IncludeSubfoldersCheck.Checked = PathOptionCheck.Checked;
            if (PathTextBox.Text.Length > 0)
                ScanFolder();
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // With type item 1, every file in the folder of the first chosen file is added,
                // top level only and in ordinal order; otherwise only the chosen files are added.
                AddFiles(TypeCombo.SelectedIndex == 1
                    ? Directory.GetFiles(Path.GetDirectoryName(dialog.FileNames[0])).OrderBy(f => f, StringComparer.Ordinal)
                    : (IEnumerable<string>)dialog.FileNames);
            }
        }

        private void NewButton_Click(object sender, EventArgs e)
        {
            SequenceGrid.Rows.Add();
            RefreshStatus();
        }

        private void InsertButton_Click(object sender, EventArgs e)
        {
            List<DataGridViewRow> selected = SelectedDataRows(SequenceGrid);
            // A blank row goes above the topmost selected row, or at the end when nothing is
            // selected.
            if (selected.Count == 0)
                SequenceGrid.Rows.Add();
            else
                SequenceGrid.Rows.Insert(selected[0].Index, 1);
            RefreshStatus();
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            RemoveRows(SequenceGrid, SelectedDataRows(SequenceGrid));
        }

        private void ApplyAllButton_Click(object sender, EventArgs e)
        {
            List<DataGridViewRow> rows = SelectedDataRows(SequenceGrid);
            // Writes the search text into the item column of the selected rows, or of every row
            // when none is selected.
            foreach (DataGridViewRow row in rows.Count > 0 ? rows : SequenceGrid.Rows.Cast<DataGridViewRow>().ToList())
                row.Cells[ItemColumn].Value = ItemSearchTextBox.Text;
        }

        private void Input_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as backspace still pass, so editing keys keep working.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void FirstSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            sortKeys[0] = FirstSelector.SelectedIndex;
            // Sorting needs a first key, so the button is off while that selector has no choice.
            SortButton.Enabled = FirstSelector.SelectedIndex >= 0;
        }

        private void SecondSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            sortKeys[1] = SecondSelector.SelectedIndex;
        }

        private void ThirdSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The last item of the third selector means no third key.
            sortKeys[2] = ThirdSelector.SelectedIndex == ThirdSelector.Items.Count - 1 ? -1 : ThirdSelector.SelectedIndex;
        }

        /// <summary>
        /// Unused keys are dropped, and the rest apply in order, always ascending. With keys 0, 2
        /// and -1, rows sort by column index 1, then by column index 3.
        /// </summary>
        private void SortButton_Click(object sender, EventArgs e)
        {
            // Selector item i sorts by column i + 2 of the grid, that is index i + 1.
            SortRows(SequenceGrid, sortKeys.Where(key => key >= 0).Select(key => key + 1), false);
        }

        private void NumberButton_Click(object sender, EventArgs e)
        {
            StartNumbering();
        }

        private void MoveUpButton_Click(object sender, EventArgs e)
        {
            MoveSelected(-1);
        }

        private void MoveDownButton_Click(object sender, EventArgs e)
        {
            MoveSelected(1);
        }

        private void CancelNumberingButton_Click(object sender, EventArgs e)
        {
            SequenceWorker.CancelAsync();
        }

        private void ClearFiltersButton_Click(object sender, EventArgs e)
        {
            ItemSearchTextBox.Text = string.Empty;
            FilterTextBox.Text = string.Empty;
            // Every data row in both grids is shown again; the filter is not run again.
            foreach (DataGridView grid in new[] { SequenceGrid, DetailGrid })
                foreach (DataGridViewRow row in DataRows(grid))
                    row.Visible = true;
            RefreshStatus();
        }

        private void ToggleButton_Click(object sender, EventArgs e)
        {
            if (DisplayRadio.Checked)
                ListRadio.Checked = true;
            else
                DisplayRadio.Checked = true;
            // In list mode only the ListViewColumns stay visible; display mode shows every column,
            // overriding the visibility option.
            foreach (DataGridViewColumn column in SequenceGrid.Columns)
                column.Visible = !ListRadio.Checked || ListViewColumns.Contains(column.Index);
        }

        private void SequenceGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            SortByHeader(SequenceGrid, e.ColumnIndex);
        }

        private void SequenceGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A combo-box cell opens its drop-down on the first click, so one click is enough to
            // edit it.
            if (e.RowIndex < 0 || !(SequenceGrid.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn))
                return;
            SequenceGrid.BeginEdit(true);
            if (SequenceGrid.EditingControl is ComboBox combo)
                combo.DroppedDown = true;
        }

        private void SequenceGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The check on numbering skips values written by code, and the check on the status
            // column skips the * written just below, which would otherwise raise this handler
            // again.
            if (numbering || e.RowIndex < 0 || e.ColumnIndex == StatusColumn)
                return;
            SequenceGrid.Rows[e.RowIndex].Cells[StatusColumn].Value = "*";
            // With auto numbering on, a value edit renumbers the rows below from the last run of
            // digits in the new text. With step 1, entering A-07b matches 07, so the next row gets
            // 8.
            if (!AutoNumberCheckBox.Checked || e.ColumnIndex != ValueColumn)
                return;
            Match number = Regex.Match(Convert.ToString(SequenceGrid.Rows[e.RowIndex].Cells[ValueColumn].Value) ?? string.Empty, @"\d+(?=\D*$)");
            if (number.Success && long.TryParse(number.Value, out long value))
                Renumber(e.RowIndex + 1, value + NumberSetting(StepBox));
        }

        private void SequenceGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DigitsOnlyInValueColumn(SequenceGrid, e);
        }

        private void SequenceGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            RefuseBadValue(SequenceGrid, e);
        }

        private void SequenceGrid_KeyUp(object sender, KeyEventArgs e)
        {
            DeleteSelectedOnKey(SequenceGrid, e);
        }

        private void SequenceGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // A press outside the rows leaves no box, so no drag can start from it.
            dragRow = SequenceGrid.HitTest(e.X, e.Y).RowIndex;
            Size size = SystemInformation.DragSize;
            dragBox = dragRow < 0 ? Rectangle.Empty : new Rectangle(new Point(e.X - size.Width / 2, e.Y - size.Height / 2), size);
        }

        private void SequenceGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // The drag starts only with the left button held and the pointer outside the box, so
            // plain clicks and small jitters still just select.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && dragRow >= 0 && dragBox != Rectangle.Empty && !dragBox.Contains(e.X, e.Y))
                SequenceGrid.DoDragDrop(SequenceGrid.Rows[dragRow], DragDropEffects.Move);
        }

        private void SequenceGrid_DragOver(object sender, DragEventArgs e)
        {
            // Every drag over the grid is accepted as a move.
            e.Effect = DragDropEffects.Move;
        }

        private void SequenceGrid_DragDrop(object sender, DragEventArgs e)
        {
            // The row lands on the row under the drop point, or last when dropped below the rows.
            Point point = SequenceGrid.PointToClient(new Point(e.X, e.Y));
            int target = SequenceGrid.HitTest(point.X, point.Y).RowIndex;
            if (target < 0)
                target = SequenceGrid.Rows.Count - 1;
            // The dragged row is taken out before the insert, so dropping row 0 onto row 2 of A,
            // B, C gives B, C, A, and dropping row 2 onto row 0 gives C, A, B.
            if (dragRow >= 0 && dragRow < SequenceGrid.Rows.Count && target >= 0 && dragRow != target && e.Effect == DragDropEffects.Move)
            {
                List<DataGridViewRow> order = SequenceGrid.Rows.Cast<DataGridViewRow>().ToList();
                DataGridViewRow row = order[dragRow];
                order.RemoveAt(dragRow);
                order.Insert(Math.Min(target, order.Count), row);
                Reorder(SequenceGrid, order);
            }
            // The drag row is reset whether or not the drop moved anything.
            dragRow = -1;
        }

        private void SequenceGrid_MouseUp(object sender, MouseEventArgs e)
        {
            dragRow = -1;
            dragBox = Rectangle.Empty;
        }

        private void SequenceGrid_MouseCaptureChanged(object sender, EventArgs e)
        {
            // Losing mouse capture drops the box, so no drag starts until the next press.
            dragBox = Rectangle.Empty;
        }

        private void RetryButton_Click(object sender, EventArgs e)
        {
            StartNumbering();
        }

        #endregion

        #region Grid tab

        private void FilterButton_Click(object sender, EventArgs e)
        {
            // A row holding the current cell cannot be hidden, so the current cell is cleared
            // first. An empty filter text shows every row that has a non-null cell.
            DetailGrid.CurrentCell = null;
            foreach (DataGridViewRow row in DataRows(DetailGrid))
                row.Visible = RowMatches(row, FilterTextBox.Text);
            RefreshStatus();
        }

        private void ApplyFilterButton_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in DataRows(DetailGrid).Where(r => r.Visible))
                row.Cells[2].Value = DatePicker.Value.Date;
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            // The file is named after the picker's day in invariant yyyy-MM-dd form. With a folder
            // set it is written there at once, replacing any file with that name; otherwise a save
            // dialog asks where to write it.
            string name = DatePicker.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".csv";
            if (SelectedPathTextBox.Text.Length > 0)
            {
                ExportCsv(Path.Combine(SelectedPathTextBox.Text, name));
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog { FileName = name, Filter = "CSV|*.csv" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ExportCsv(dialog.FileName);
        }

        private void BrowseFolderButton_Click(object sender, EventArgs e)
        {
            SelectedPathTextBox.Text = ChooseFolder(SelectedPathTextBox.Text);
        }

        private void PickButton_Click(object sender, EventArgs e)
        {
            // With the folder cleared, the next export asks through the save dialog.
            SelectedPathTextBox.Text = string.Empty;
        }

        private void OpenFolderButton_Click(object sender, EventArgs e)
        {
            if (SelectedPathTextBox.Text.Length == 0)
                return;
            try
            {
                // The folder opens through the shell, and a failure is reported in the status bar
                // instead of being thrown.
                Process.Start(new ProcessStartInfo(SelectedPathTextBox.Text) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Say("Cannot open " + SelectedPathTextBox.Text + ": " + ex.Message);
            }
        }

        private void IncludeSubfoldersCheck_CheckedChanged(object sender, EventArgs e)
        {
            PathOptionCheck.Checked = IncludeSubfoldersCheck.Checked;
        }

        private void DetailGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            SortByHeader(DetailGrid, e.ColumnIndex);
        }

        private void DetailGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DigitsOnlyInValueColumn(DetailGrid, e);
        }

        private void DetailGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            RefuseBadValue(DetailGrid, e);
        }

        private void DetailGrid_KeyUp(object sender, KeyEventArgs e)
        {
            DeleteSelectedOnKey(DetailGrid, e);
        }

        private void DetailGrid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Each added data row whose date cell is empty gets today's date; the loop also stops
            // at the grid's row count.
            for (int i = e.RowIndex; i < e.RowIndex + e.RowCount && i < DetailGrid.Rows.Count; i++)
                if (!DetailGrid.Rows[i].IsNewRow && DetailGrid.Rows[i].Cells[2].Value == null)
                    DetailGrid.Rows[i].Cells[2].Value = DateTime.Today;
        }

        private void DetailGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Only register rows carrying a string path in Tag are linked, so rows typed in by
            // hand are not.
            if (e.RowIndex < 0 || e.ColumnIndex != ValueColumn || !(DetailGrid.Rows[e.RowIndex].Tag is string file))
                return;
            // The new value is copied into every SequenceGrid row with the same path.
            foreach (DataGridViewRow row in SequenceGrid.Rows)
                if (string.Equals(row.Cells[PathColumn].Value as string, file, StringComparison.Ordinal))
                    row.Cells[ValueColumn].Value = DetailGrid.Rows[e.RowIndex].Cells[ValueColumn].Value;
        }

        private void DetailGrid_MouseUp(object sender, MouseEventArgs e)
        {
            int row = DetailGrid.HitTest(e.X, e.Y).RowIndex;
            // A right click selects only the row under the pointer, so the context menu acts on
            // that row.
            if (e.Button != MouseButtons.Right || row < 0)
                return;
            DetailGrid.ClearSelection();
            DetailGrid.Rows[row].Selected = true;
        }

        private void DetailGrid_MouseCaptureChanged(object sender, EventArgs e)
        {
            RefreshStatus();
        }

        private void DetailGrid_Paint(object sender, PaintEventArgs e)
        {
            AlignHeaderLabels();
        }

        private void HeaderLabelsPanel_Paint(object sender, PaintEventArgs e)
        {
            AlignHeaderLabels();
        }

        /// <summary>
        /// Keeps the seven group labels as wide as their column groups.
        /// </summary>
        private void AlignHeaderLabels()
        {
            // Label i covers the column indices in groups[i], and together the groups cover
            // indices 0 to 24.
            int[][] groups = { new[] { 0, 1 }, new[] { 2, 3, 4 }, new[] { 5, 6, 7, 8, 9 }, new[] { 10, 11, 12, 13, 14, 15, 16 }, new[] { 17, 18, 19, 20, 21 }, new[] { 22, 23 }, new[] { 24 } };
            for (int i = 0; i < groups.Length && i < HeaderLabelsPanel.ColumnStyles.Count; i++)
            {
                // Hidden columns add nothing: with columns 2, 3 and 4 at 60, 80 and 100 wide and
                // column 4 hidden, label 1 becomes 140 wide.
                float width = groups[i].Where(c => DetailGrid.Columns[c].Visible).Sum(c => DetailGrid.Columns[c].Width);
                ColumnStyle style = HeaderLabelsPanel.ColumnStyles[i];
                // A style changes only when it differs by more than half a pixel, so the paint
                // handlers do not keep laying out the panel again when nothing has moved.
                if (style.SizeType != SizeType.Absolute || Math.Abs(style.Width - width) > 0.5f)
                {
                    style.SizeType = SizeType.Absolute;
                    style.Width = width;
                }
            }
        }

        #endregion

        #region Details and Options tabs

        private void FormatCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // CustomFormat takes effect only while the picker's Format is Custom.
            DateValuePicker.CustomFormat = FormatCombo.Text;
        }

        private void DateValuePicker_ValueChanged(object sender, EventArgs e)
        {
            // The chosen day also names exports and dates rows through DatePicker.
            DatePicker.Value = DateValuePicker.Value;
        }

        private void DetailsKindCombo_Leave(object sender, EventArgs e)
        {
            // Text that is not a whole number is cleared when focus leaves.
            if (!int.TryParse(DetailsKindCombo.Text, out int _))
                DetailsKindCombo.Text = string.Empty;
        }

        private void TypeCombo2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The offset box is enabled only while the last type item is chosen.
            OffsetTextBox.Enabled = TypeCombo2.SelectedIndex == TypeCombo2.Items.Count - 1;
        }

        private void EnableOptionCheck_CheckedChanged(object sender, EventArgs e)
        {
            OptionsModeCombo.Enabled = EnableOptionCheck.Checked;
        }

        private void ShowLabelsCheck_CheckedChanged(object sender, EventArgs e)
        {
            SequenceGrid.ColumnHeadersVisible = ShowLabelsCheck.Checked;
            DetailGrid.ColumnHeadersVisible = ShowLabelsCheck.Checked;
        }

        private void ShowGridCheck_CheckedChanged(object sender, EventArgs e)
        {
            DataGridViewCellBorderStyle style = ShowGridCheck.Checked ? DataGridViewCellBorderStyle.Single : DataGridViewCellBorderStyle.None;
            SequenceGrid.CellBorderStyle = style;
            DetailGrid.CellBorderStyle = style;
        }

        private void ShowTitleCheck_CheckedChanged(object sender, EventArgs e)
        {
            HeaderLayout.Visible = ShowTitleCheck.Checked;
        }

        private void ShowFooterCheck_CheckedChanged(object sender, EventArgs e)
        {
            StatusBar.Visible = ShowFooterCheck.Checked;
        }

        private void VisibilityCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Item 1 shows only the editable columns; item 0 and no selection, the designer's, all.
            foreach (DataGridView grid in new[] { SequenceGrid, DetailGrid })
                foreach (DataGridViewColumn column in grid.Columns)
                    column.Visible = VisibilityCombo.SelectedIndex != 1 || !column.ReadOnly;
        }

        private void ColumnsCombo_Click(object sender, EventArgs e)
        {
            ColumnsCombo.Items.Clear();
            // The list is rebuilt on every click, so it always shows the current column headers.
            ColumnsCombo.Items.AddRange(SequenceGrid.Columns.Cast<DataGridViewColumn>().Select(c => (object)c.HeaderText).ToArray());
        }

        private void ColumnSizingCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // No selection, the designer's, keeps the designer's sizing: Fill, the first item.
            DataGridViewAutoSizeColumnsMode mode = new[] { DataGridViewAutoSizeColumnsMode.Fill, DataGridViewAutoSizeColumnsMode.AllCells, DataGridViewAutoSizeColumnsMode.None }[Math.Max(0, ColumnSizingCombo.SelectedIndex)];
            SequenceGrid.AutoSizeColumnsMode = mode;
            DetailGrid.AutoSizeColumnsMode = mode;
        }

        private void FontSizeBox_ValueChanged(object sender, EventArgs e)
        {
            foreach (DataGridView grid in new[] { SequenceGrid, DetailGrid })
                grid.Font = new Font(Font.FontFamily, (float)((decimal)Font.Size * FontSizeBox.Value / 100));
        }

        private void OptionsApplyButton_Click(object sender, EventArgs e)
        {
            ApplyOptions();
        }

        private void OptionsResetButton_Click(object sender, EventArgs e)
        {
            foreach (KeyValuePair<Control, object> option in optionDefaults)
            {
                if (option.Key is CheckBox check)
                    check.Checked = (bool)option.Value;
                else if (option.Key is ComboBox combo)
                    combo.SelectedIndex = (int)option.Value;
                else if (option.Key is NumericUpDown number)
                    number.Value = (decimal)option.Value;
            }
            // Setting a control raises its handler only when the value changes, so ApplyOptions
            // makes every option take effect anyway.
            ApplyOptions();
        }

        #endregion

        #region Menus

        private void GridContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Notes which grid opened the menu, and cancels the menu when that grid has no data
            // rows.
            menuGrid = GridContextMenu.SourceControl as DataGridView ?? SequenceGrid;
            e.Cancel = !DataRows(menuGrid).Any();
            PasteMenuItem.Enabled = Clipboard.ContainsText();
        }

        private void CopyMenuItem_Click(object sender, EventArgs e)
        {
            List<DataGridViewRow> rows = SelectedDataRows(menuGrid ?? SequenceGrid);
            if (rows.Count > 0)
                Clipboard.SetText(string.Join(Environment.NewLine, rows.Select(row => string.Join("\t", row.Cells.Cast<DataGridViewCell>().Select(cell => CellText(cell.Value))))));
        }

        private void PasteMenuItem_Click(object sender, EventArgs e)
        {
            // Always appends to SequenceGrid, whichever grid opened the menu, and blank lines are
            // skipped.
            foreach (string line in Clipboard.GetText().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                DataGridViewRow row = SequenceGrid.Rows[SequenceGrid.Rows.Add()];
                string[] fields = line.Split('\t');
                // Fields fill cells from index 0 and stop before the status column, so a copied *
                // mark is not pasted back and any extra fields are dropped.
                for (int i = 0; i < fields.Length && i < StatusColumn; i++)
                    row.Cells[i].Value = fields[i];
            }
            RefreshStatus();
        }

        private void DeleteMenuItem_Click(object sender, EventArgs e)
        {
            DataGridView grid = menuGrid ?? SequenceGrid;
            RemoveRows(grid, SelectedDataRows(grid));
        }

        private void MoreSubItem_Click(object sender, EventArgs e)
        {
            DataGridView grid = menuGrid ?? SequenceGrid;
            grid.ClearSelection();
            foreach (DataGridViewRow row in DataRows(grid))
                row.Selected = MoreTextBox.Text.Length > 0 && RowMatches(row, MoreTextBox.Text);
        }

        private void TabContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // The tab menu opens only on the Sequence and Grid tabs, the two whose rows it clears.
            e.Cancel = MainTabs.SelectedTab != SequenceTab && MainTabs.SelectedTab != GridTab;
        }

        private void TabMenuItem_Click(object sender, EventArgs e)
        {
            if (MainTabs.SelectedTab == SequenceTab)
                SequenceGrid.Rows.Clear();
            else if (MainTabs.SelectedTab == GridTab)
                DetailGrid.Rows.Clear();
            RefreshStatus();
        }

        #endregion
    }
}
