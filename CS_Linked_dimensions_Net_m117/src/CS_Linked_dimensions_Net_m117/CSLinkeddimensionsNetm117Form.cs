/*
 * Settings form of the plug-in, built on PluginFormBase, with a TagMarkControl that edits the mark
 * layout. The constructor fills the attribute list once and hides the unit, format and precision
 * controls. Load then pulls the stored values into the controls, moves the layout text into
 * markItems and rebuilds the mark list and box from it. Buttons and list selections pass the
 * selected indices to TagMarkControl, and the three combo boxes edit the unit, format or precision
 * of the selected entry.
 */
using System;
using Tekla.Structures.Dialog;

namespace CS_Linked_dimensions_Net_m117
{
    /// <summary>
    /// The plug-in's settings: each control is bound to one StructuresData attribute, and the mark
    /// editor keeps the attribute list, the chosen entries and the markItems layout in step.
    /// </summary>
    public partial class CSLinkeddimensionsNetm117Form : PluginFormBase
    {
        public cs_net_lib.CSLocalization csLocalization;

        /// <summary>
        /// The mark layout, the same text as the markItems box once the box is filled.
        /// </summary>
        public string markItems = string.Empty;

        private readonly TagMarkControl tagMarkControl;

        public CSLinkeddimensionsNetm117Form()
        {
            InitializeComponent();
            csLocalization = new cs_net_lib.CSLocalization(StringResources.bac(10425));
            // Localization runs after InitializeComponent, because the controls must exist before
            // their texts can be set.
            csLocalization.Localize(this);
            tagMarkControl = new TagMarkControl(this);
            // The attribute list is filled only here, before Load brings in any stored values.
            tagMarkControl.FillLeftListBox(listBox_attributes);
            // Passing false hides the six controls; they stay hidden until a mark entry is
            // selected.
            HideMarkComponents(false);
            Load += CSLinkeddimensionsNetm117Form_Load;
        }

        /// <summary>
        /// Shows or hides the unit, format and precision of a length or size entry.
        /// </summary>
        public void HideMarkComponents(bool show)
        {
            lbl_unit.Visible = show;
            lbl_format.Visible = show;
            lbl_precision.Visible = show;
            comboBox_unit.Visible = show;
            comboBox_format.Visible = show;
            comboBox_precision.Visible = show;
        }

        private void CSLinkeddimensionsNetm117Form_Load(object sender, EventArgs e)
        {
            // InitializeForm runs in Load, so textBox_markItems already holds the stored layout
            // when it is read on the next line.
            InitializeForm();
            // The stored layout goes through markItems, so that length and size entries get their
            // unit, format and precision when the list is filled.
            markItems = textBox_markItems.Text;
            textBox_markItems.Text = string.Empty;
            tagMarkControl.FillRightListBox(listBox_markItems, textBox_markItems);
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            // Apply must come before Close, or the edited values would not be stored; Cancel
            // closes without applying.
            Apply();
            Close();
        }

        private void button_apply_Click(object sender, EventArgs e)
        {
            Apply();
        }

        private void button_cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void button_addMarkItem_Click(object sender, EventArgs e)
        {
            // With nothing selected in the attribute list, SelectedIndex is -1 and nothing is
            // added.
            if (listBox_attributes.SelectedIndex >= 0)
                tagMarkControl.AddMarkProperty(listBox_markItems, textBox_markItems, listBox_attributes.SelectedIndex);
        }

        private void button_removeMarkItem_Click(object sender, EventArgs e)
        {
            if (listBox_markItems.SelectedIndex < 0)
                return;
            // The text is changed first and the list is then rebuilt from it, so the list and the
            // box stay in step.
            tagMarkControl.RemoveTextFromTBox(textBox_markItems, listBox_markItems.SelectedIndex);
            tagMarkControl.FillRightListBox(listBox_markItems, textBox_markItems);
        }

        private void button_upMarkItem_Click(object sender, EventArgs e)
        {
            tagMarkControl.MoveUpMarkProperty(listBox_markItems, textBox_markItems);
        }

        private void button_downMarkItem_Click(object sender, EventArgs e)
        {
            tagMarkControl.MoveDownMarkProperty(listBox_markItems, textBox_markItems);
        }

        private void button_editMarkItem_Click(object sender, EventArgs e)
        {
            if (listBox_markItems.SelectedIndex >= 0)
                tagMarkControl.ReplaceMarkProperty(listBox_markItems, textBox_markItems, listBox_markItems.SelectedIndex);
        }

        private void listBox_markItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no entry selected, SelectedIndex is -1, and the unit controls are hidden
            // instead.
            if (listBox_markItems.SelectedIndex >= 0)
                tagMarkControl.ShowMarkLenghtUnit(textBox_markItems.Text, listBox_markItems.SelectedIndex, comboBox_unit, comboBox_format, comboBox_precision);
            else
                HideMarkComponents(false);
        }

        private void comboBox_unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The number tells ChangeUnit which setting changed: 1 for unit, 2 for format and 3
            // for precision.
            ChangeUnit(comboBox_unit, 1);
        }

        private void comboBox_format_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeUnit(comboBox_format, 2);
        }

        private void comboBox_precision_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeUnit(comboBox_precision, 3);
        }

        private void ChangeUnit(System.Windows.Forms.ComboBox comboBox, int cBoxNumber)
        {
            // Nothing changes unless both a mark entry and a combo value are selected; for
            // example, a combo at index -1 is ignored.
            if (listBox_markItems.SelectedIndex >= 0 && comboBox.SelectedIndex >= 0)
                tagMarkControl.ChangeMarkLenghtUnit(textBox_markItems, listBox_markItems.SelectedIndex, comboBox.SelectedIndex, cBoxNumber);
        }
    }
}
