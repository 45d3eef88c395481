/*
 * A small fixed dialog lets the user pick a symbol library and a symbol index, and converts them
 * to and from one "library.index" string. The constructor builds the controls, localizes them,
 * then LoadAttributes fills both lists and selects their first entries. Callers preset the choice
 * with SetText and read it back with GetText after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cs_net_lib;

namespace CS_Linked_dimensions_Net_m117
{
    public class SymbolDialog : Tekla.Structures.Dialog.ApplicationFormBase
    {
        #region constructors

        //Constructor
        public SymbolDialog(CSLinkeddimensionsNetm117Form parent, CSLocalization csLocalization)
        {
            InitializeComponent();
            // Localization runs after InitializeComponent, because the controls it relabels must
            // already exist.
            csLocalization.Localize(this);
            LoadAttributes();
        }


        #endregion

        #region Windows Form Designer generated code
        private void button_setDialogToDefault_Click(object sender, EventArgs e)
        {
            // This handler sets an OK result for the form. The button is also the AcceptButton, so
            // pressing Enter reaches it too.
            this.DialogResult = DialogResult.OK;
        }

        #region Public Methods

        public string GetText()
        {
            // For example, library "lib" and index 5 give "lib.5".
            return comboBox_symbolLibrary.Text + "." + comboBox_symbolIndex.Text;
        }

        public void SetText(string text)
        {
            // Only the first two pieces are used, so "lib.5" sets "lib" and "5". Text with no dot
            // has one piece, and reading the second piece throws.
            string[] stringArray = text.Split('.');
            comboBox_symbolLibrary.Text = stringArray[0];
            comboBox_symbolIndex.Text = stringArray[1];
        }

        public void LoadAttributes()
        {
            Tekla.Structures.Drawing.StringList symbolLibraryList = Tekla.Structures.Drawing.SymbolLibrary.GetSymbolLibraries(true);
            // The list is cleared first so that repeated calls do not duplicate the libraries.
            comboBox_symbolLibrary.Items.Clear();
            foreach (string library in symbolLibraryList)
            {
                comboBox_symbolLibrary.Items.Add(library);
            }
            // An empty list cannot take SelectedIndex 0 without throwing, so the text is blanked
            // instead.
            if (comboBox_symbolLibrary.Items.Count > 0)
            {
                comboBox_symbolLibrary.SelectedIndex = 0;
            }
            else
            {
                comboBox_symbolLibrary.Text = "";
            }
            // The index list holds the ints 0 through 255, and GetText reads their text form.
            object[] itemList = new object[256];
            for (int i = 0; i < itemList.Length; i++)
            {
                itemList[i] = i;
            }
            comboBox_symbolIndex.Items.Clear();
            comboBox_symbolIndex.Items.AddRange(itemList);
            comboBox_symbolIndex.SelectedIndex = 0;
        }

        #endregion

        /// <summary>
        /// Disposes of the dialog.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The owned components are released only on an explicit dispose, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            //Dispose the base class.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialises the components for the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolDialog));
            this.button_setDialogToDefault = new System.Windows.Forms.Button();
            this.button_okButton = new System.Windows.Forms.Button();
            this.lbl_symbolLibrary = new System.Windows.Forms.Label();
            this.comboBox_symbolLibrary = new System.Windows.Forms.ComboBox();
            this.lbl_symbolStyle = new System.Windows.Forms.Label();
            this.comboBox_symbolIndex = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.button_setDialogToDefault, null);
            this.structuresExtender.SetAttributeTypeName(this.button_setDialogToDefault, null);
            this.structuresExtender.SetBindPropertyName(this.button_setDialogToDefault, null);
            this.button_setDialogToDefault.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_setDialogToDefault.Location = new System.Drawing.Point(13, 56);
            this.button_setDialogToDefault.Name = "button_setDialogToDefault";
            this.button_setDialogToDefault.Size = new System.Drawing.Size(92, 23);
            this.button_setDialogToDefault.TabIndex = 1;
            this.button_setDialogToDefault.Text = "Установки";
            this.button_setDialogToDefault.UseVisualStyleBackColor = true;
            this.button_setDialogToDefault.Click += new System.EventHandler(this.button_setDialogToDefault_Click);
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.button_okButton, null);
            this.structuresExtender.SetAttributeTypeName(this.button_okButton, null);
            this.structuresExtender.SetBindPropertyName(this.button_okButton, null);
            this.button_okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_okButton.Location = new System.Drawing.Point(136, 56);
            this.button_okButton.Name = "button_okButton";
            this.button_okButton.Size = new System.Drawing.Size(92, 23);
            this.button_okButton.TabIndex = 2;
            this.button_okButton.Text = "Ок";
            this.button_okButton.UseVisualStyleBackColor = true;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_symbolLibrary, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_symbolLibrary, null);
            this.lbl_symbolLibrary.AutoSize = true;
            this.structuresExtender.SetBindPropertyName(this.lbl_symbolLibrary, null);
            this.lbl_symbolLibrary.Location = new System.Drawing.Point(10, 11);
            this.lbl_symbolLibrary.Name = "lbl_symbolLibrary";
            this.lbl_symbolLibrary.Size = new System.Drawing.Size(45, 13);
            this.lbl_symbolLibrary.TabIndex = 62;
            this.lbl_symbolLibrary.Text = "Библиотеки";
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_symbolLibrary, null);
            this.structuresExtender.SetAttributeTypeName(this.comboBox_symbolLibrary, null);
            this.structuresExtender.SetBindPropertyName(this.comboBox_symbolLibrary, null);
            this.comboBox_symbolLibrary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_symbolLibrary.FormattingEnabled = true;
            this.comboBox_symbolLibrary.Location = new System.Drawing.Point(13, 29);
            this.comboBox_symbolLibrary.Name = "comboBox_symbolLibrary";
            this.comboBox_symbolLibrary.Size = new System.Drawing.Size(129, 21);
            this.comboBox_symbolLibrary.TabIndex = 63;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.lbl_symbolStyle, null);
            this.structuresExtender.SetAttributeTypeName(this.lbl_symbolStyle, null);
            this.lbl_symbolStyle.AutoSize = true;
            this.structuresExtender.SetBindPropertyName(this.lbl_symbolStyle, null);
            this.lbl_symbolStyle.Location = new System.Drawing.Point(160, 11);
            this.lbl_symbolStyle.Name = "lbl_symbolStyle";
            this.lbl_symbolStyle.Size = new System.Drawing.Size(66, 13);
            this.lbl_symbolStyle.TabIndex = 76;
            this.lbl_symbolStyle.Text = "Идентификат";
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this.comboBox_symbolIndex, null);
            this.structuresExtender.SetAttributeTypeName(this.comboBox_symbolIndex, null);
            this.structuresExtender.SetBindPropertyName(this.comboBox_symbolIndex, null);
            this.comboBox_symbolIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_symbolIndex.FormattingEnabled = true;
            this.comboBox_symbolIndex.Location = new System.Drawing.Point(163, 29);
            this.comboBox_symbolIndex.Name = "comboBox_symbolIndex";
            this.comboBox_symbolIndex.Size = new System.Drawing.Size(65, 21);
            this.comboBox_symbolIndex.TabIndex = 75;
            // 
            // structuresExtender
            // 
            this.structuresExtender.SetAttributeName(this, null);
            this.structuresExtender.SetAttributeTypeName(this, null);
            this.AcceptButton = this.button_setDialogToDefault;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.structuresExtender.SetBindPropertyName(this, null);
            this.CancelButton = this.button_okButton;
            this.ClientSize = new System.Drawing.Size(240, 92);
            this.Controls.Add(this.lbl_symbolStyle);
            this.Controls.Add(this.comboBox_symbolIndex);
            this.Controls.Add(this.lbl_symbolLibrary);
            this.Controls.Add(this.comboBox_symbolLibrary);
            this.Controls.Add(this.button_okButton);
            this.Controls.Add(this.button_setDialogToDefault);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "СимволыEditorForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// The containing components.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Button that closes the form with an OK result.
        /// </summary>
        private System.Windows.Forms.Button button_setDialogToDefault;

        /// <summary>
        /// Button that closes the form with a Cancel result.
        /// </summary>
        private System.Windows.Forms.Button button_okButton;

        /// <summary>
        /// Holds text value for the symbol library
        /// </summary>
        private System.Windows.Forms.Label lbl_symbolLibrary;

        /// <summary>
        /// Holds text value for the symbol index
        /// </summary>
        private System.Windows.Forms.Label lbl_symbolStyle;

        /// <summary>
        /// Collection box for symbol libraries.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_symbolLibrary;

        /// <summary>
        /// Collection of all available symbol indexes.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_symbolIndex;
    }
}
