/*
 * Drives MainDialog through the Dialog harness. The tests cover scanning a folder into the
 * sequence grid, row editing and clipboard actions, and dragging, sorting and moving rows. They
 * also cover numbering on the background worker with cancel and auto-number, the register tab with
 * filter, date and CSV export, and saving, loading and resetting the settings and display options.
 * WithFiles creates the files, enters the folder and clicks scan, so each test starts with one
 * sequence row per file in the top folder. Each test uses a fresh temporary folder, and the "Host"
 * collection keeps these tests from running alongside others that use HostSide.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CS_Sequence_Tool;
using Xunit;

namespace Tests.SequenceTool
{
    [Collection("Host")]
    public class SequenceToolTests
    {
        /// <summary>
        /// Files are written before the scan, so they appear as rows at once. Files in subfolders
        /// appear only once the subfolder option is on.
        /// </summary>
        private static Dialog WithFiles(params string[] names)
        {
            var dialog = new Dialog();
            foreach (string name in names)
                dialog.File(name);
            dialog.Get<TextBox>("PathTextBox").Text = dialog.Folder;
            dialog.Click("PathScanButton");
            return dialog;
        }

        [Fact]
        public void StartOpensWithTheSavedSettingsAndCountsInTheStatusBar()
        {
            using (var first = WithFiles("a.txt", "b.txt"))
            {
                // Each change here is later expected in the second dialog. A font size of 200
                // shows up as a grid font twice the form's.
                first.Get<CheckBox>("AutoNumberCheckBox").Checked = true;
                first.Get<TextBox>("NameTextBox").Text = "Tower";
                first.Get<ComboBox>("FormatCombo").SelectedIndex = 1;
                first.Get<ComboBox>("DetailsKindCombo").Text = "42";
                first.Get<NumericUpDown>("FontSizeBox").Value = 200;
                ((Button)first.Form.Controls.Find("SaveLoadSave", true).Single()).PerformClick();
                // The timer's handler is raised directly so the status bar and count update
                // without waiting for a tick.
                first.Raise("RefreshTimer_Tick");
                Assert.Equal("2", first.Get<ToolStripStatusLabel>("StatusLabel2").Text);
                Assert.Equal(2, first.Get<NumericUpDown>("CountNumeric").Value);

                // The second dialog shares the folder but does not own it, so disposing it leaves
                // the folder for the first.
                using (var second = new Dialog(first.Folder))
                {
                    Assert.True(second.Get<CheckBox>("AutoNumberCheckBox").Checked);
                    Assert.Equal("Tower", second.Get<TextBox>("NameTextBox").Text);
                    Assert.Equal("dd.MM.yyyy", second.Get<DateTimePicker>("DateValuePicker").CustomFormat);
                    Assert.Equal("42", second.Get<ComboBox>("DetailsKindCombo").Text);
                    // The settings carry over but the rows do not, so the new grid starts empty.
                    Assert.Empty(second.Column(second.Sequence, 1));

                    // Reset gives the designer's options, not the saved ones.
                    Assert.Equal(second.Form.Font.Size * 2, second.Sequence.Font.Size, 1);
                    second.Click("OptionsResetButton");
                    Assert.Equal(second.Form.Font.Size, second.Sequence.Font.Size, 1);
                }
            }
        }
    
        [Fact]
        public void FilesAreCollectedFromAFolderAddedInsertedDeletedCopiedAndPasted()
        {
            using (var dialog = WithFiles("b.txt", "a.txt", "sub/c.txt"))
            {
                // Rows come sorted by name and the subfolder file is left out. Column 7 holds the
                // full path.
                Assert.Equal(new[] { "a.txt", "b.txt" }, dialog.Column(dialog.Sequence, 1));
                Assert.Equal(Path.Combine(dialog.Folder, "a.txt"), dialog.Column(dialog.Sequence, 7)[0]);
                // Ticking the option rescans at once, adds c.txt and ticks the subfolder check as
                // well.
                dialog.Get<CheckBox>("PathOptionCheck").Checked = true;
                Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, dialog.Column(dialog.Sequence, 1));
                Assert.True(dialog.Get<CheckBox>("IncludeSubfoldersCheck").Checked);

                // Scanning a folder that is not there keeps the three rows and reports it in the
                // status bar.
                dialog.Get<TextBox>("PathTextBox").Text = Path.Combine(dialog.Folder, "missing");
                dialog.Click("PathScanButton");
                Assert.Equal(3, dialog.Sequence.Rows.Count);
                Assert.Contains("Folder not found", dialog.Get<ToolStripStatusLabel>("StatusLabel14").Text);

                // The new row goes to the end, and Insert adds an empty row before selected row 1.
                // This gives a, empty, b, c, empty.
                dialog.Click("NewButton");
                dialog.Select(dialog.Sequence, 1);
                dialog.Click("InsertButton");
                Assert.Equal(new[] { "a.txt", "", "b.txt", "c.txt", "" }, dialog.Column(dialog.Sequence, 1));
                // Rows 1 and 4 are the two empty ones. The Delete key then removes c.txt, now row
                // 2.
                dialog.Select(dialog.Sequence, 1, 4);
                dialog.Click("DeleteButton");
                dialog.Select(dialog.Sequence, 2);
                dialog.Raise("SequenceGrid_KeyUp", new KeyEventArgs(Keys.Delete));
                Assert.Equal(new[] { "a.txt", "b.txt" }, dialog.Column(dialog.Sequence, 1));

                dialog.Select(dialog.Sequence, 1);
                // The pasted copy of b.txt follows it as a third row.
                dialog.Raise("CopyMenuItem_Click");
                dialog.Raise("PasteMenuItem_Click");
                Assert.Equal(new[] { "a.txt", "b.txt", "b.txt" }, dialog.Column(dialog.Sequence, 1));
                dialog.Select(dialog.Sequence, 2);
                dialog.Raise("DeleteMenuItem_Click");
                Assert.Equal(2, dialog.Sequence.Rows.Count);
            }
        }

        [Fact]
        public void RowsAreDraggedSortedByHeaderAndSelectorsAndMovedUpAndDown()
        {
            using (var dialog = WithFiles("a.txt", "b.txt", "c.txt"))
            {
                DataGridView grid = dialog.Sequence;
                // The mouse-down inside row 0 picks the row to drag. The drop carries no data, and
                // its coordinates are screen points, hence PointToScreen. Dropping near the grid's
                // bottom moves a.txt to the end.
                Rectangle first = grid.GetRowDisplayRectangle(0, false);
                dialog.Raise("SequenceGrid_MouseDown", new MouseEventArgs(MouseButtons.Left, 1, first.X + 5, first.Y + 5, 0));
                Point below = grid.PointToScreen(new Point(5, grid.Height - 5));
                dialog.Raise("SequenceGrid_DragDrop", new DragEventArgs(null, 0, below.X, below.Y, DragDropEffects.Move, DragDropEffects.Move));
                Assert.Equal(new[] { "b.txt", "c.txt", "a.txt" }, dialog.Column(grid, 1));

                // The first click on the name header sorts ascending and the second sorts
                // descending, with the matching glyph.
                dialog.Raise("SequenceGrid_ColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(1, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, dialog.Column(grid, 1));
                dialog.Raise("SequenceGrid_ColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(1, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                Assert.Equal(new[] { "c.txt", "b.txt", "a.txt" }, dialog.Column(grid, 1));
                Assert.Equal(SortOrder.Descending, grid.Columns[1].HeaderCell.SortGlyphDirection);

                // Sorting with the first selector at 0 orders the rows by name again.
                dialog.Get<ComboBox>("FirstSelector").SelectedIndex = 0;
                dialog.Click("SortButton");
                Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, dialog.Column(grid, 1));

                // Rows 1 and 2 move up together, and the selection follows them to 0 and 1. A
                // second Move Up at the top changes nothing.
                dialog.Select(grid, 1, 2);
                dialog.Click("MoveUpButton");
                Assert.Equal(new[] { "b.txt", "c.txt", "a.txt" }, dialog.Column(grid, 1));
                Assert.Equal(new[] { 0, 1 }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i));
                dialog.Click("MoveUpButton");
                Assert.Equal(new[] { "b.txt", "c.txt", "a.txt" }, dialog.Column(grid, 1));
                dialog.Select(grid, 0);
                dialog.Click("MoveDownButton");
                Assert.Equal(new[] { "c.txt", "b.txt", "a.txt" }, dialog.Column(grid, 1));
            }
        }

        [Fact]
        public void TheWorkerNumbersTheRowsCancelsAndAutoNumberFollowsEditsAndMoves()
        {
            using (var dialog = WithFiles("a.txt", "b.txt", "c.txt", "d.txt"))
            {
                // Start 10 and step 5 up to end 20 with 3 digits give P010S, P015S and P020S. The
                // fourth row would be 25, past the end, so it stays empty.
                dialog.Get<NumericTextBox>("StartNumberBox").Text = "10";
                dialog.Get<NumericTextBox>("StepBox").Text = "5";
                dialog.Get<NumericTextBox>("EndNumberBox").Text = "20";
                dialog.Get<NumericTextBox>("DigitsBox").Text = "3";
                dialog.Get<NumericTextBox>("PrefixBox").Text = "P";
                dialog.Get<NumericTextBox>("SuffixBox").Text = "S";
                // Editing a cell marks the row with "*" in column 24, and numbering clears the
                // mark.
                dialog.Sequence.Rows[0].Cells[15].Value = "edited";
                Assert.Equal("*", dialog.Sequence.Rows[0].Cells[24].Value);
                dialog.Click("NumberButton");
                dialog.Wait("SequenceWorker");
                Assert.Equal(new[] { "P010S", "P015S", "P020S", "" }, dialog.Column(dialog.Sequence, 0));
                Assert.Equal("", dialog.Column(dialog.Sequence, 24)[0]);
                Assert.Contains("3 rows numbered", dialog.Get<ToolStripStatusLabel>("StatusLabel14").Text);

                // The cancel button stops the worker while it numbers many rows without an end.
                dialog.Get<NumericTextBox>("EndNumberBox").Text = "0";
                dialog.Get<NumericTextBox>("PrefixBox").Text = "";
                dialog.Get<NumericTextBox>("SuffixBox").Text = "";
                dialog.Sequence.Rows.Add(5000);
                dialog.Get<Button>("NumberButton").PerformClick();
                dialog.Get<Button>("CancelNumberingButton").PerformClick();
                dialog.Wait("SequenceWorker");
                Assert.Contains("Numbering cancelled", dialog.Get<ToolStripStatusLabel>("StatusLabel14").Text);
                Assert.Equal("", dialog.Column(dialog.Sequence, 0).Last());
                // Clearing and rescanning gives back the four files for the auto-number part.
                dialog.Sequence.Rows.Clear();
                dialog.Click("PathScanButton");

                dialog.Get<CheckBox>("AutoNumberCheckBox").Checked = true;
                // With auto-number on, editing row 1 to 100 renumbers the rows after it by the
                // step: 105, 110. Row 0 is left as it is.
                dialog.Sequence.Rows[1].Cells[0].Value = "100";
                Assert.Equal(new[] { "100", "105", "110" }, dialog.Column(dialog.Sequence, 0).Skip(1));
                dialog.Select(dialog.Sequence, 3);
                // Moving d.txt up renumbers every row from the start value, 10, with 3 digits.
                dialog.Click("MoveUpButton");
                Assert.Equal(new[] { "010", "015", "020", "025" }, dialog.Column(dialog.Sequence, 0));
                Assert.Equal("d.txt", dialog.Column(dialog.Sequence, 1)[2]);

                // The number boxes still raise their events after their own checks.
                NumericTextBox start = dialog.Get<NumericTextBox>("StartNumberBox");
                var heard = new System.Collections.Generic.List<string>();
                start.TextChanged += (s, e) => heard.Add("text");
                start.KeyPress += (s, e) => heard.Add(e.KeyChar + (e.Handled ? " refused" : ""));
                start.Leave += (s, e) => heard.Add("leave");
                start.Text = "12";
                // The letter is refused, so the KeyPress listener sees Handled set to true.
                typeof(NumericTextBox).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(start, new object[] { new KeyPressEventArgs('a') });
                typeof(NumericTextBox).GetMethod("OnLeave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(start, new object[] { EventArgs.Empty });
                Assert.Equal(new[] { "text", "a refused", "leave" }, heard);
            }
        }

        [Fact]
        public void TheRegisterIsFilteredDatedExportedAndWritesBack()
        {
            using (var dialog = WithFiles("alpha.txt", "beta.txt", "gamma.txt"))
            {
                // The number is set before switching. Opening the register tab starts the preview
                // worker, which copies the sequence rows into the register.
                dialog.Sequence.Rows[1].Cells[0].Value = "7";
                dialog.Get<TabControl>("MainTabs").SelectedIndex = 1;
                dialog.Wait("PreviewWorker");
                Assert.Equal(new[] { "alpha.txt", "beta.txt", "gamma.txt" }, dialog.Column(dialog.Register, 1));
                Assert.Equal("7", dialog.Column(dialog.Register, 0)[1]);

                // "PHA" matches alpha.txt regardless of case and hides the other two rows.
                dialog.Get<TextBox>("FilterTextBox").Text = "PHA";
                dialog.Click("FilterButton");
                Assert.Equal(new[] { "alpha.txt" }, dialog.Register.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && r.Visible).Select(r => (string)r.Cells[1].Value));
                dialog.Get<DateTimePicker>("DatePicker").Value = new DateTime(2024, 5, 17);
                // The date is applied only to visible rows, so hidden row 1 keeps its own.
                dialog.Click("ApplyFilterButton");
                Assert.Equal(new DateTime(2024, 5, 17), dialog.Register.Rows[0].Cells[2].Value);
                Assert.NotEqual(new DateTime(2024, 5, 17), dialog.Register.Rows[1].Cells[2].Value);

                string export = Directory.CreateDirectory(Path.Combine(dialog.Folder, "export")).FullName;
                dialog.Get<TextBox>("SelectedPathTextBox").Text = export;
                // The export is named after the applied date and holds a header line plus one line
                // for the single visible row.
                dialog.Click("ExportButton");
                string[] lines = File.ReadAllLines(Path.Combine(export, "2024-05-17.csv"));
                Assert.Equal(2, lines.Length);
                Assert.StartsWith("24549,17957,24511,", lines[0]);
                Assert.StartsWith(",alpha.txt,2024-05-17,", lines[1]);

                // Clearing the filter shows all three rows again and empties the filter text.
                dialog.Click("ClearFilterButton");
                Assert.Equal(3, dialog.Register.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow && r.Visible));
                Assert.Equal("", dialog.Get<TextBox>("FilterTextBox").Text);

                // An edit in the register is written back to the same row of the sequence grid.
                dialog.Register.Rows[2].Cells[0].Value = "42";
                Assert.Equal("42", dialog.Column(dialog.Sequence, 0)[2]);
                dialog.Click("PickButton");
                Assert.Equal("", dialog.Get<TextBox>("SelectedPathTextBox").Text);
            }
        }

        [Fact]
        public void SettingsAreSavedAndLoadedAndTheOptionsChangeBothGrids()
        {
            using (var dialog = new Dialog())
            {
                dialog.Get<TextBox>("CodeTextBox").Text = "C-1";
                dialog.Get<NumericTextBox>("StartNumberBox").Text = "5";
                // Saving under a name and then loading it restores the code and start number that
                // were changed in between.
                dialog.Form.Controls.Find("SaveLoadSaveAs", true).Single().Text = "mine";
                ((Button)dialog.Form.Controls.Find("SaveLoadSaveAsButton", true).Single()).PerformClick();
                dialog.Get<TextBox>("CodeTextBox").Text = "other";
                dialog.Get<NumericTextBox>("StartNumberBox").Text = "9";
                ((Button)dialog.Form.Controls.Find("SaveLoadLoad", true).Single()).PerformClick();
                Assert.Equal("C-1", dialog.Get<TextBox>("CodeTextBox").Text);
                Assert.Equal("5", dialog.Get<NumericTextBox>("StartNumberBox").Text);

                float size = dialog.Sequence.Font.Size;
                // Each option is checked on a grid: no grid lines on the register, only columns 0,
                // 15, 22 and 23 visible in the sequence, all-cells sizing on the register, and a
                // doubled font.
                dialog.Get<CheckBox>("ShowGridCheck").Checked = false;
                dialog.Get<ComboBox>("VisibilityCombo").SelectedIndex = 1;
                dialog.Get<ComboBox>("ColumnSizingCombo").SelectedIndex = 1;
                dialog.Get<NumericUpDown>("FontSizeBox").Value = 200;
                Assert.Equal(DataGridViewCellBorderStyle.None, dialog.Register.CellBorderStyle);
                Assert.Equal(new[] { 0, 15, 22, 23 }, dialog.Sequence.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Index));
                Assert.Equal(DataGridViewAutoSizeColumnsMode.AllCells, dialog.Register.AutoSizeColumnsMode);
                Assert.Equal(dialog.Form.Font.Size * 2, dialog.Register.Font.Size, 1);
                Assert.NotEqual(size, dialog.Sequence.Font.Size);

                // Reset restores the grid lines, column visibility, fill sizing and font on both
                // grids.
                dialog.Click("OptionsResetButton");
                Assert.True(dialog.Get<CheckBox>("ShowGridCheck").Checked, "reset");
                Assert.Equal(DataGridViewCellBorderStyle.Single, dialog.Sequence.CellBorderStyle);
                Assert.All(dialog.Register.Columns.Cast<DataGridViewColumn>(), c => Assert.True(c.Visible));
                Assert.Equal(DataGridViewAutoSizeColumnsMode.Fill, dialog.Sequence.AutoSizeColumnsMode);
                Assert.Equal(dialog.Form.Font.Size, dialog.Sequence.Font.Size, 1);

                // Unticking the option check disables the mode combo, and the input handler
                // refuses a letter.
                dialog.Get<CheckBox>("EnableOptionCheck").Checked = false;
                Assert.False(dialog.Get<ComboBox>("OptionsModeCombo").Enabled);
                var letter = new KeyPressEventArgs('a');
                dialog.Raise("Input_KeyPress", letter);
                Assert.True(letter.Handled, "letter");
            }
        }

        [Fact]
        public void TheSelectorsSortByThreeKeysEmptyFirstNumbersByValueAndTextWithoutCase()
        {
            using (var dialog = new Dialog())
            {
                // x.txt is 10 bytes and X.txt is 9 bytes. Each y.txt is 1 byte, one at the top
                // level and one in sub.
                dialog.File("x.txt", "0123456789");
                dialog.File("X.txt", "012345678");
                dialog.File("y.txt");
                dialog.File("sub/y.txt");
                dialog.Get<TextBox>("PathTextBox").Text = dialog.Folder;
                dialog.Get<CheckBox>("PathOptionCheck").Checked = true;
                dialog.Click("NewButton");
                dialog.Get<ComboBox>("FirstSelector").SelectedIndex = 0;
                dialog.Get<ComboBox>("SecondSelector").SelectedIndex = 3;
                dialog.Get<ComboBox>("ThirdSelector").SelectedIndex = 2;
                // The new empty row sorts first. The later keys put X.txt (9 bytes) before x.txt
                // (10 bytes), and put the top-level y.txt before the one in sub, as column 3
                // shows.
                dialog.Click("SortButton");
                Assert.Equal(new[] { "", "X.txt", "x.txt", "y.txt", "y.txt" }, dialog.Column(dialog.Sequence, 1));
                Assert.Equal(new[] { dialog.Folder, Path.Combine(dialog.Folder, "sub") }, dialog.Column(dialog.Sequence, 3).Skip(3));
            }
        }
    }
}
