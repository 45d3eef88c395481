/*
 * A fixed-size modal input form with one text box and two buttons. OK and Cancel close it with the
 * matching DialogResult, and Enter and Escape press them through AcceptButton and CancelButton.
 * Callers fill the box with SetText before showing it and read it with GetText after it closes.
 */
using System;
using System.Windows.Forms;
using cs_net_lib;

namespace CS_Linked_dimensions_Net_m117
{
    /// <summary>
    /// Small modal dialog asking for one value (a text, an attribute name or a template); the
    /// caller sets its caption.
    /// </summary>
    public class UserDefinedDialog : Tekla.Structures.Dialog.ApplicationFormBase
    {
        public UserDefinedDialog(CSLinkeddimensionsNetm117Form parent, CSLocalization csLocalization)
        {
            InitializeComponent();
            // Localization runs after InitializeComponent, so the controls it reaches already
            // exist.
            csLocalization.Localize(this);
        }

        /// <summary>
        /// The value entered; "" means nothing.
        /// </summary>
        public string GetText()
        {
            return textBox_value.Text;
        }

        public void SetText(string text)
        {
            textBox_value.Text = text;
        }

        private void InitializeComponent()
        {
            this.textBox_value = new System.Windows.Forms.TextBox();
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.textBox_value.Location = new System.Drawing.Point(13, 13);
            this.textBox_value.Name = "textBox_value";
            this.textBox_value.Size = new System.Drawing.Size(215, 20);
            this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_ok.Location = new System.Drawing.Point(13, 42);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(92, 23);
            this.button_ok.Text = "Ок";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_cancel.Location = new System.Drawing.Point(136, 42);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(92, 23);
            this.button_cancel.Text = "Отмена";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.button_ok;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new System.Drawing.Size(240, 78);
            this.Controls.Add(this.textBox_value);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.button_cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserDefinedDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private TextBox textBox_value;
        private Button button_ok;
        private Button button_cancel;
    }
}
