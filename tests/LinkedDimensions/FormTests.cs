/*
 * Drives the plug-in's settings form through WinForms as a user would: controls are found by name
 * and set, buttons are clicked, and a timer answers the modal dialogs those clicks open. Open
 * resets the host and stores attribute values under the form's key before the form exists, then
 * shows it and pumps messages so its loading code runs. The tests check that stored values reach
 * the controls, that OK saves what the plug-in then reads, and that the mark editor keeps its list
 * and its layout string in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CS_Linked_dimensions_Net_m117;
using LinkedDimensionsExample;
using Tekla.Structures;
using Xunit;

namespace Tests.LinkedDimensions
{
    /// <summary>The settings form as the host opens it, with its dialogs answered as a user would.</summary>
    [Collection("Host")]
    public class FormTests
    {
        /// <summary>
        /// The full type name of the form; values stored under it before the form is created are
        /// the ones it shows on opening.
        /// </summary>
        private const string Key = "CS_Linked_dimensions_Net_m117.CSLinkeddimensionsNetm117Form";

        private static CSLinkeddimensionsNetm117Form Open(Dictionary<string, object> stored)
        {
            HostSide.Reset();
            if (stored != null)
                HostSide.PluginAttributes[Key] = stored;
            var form = new CSLinkeddimensionsNetm117Form();
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static void ShowMarks(Control form)
        {
            Get<TabControl>(form, "tabControl_settings").SelectedIndex = 1;
            Application.DoEvents();
        }

        /// <summary>
        /// Searching all children reaches controls inside tab pages; Single throws when the name
        /// matches no control or more than one.
        /// </summary>
        private static T Get<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        private static string[] Items(Control form) => Get<ListBox>(form, "listBox_markItems").Items.Cast<object>().Select(i => i.ToString()).ToArray();

        private static string Layout(Control form) => Get<TextBox>(form, "textBox_markItems").Text;

        /// <summary>Clicks the button while a timer answers the dialog it opens; gives the captions of the message boxes closed.</summary>
        private static List<string> Click(Control form, string button, Action<Form> answer = null)
        {
            var messages = new List<string>();
            var timer = new Timer { Interval = 30 };
            // PerformClick does not return while a modal dialog is open, but that dialog's message
            // loop still fires this UI-thread timer, so every 30 ms each other visible form gets
            // answered or closed.
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                {
                    // answer is called without a null check, so it must be given whenever the
                    // click opens one of these two dialogs; any other form has its caption
                    // recorded and is closed.
                    if (dialog is UserDefinedDialog || dialog is SymbolDialog)
                        answer(dialog);
                    else
                    {
                        messages.Add(dialog.Text);
                        dialog.Close();
                    }
                }
            };
            timer.Start();
            Get<Button>(form, button).PerformClick();
            // Reached only once the click returns, that is after every dialog it opened has
            // closed.
            timer.Stop();
            return messages;
        }

        private static Action<Form> Enter(string text) => dialog =>
        {
            ((UserDefinedDialog)dialog).SetText(text);
            // Setting DialogResult on a modal form closes it and hands OK back to the code that
            // opened it.
            dialog.DialogResult = DialogResult.OK;
        };

        private static void Select(Control form, string list, int index)
        {
            Get<ListBox>(form, list).SelectedIndex = index;
            Application.DoEvents();
        }

        [Fact]
        public void TheFormShowsTheStoredValuesAndDefaultsForTheRest()
        {
            using (var form = Open(new Dictionary<string, object>
            {
                { "inputObjects", 2 }, { "linkDimension", 1 }, { "embedFilter", "EMB" }, { "minDistance", 12.5 }, { "createLeftDim", 1 }, { "bottomMark", 3 }, { "markItems", "1,4" },
            }))
            {
                Assert.Equal(2, Get<ComboBox>(form, "comboBox_inputObjects").SelectedIndex);
                Assert.True(Get<CheckBox>(form, "checkBox_linkDimension").Checked);
                Assert.Equal("EMB", Get<TextBox>(form, "textBox_embedFilter").Text);
                Assert.Equal("12.5", Get<TextBox>(form, "textBox_minDistance").Text);
                Assert.Equal(1, Get<ComboBox>(form, "comboBox_createLeftDim").SelectedIndex);
                Assert.Equal(3, Get<ComboBox>(form, "comboBox_bottomMark").SelectedIndex);
                Assert.Equal(0, Get<ComboBox>(form, "comboBox_embedPoints").SelectedIndex);
                Assert.False(Get<CheckBox>(form, "checkBox_dimensionPart").Checked);
                Assert.Equal("", Get<TextBox>(form, "textBox_concreteFilter").Text);
                Assert.Equal(new[] { "Name", "Length" }, Items(form));
                Assert.Equal("1,4.1.4.3", Layout(form));
            }
        }

        [Fact]
        public void AppliedSettingsAreWhatTheHostHandsThePluginAndItRunsWithThem()
        {
            Scene scene = Scene.Build();
            Scene.ApplySettings();
            var form = new CSLinkeddimensionsNetm117Form();
            form.Show();
            Application.DoEvents();
            Assert.Equal("EMBEDS", Get<TextBox>(form, "textBox_embedFilter").Text);
            Get<ComboBox>(form, "comboBox_tagPosition").SelectedIndex = 2;
            Get<ComboBox>(form, "comboBox_createUpDim").SelectedIndex = 1;
            Get<CheckBox>(form, "checkBox_inclPartCount").Checked = false;
            Get<TextBox>(form, "textBox_minDistance").Text = "35";
            Get<TextBox>(form, "textBox_embedFilter").Text = "CONCRETE";
            // OK hides the form and saves the settings; the next step reads them back as the host
            // would hand them to the plug-in.
            Click(form, "button_ok");
            Assert.False(form.Visible);

            StructuresData data = HostSide.CreatePluginData<StructuresData>(typeof(CS_Linked_dimensions_Net_m117.LinkedDimensions));
            Assert.Equal(2, data.DimensionTagPosition);
            Assert.Equal(1, data.CreateUpDimension);
            // The cleared part-count box is stored as 0, and the text "35" as the number 35.
            Assert.Equal(0, data.TagIncludesPartCount);
            Assert.Equal(35, data.MinDistance);
            Assert.Equal("CONCRETE", data.EmbedFilter);
            Assert.Equal("1,0,4.1.4.3", data.MarkItems);
            // The rebar does not pass the concrete filter: it is no longer among the inputs.
            Assert.Equal(5, new CS_Linked_dimensions_Net_m117.LinkedDimensions(data).DefineInput().Count);
        }

        [Fact]
        public void TheMarkEditorAddsMovesChangesEditsAndRemovesEntriesInStepWithTheLayout()
        {
            using (var form = Open(null))
            {
                // A fresh folder under the temp path holds symbols/xsteel.sym for the symbol
                // dialog that code 10 opens; the test deletes the folder at its end.
                HostSide.ModelPath = Path.Combine(Path.GetTempPath(), "marks-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(HostSide.ModelPath, "symbols"));
                File.WriteAllText(Path.Combine(HostSide.ModelPath, "symbols", "xsteel.sym"), "");
                ShowMarks(form);
                foreach (int code in new[] { 1, 4 })
                {
                    Select(form, "listBox_attributes", code);
                    Click(form, "button_addMarkItem");
                }
                Select(form, "listBox_attributes", 12);
                Click(form, "button_addMarkItem", Enter("ABC"));
                Select(form, "listBox_attributes", 10);
                Click(form, "button_addMarkItem", dialog => dialog.DialogResult = DialogResult.OK);
                Assert.Equal(new[] { "Name", "Length", "ABC", "xsteel.0" }, Items(form));
                Assert.Equal("1,4.1.4.3,12.ABC,10.xsteel.0", Layout(form));
                Assert.Equal("1,4.1.4.3,12.ABC,10.xsteel.0", form.markItems);

                Select(form, "listBox_markItems", 0);
                // Moving the first entry down and then back up restores the layout string.
                Click(form, "button_downMarkItem");
                Assert.Equal(new[] { "Length", "Name", "ABC", "xsteel.0" }, Items(form));
                Click(form, "button_upMarkItem");
                Assert.Equal("1,4.1.4.3,12.ABC,10.xsteel.0", Layout(form));

                Select(form, "listBox_markItems", 1);
                Assert.True(Get<ComboBox>(form, "comboBox_unit").Visible);
                Get<ComboBox>(form, "comboBox_unit").SelectedIndex = 3;
                Assert.Equal("1,4.3.4.3,12.ABC,10.xsteel.0", Layout(form));

                Select(form, "listBox_markItems", 2);
                Assert.False(Get<ComboBox>(form, "comboBox_unit").Visible);
                // The edit replaces the text of the code 12 entry, and the removal drops the last
                // entry from the list, the layout box and markItems alike.
                Click(form, "button_editMarkItem", Enter("XYZ"));
                Select(form, "listBox_markItems", 3);
                Click(form, "button_removeMarkItem");
                Assert.Equal(new[] { "Name", "Length", "XYZ" }, Items(form));
                Assert.Equal("1,4.3.4.3,12.XYZ", Layout(form));
                Assert.Equal("1,4.3.4.3,12.XYZ", form.markItems);
                Directory.Delete(HostSide.ModelPath, true);
            }
        }

        [Fact]
        public void LengthEntriesKeepTheirUnitLayoutsStopAt79CharactersAndMovesStopAtTheEnds()
        {
            using (var form = Open(new Dictionary<string, object> { { "markItems", "4,5.2.1.0,1" } }))
            {
                ShowMarks(form);
                Assert.Equal("4.1.4.3,5.2.1.0,1", Layout(form));
                Select(form, "listBox_markItems", 0);
                Select(form, "listBox_markItems", 1);
                Select(form, "listBox_markItems", 0);
                Assert.Equal("4.1.4.3,5.2.1.0,1", form.markItems);
                Assert.Equal(1, Get<ComboBox>(form, "comboBox_unit").SelectedIndex);

                // Up on the first entry, down on the last and down with nothing selected are all
                // ignored, so the layout stays as it was.
                Click(form, "button_upMarkItem");
                Select(form, "listBox_markItems", 2);
                Click(form, "button_downMarkItem");
                Get<ListBox>(form, "listBox_markItems").ClearSelected();
                Click(form, "button_downMarkItem");
                Assert.Equal("4.1.4.3,5.2.1.0,1", Layout(form));

                Select(form, "listBox_attributes", 12);
                // The layout holds 17 characters and ",12." plus the text adds 4 more, so 59 x's
                // would make 80 and are refused, with one form closed and no new entry, while 58
                // x's make exactly 79.
                List<string> messages = Click(form, "button_addMarkItem", Enter(new string('x', 59)));
                Assert.Single(messages);
                Assert.Equal(3, Items(form).Length);
                Click(form, "button_addMarkItem", Enter(new string('x', 58)));
                Assert.Equal(79, Layout(form).Length);
            }
        }
    }
}
