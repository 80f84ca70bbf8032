/*
 * Shows the upload queue in a list view and a status line, and turns the static events of the
 * loading, preparing and uploading classes into screen updates. Handlers run on worker threads, so
 * each one reaches the controls through OnUiThread, which queues the change with BeginInvoke. Rows
 * are keyed by upload id, which lets progress updates and Cancel find them again.
 */
using System;
using System.Windows.Forms;
using Elvivio;
using Elvivio.UpdaterScheduller;

namespace TelteRio
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Launch mode; the values "hide" and "/startup" keep the window hidden once it has been
        /// shown.
        /// </summary>
        public string Mode { get; set; }

        public FrmMain()
        {
            InitializeComponent();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            Send6Lib.GetSend6Info();
            UpdaterScheduller.RunSchedulleIfNeeded();

            // every event is raised without a null check, on a worker thread
            LoadingClass.LoadStart += () => OnUiThread(() => lvUploads.Items.Clear());
            LoadingClass.InsertUploadInTable += item => OnUiThread(() => InsertRow(item));
            LoadingClass.LoadFinish += () => { };
            PreparingClass.PrepareStart += () => SetStatus("Preparing the letter...");
            PreparingClass.ResumeUpload += () => SetStatus("Resuming the upload...");
            PreparingClass.PrepareFinish += () => SetStatus("Uploading...");
            UploadingClass.UploadStart += () => SetStatus("Uploading...");
            UploadingClass.UploadProgress += ShowProgress;
            UploadingClass.UploadFinish += () => SetStatus("Uploaded");
            UploadingClass.SendLetterStart += () => SetStatus("Sending the letter...");
            UploadingClass.SendLetterFinish += () =>
            {
                SetStatus("The letter is sent");
                ThreadManagement.EvLoading.Set();
            };
            UploadingClass.UploadBeginStop += () => SetStatus("Stopping...");
            UploadingClass.UploadStopFinish += () => SetStatus("Stopped"); // UploadingClass loads the queue again itself
            UploadingClass.UploadError += SetStatus;
            UploadingClass.UploadCommunicationError += SetStatus;
            SingleInstance.SecondInstanceStarted += show => OnUiThread(() => ReloadAndShow(show));

            // Started only after every handler is attached, so the first events already find
            // subscribers.
            ThreadManagement.Start();
        }

        private void FrmMain_Shown(object sender, EventArgs e)
        {
            // Hiding in Shown rather than Load places it after the form's first display.
            if (Mode == "hide" || Mode == "/startup")
            {
                Hide();
            }
        }

        private void ReloadAndShow(bool show)
        {
            ThreadManagement.EvLoading.Set();

            if (show)
            {
                Show();
                WindowState = FormWindowState.Normal;
                Activate();
            }
        }

        private void InsertRow(UploadItem item)
        {
            // Name holds the upload id, the key that ShowProgress looks rows up by and that Cancel
            // passes on; a null subject shows as an empty cell.
            lvUploads.Items.Add(new ListViewItem(new[] { item.Date, item.To, item.Subject ?? string.Empty, item.FileCount.ToString(), item.SizeToDisplay, item.Percent + "%" }) { Name = item.UploadId });
        }

        private void ShowProgress(string speed, string status, int percent)
        {
            // The id is read on the raising thread before the update is queued, so the row matches
            // the item that was current when progress was reported.
            var uploadId = ThreadManagement.CurrentUploadItem.UploadId;

            OnUiThread(() =>
            {
                var row = lvUploads.Items[uploadId];
                // The string indexer gives null when no row has that key, for example after
                // LoadStart has cleared the list.
                if (row != null)
                {
                    row.SubItems[colPercent.Index].Text = percent + "%";
                }

                // Speed "120", status "3 of 5" and percent 40 give the cell "40%" and the label
                // "120 KB/s, 3 of 5".
                lblStatus.Text = speed + " KB/s, " + status;
            });
        }

        private void SetStatus(string text)
        {
            OnUiThread(() => lblStatus.Text = text);
        }

        private void OnUiThread(MethodInvoker action)
        {
            BeginInvoke(action);
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            ThreadManagement.Pause();
            lblStatus.Text = "Paused";
        }

        private void btnResume_Click(object sender, EventArgs e)
        {
            ThreadManagement.Resume();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // With nothing selected, nothing is cancelled; otherwise only the first selected row's
            // id is sent.
            if (lvUploads.SelectedItems.Count > 0)
            {
                ThreadManagement.Cancel(lvUploads.SelectedItems[0].Name);
            }
        }
    }
}
