/*
 * Lists the valid installations as checkboxes, then runs the chosen action on a background thread
 * that reports back through OnUiThread, which moves every change to the controls onto the UI
 * thread. A cancel flag, read by the worker through CancelRequested, is set by the Cancel button
 * or by closing while busy, and that close is refused until the worker ends. The worker saves the
 * records in every case, reports the outcome, and posts WorkDone, which joins it and closes the
 * window in silent mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ZendaTix
{
    /// <summary>
    /// The installer's window. It lists the installations found, runs the action Main chose off
    /// the UI thread, and shows its progress and messages.
    /// </summary>
    public class MainForm : Form
    {
        private readonly Constants.EAction action;
        private readonly bool silent;
        /// <summary>
        /// Volatile because the UI thread writes it while the worker thread reads it; it is reset
        /// to false before each run.
        /// </summary>
        private volatile bool cancelRequested;
        private List<TeklaData> versions = new List<TeklaData>();
        private Thread worker;

        private FlowLayoutPanel versionsPanel;
        private Label headerLabel;
        private Label detailLabel;
        private ProgressBar progressBar;
        private ListBox messagesList;
        private Button actionButton;
        private Button cancelButton;

        public MainForm(Constants.EAction action, InstallerData installerData, CSLocalization loc, LogWriter logWriter, bool silent)
        {
            this.action = action;
            this.Installer = installerData;
            this.Localization = loc;
            this.LogWriter = logWriter;
            this.silent = silent;
            this.InitializeComponent();
            this.Load += this.MainForm_Load;
            this.Shown += this.MainForm_Shown;
            this.FormClosing += this.MainForm_FormClosing;
        }

        public LogWriter LogWriter { get; private set; }

        public CSLocalization Localization { get; private set; }

        public InstallerData Installer { get; private set; }

        public bool CancelRequested
        {
            get { return this.cancelRequested; }
        }

        /// <summary>
        /// True while the action runs.
        /// </summary>
        private bool Busy
        {
            // IsAlive turns false only once DoWork has returned, so the window cannot close while
            // the worker still runs.
            get { return this.worker != null && this.worker.IsAlive; }
        }

        public void SetProgressBar(int maximumValue)
        {
            this.OnUiThread(() =>
            {
                this.progressBar.Value = 0;
                this.progressBar.Maximum = Math.Max(maximumValue, 1);
            });
        }

        public void ReportProgress(string detail, string header, bool step)
        {
            this.OnUiThread(() =>
            {
                this.headerLabel.Text = header;
                this.detailLabel.Text = detail;
                // Steps beyond the maximum are ignored, since setting Value above Maximum would
                // throw.
                if (step && this.progressBar.Value < this.progressBar.Maximum)
                    this.progressBar.Value++;
            });
        }

        public void MaxProgress()
        {
            this.OnUiThread(() => this.progressBar.Value = this.progressBar.Maximum);
        }

        /// <summary>
        /// Shows and logs a message: the localized text of the key, then the sub-message.
        /// </summary>
        public void WriteMessage(Constants.EMessageType messageType, string message, string subMessage)
        {
            // The sub-message is appended after a space only when it has text, so an empty
            // sub-message gives just the localized text.
            string text = this.Localization.GetText(message) + (string.IsNullOrEmpty(subMessage) ? string.Empty : " " + subMessage);
            this.LogWriter.WriteLineLog(messageType + ": " + text);
            this.OnUiThread(() =>
            {
                this.messagesList.Items.Add(text);
                this.messagesList.TopIndex = this.messagesList.Items.Count - 1;
            });
        }

        private void OnUiThread(Action work)
        {
            // Invoke blocks the worker until the UI thread has run the work, so messages appear in
            // the order they were written.
            if (this.InvokeRequired)
                this.Invoke(work);
            else
                work();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                // A failure here is shown as a message and leaves the list empty, so the
                // no-installation message follows below.
                this.versions = TeklaData.GetInstalTeklaVersions(this).FindAll(version => version.IsValidInstallation);
            }
            catch (Exception ex)
            {
                this.WriteMessage(Constants.EMessageType.Info, ex.Message, string.Empty);
            }
            // Repair and uninstall work on the installations that hold a record of this installer.
            if (this.action != Constants.EAction.Install)
                this.versions = this.versions.FindAll(version => this.Installer.Find(version) != null);

            foreach (TeklaData version in this.versions)
            {
                CheckBox checkBox = new CheckBox { Text = version + " (" + version.FolderInstall + ")", AutoSize = true };
                // Subscribed before Checked is set, so the initial check already reaches the
                // version's handler.
                checkBox.CheckedChanged += version.UpdateChanged;
                // Silent runs and repair or uninstall preselect every version; only install lets
                // the user change the choice.
                checkBox.Checked = this.silent || this.action != Constants.EAction.Install;
                checkBox.Enabled = this.action == Constants.EAction.Install;
                this.versionsPanel.Controls.Add(checkBox);
            }
            if (this.versions.Count == 0)
                this.WriteMessage(Constants.EMessageType.Info, "albl_No_installation_found", string.Empty);
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Silent mode starts the action as soon as the window appears, without user input.
            if (this.silent)
                this.actionButton.PerformClick();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window stays until the work has stopped at its next check.
            if (this.Busy)
            {
                this.cancelRequested = true;
                e.Cancel = true;
            }
        }

        private void ActionButton_Click(object sender, EventArgs e)
        {
            List<TeklaData> chosen = this.versions.FindAll(version => version.Update);
            string refusal = null;
            // Nothing starts when no version is chosen or Tekla runs in a chosen installation; in
            // silent mode the window then closes.
            if (chosen.Count == 0)
                refusal = "albl_Nothing_selected";
            else if (Tools.TeklaIsRunning(chosen))
                refusal = "albl_Tekla_is_running";
            if (refusal != null)
            {
                this.WriteMessage(Constants.EMessageType.Info, refusal, string.Empty);
                if (this.silent)
                    this.Close();
                return;
            }

            this.actionButton.Enabled = false;
            this.versionsPanel.Enabled = false;
            this.cancelRequested = false;
            // A background thread, so a worker still running does not keep the process alive once
            // the window is gone.
            this.worker = new Thread(() => this.DoWork(chosen)) { IsBackground = true };
            this.worker.Start();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (this.Busy)
            {
                // This only sets the flag: the worker stops at its next check, and the button text
                // changes in WorkDone.
                this.cancelRequested = true;
                this.WriteMessage(Constants.EMessageType.Info, "albl_Canceling", string.Empty);
            }
            else
                this.Close();
        }

        private void DoWork(List<TeklaData> chosen)
        {
            try
            {
                // The records are saved whatever the outcome: a canceled or failed install keeps
                // them, so that -u can still undo it.
                try
                {
                    if (this.action == Constants.EAction.Uninstall)
                    {
                        foreach (TeklaData version in chosen)
                            version.Uninstall(this.Installer.Find(version));
                        Tools.RemoveFromProgramsAndFeatures();
                    }
                    else
                    {
                        ResourcesDataToInstall resources = new ResourcesDataToInstall(this);
                        try
                        {
                            foreach (TeklaData version in chosen)
                                version.Install(resources, reinstall: this.action == Constants.EAction.Repair);
                            // The Programs and Features entry is added only for a fresh install
                            // that was not canceled.
                            if (this.action == Constants.EAction.Install && !this.cancelRequested)
                                Tools.CreateUninstallerToProgramsAndFeatures();
                        }
                        finally
                        {
                            resources.RemoveTemp();
                        }
                    }
                }
                finally
                {
                    this.Installer.Save();
                }
                this.WriteMessage(Constants.EMessageType.Info, this.cancelRequested ? "albl_Canceled" : "albl_Finished", string.Empty);
            }
            catch (Exception ex)
            {
                // The full exception goes to the log, while the window shows only its message and
                // the inner one.
                this.LogWriter.WriteLineLog("EXCEPTION ToString(): " + ex);
                this.WriteMessage(Constants.EMessageType.Info, ex.Message, ex.InnerException != null ? ex.InnerException.Message : string.Empty);
            }
            // BeginInvoke, not Invoke: WorkDone joins this thread, so waiting for it here would
            // deadlock.
            this.BeginInvoke(new Action(this.WorkDone));
        }

        private void WorkDone()
        {
            // Posted by the worker just before it ends: once it has, Busy no longer holds the close.
            this.worker.Join();
            // The action button stays disabled; the cancel button now only closes, as Busy is
            // false.
            this.cancelButton.Text = this.Localization.GetText("albl_Close");
            if (this.silent)
                this.Close();
        }

        /// <summary>
        /// Docked controls are added fill-first because the last one added docks outermost, giving
        /// top to bottom: versions, header, progress bar, detail, then messages filling the rest
        /// above the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.versionsPanel = new FlowLayoutPanel();
            this.headerLabel = new Label();
            this.progressBar = new ProgressBar();
            this.detailLabel = new Label();
            this.messagesList = new ListBox();
            this.actionButton = new Button();
            this.cancelButton = new Button();
            FlowLayoutPanel buttonsPanel = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            this.SuspendLayout();

            this.versionsPanel.Dock = DockStyle.Top;
            this.versionsPanel.FlowDirection = FlowDirection.TopDown;
            this.versionsPanel.Height = 90;
            this.versionsPanel.AutoScroll = true;
            this.versionsPanel.Name = "versionsPanel";
            this.headerLabel.Dock = DockStyle.Top;
            this.headerLabel.Name = "headerLabel";
            this.progressBar.Dock = DockStyle.Top;
            this.progressBar.Name = "progressBar";
            this.detailLabel.Dock = DockStyle.Top;
            this.detailLabel.Name = "detailLabel";
            this.messagesList.Dock = DockStyle.Fill;
            this.messagesList.Name = "messagesList";
            this.actionButton.Name = "actionButton";
            this.actionButton.Size = new Size(110, 26);
            this.actionButton.Text = this.Localization.GetText("albl_" + this.action);
            this.actionButton.Click += this.ActionButton_Click;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(110, 26);
            this.cancelButton.Text = this.Localization.GetText("albl_Cancel");
            this.cancelButton.Click += this.CancelButton_Click;
            buttonsPanel.Dock = DockStyle.Bottom;
            buttonsPanel.Height = 42;
            buttonsPanel.Controls.Add(this.cancelButton);
            buttonsPanel.Controls.Add(this.actionButton);

            this.ClientSize = new Size(490, 360);
            this.Controls.Add(this.messagesList);
            this.Controls.Add(this.detailLabel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.headerLabel);
            this.Controls.Add(this.versionsPanel);
            this.Controls.Add(buttonsPanel);
            this.Text = this.Localization.GetText("albl_Title");
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
