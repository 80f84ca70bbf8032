/*
 * Form that compares the running assembly's version with a version string downloaded from a
 * configured URL, then offers either Update or Close. Update downloads the installer
 * asynchronously into a timestamped .exe, runs it, calls the supplied callback and closes the
 * form. Before each new Click handler is attached, RemoveClickEvent clears the button's existing
 * ones, so each click runs one action.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;
using Elvivio.UpdaterScheduller;

namespace Elvivio
{
    public partial class VersionUpdater : Form
    {
        /// <summary>
        /// One client shared by every instance, used only for installer downloads; version checks
        /// create their own client.
        /// </summary>
        private static readonly WebClient webClient = new WebClient();

        private Action onInstallerRunEvent;

        private Version CurrentVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        /// <summary>
        /// Each get builds a new Lazy, so every .Value read downloads the version text again, and
        /// the constructor's two reads make two requests. A body that is not a version string makes
        /// new Version throw.
        /// </summary>
        private Lazy<Version> LatestVersion
        {
            get
            {
                return new Lazy<Version>(() =>
                {
                    var lastVersionUrl = ConfigurationManager.AppSettings["lastVersionUrl"] ?? "http://www.briritor.com/tools/outlook/version.txt";
                    return new Version(new WebClient().DownloadString(lastVersionUrl));
                });
            }
        }

        public bool IsRequireUpdate
        {
            get
            {
                // Version compares component by component, so 1.2.10 is newer than 1.2.9.
                return LatestVersion.Value > CurrentVersion;
            }
        }

        public bool DontShowMeAgain
        {
            get
            {
                using (var regKey = Registry.CurrentUser.OpenSubKey("Software\\BririTorOutlook"))
                {
                    if (regKey != null)
                    {
                        // Only the stored string "1" suppresses the form; a missing key or value
                        // means it is shown.
                        var val = regKey.GetValue("DontShowMe") == null ? string.Empty : regKey.GetValue("DontShowMe").ToString();
                        return val == "1";
                    }
                    return false;
                }
            }
            set
            {
                using (var regKey = Registry.CurrentUser.CreateSubKey("Software\\BririTorOutlook"))
                {
                    if (regKey != null)
                    {
                        regKey.SetValue("DontShowMe", value ? "1" : "0");
                    }
                }
            }
        }

        private void RequireUpdateInitialize()
        {
            this.pbUpload.Visible = true;
            this.btnAction.Text = "Update";
            RemoveClickEvent(btnAction);
            this.btnAction.Click += UpdateAction;
            this.lblMessage.Visible = true;
            this.lblMessage.Text = "Update required.";
            this.pbUpload.Value = 0;
        }

        private string TempFileName = "";

        public VersionUpdater()
        {
            InitializeComponent();
            this.lblCurrentVersion.Text = CurrentVersion.ToString();
            this.lblLastVersion.Text = LatestVersion.Value.ToString();
            // Setting Checked to true here raises CheckedChanged, which writes the same flag back
            // to the registry.
            this.chkDoNotShowAgain.Checked = DontShowMeAgain;

            if (IsRequireUpdate)
            {
                RequireUpdateInitialize();
                return;
            }

            this.pbUpload.Visible = true;
            this.btnAction.Text = "Close";
            RemoveClickEvent(btnAction);
            this.btnAction.Click += CloseAction;
            this.lblMessage.Visible = true;
            this.lblMessage.Text = "No Update avalable.";
        }

        private void CloseAction(object o, EventArgs e)
        {
            this.Close();
        }

        public void Update(Action callback)
        {
            lblMessage.Text = "";
            var setupUploadUrlFromConfig = ConfigurationManager.AppSettings["installUploadUrl"] ?? "https://www.briritor.com/tools/outlook/BriritorOutlook.exe";

            // Removing before adding keeps this form subscribed once even when Update runs several
            // times.
            webClient.DownloadProgressChanged -= WebClientUploadProgressChanged;
            webClient.DownloadFileCompleted -= WebClientUploadComplited;
            webClient.DownloadProgressChanged += WebClientUploadProgressChanged;
            webClient.DownloadFileCompleted += WebClientUploadComplited;
            try
            {
                // A relative name, so the file lands in the process's current directory and
                // Process.Start later resolves it there. The tick count keeps repeated downloads
                // from reusing a name.
                TempFileName = string.Format("temp{0}.exe", DateTime.Now.Ticks);
                webClient.DownloadFileAsync(new Uri(setupUploadUrlFromConfig), TempFileName);
                onInstallerRunEvent = callback;
            }
            catch (WebException)
            {
                MessageBox.Show("Unable to esteblish connection to server");
            }
            catch (NotSupportedException)
            {
                // Thrown when the shared client is still busy with an earlier download.
                MessageBox.Show("The previous download has not finished yet");
            }

            // The button switches to Cancel even when starting the download failed. Cancel aborts
            // the download and restores the Update state, and the completion handler then resets
            // the progress bar.
            btnAction.Text = "Cancel";
            RemoveClickEvent(btnAction);
            this.btnAction.Click += (o, e) =>
            {
                webClient.CancelAsync();
                RequireUpdateInitialize();
            };
        }

        private void RemoveClickEvent(Button b)
        {
            // Reads the private static key under which Control stores Click handlers, trying two
            // field names; if neither exists, GetValue throws.
            object eventClick = (typeof(Control).GetField("EventClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static) ?? typeof(Control).GetField("ClickEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)).GetValue(b);
            System.ComponentModel.EventHandlerList events = (System.ComponentModel.EventHandlerList)b.GetType().GetProperty("Events", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(b, null);
            // events[eventClick] is the combined delegate of every registered handler, so all of
            // them are removed at once.
            events.RemoveHandler(eventClick, events[eventClick]);
        }

        private void UpdateAction(object o, EventArgs e)
        {
            this.Update(UpdaterScheduller.UpdaterScheduller.UpdateNextSchedullingdate);
        }

        private void WebClientUploadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            this.pbUpload.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Only a download that ends without cancel or error starts the installer, then the
        /// callback (from the scheduler this restamps the last-update date), then closes the form.
        /// </summary>
        private void WebClientUploadComplited(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                this.pbUpload.Value = 0;
                return;
            }

            if (e.Error != null)
            {
                MessageBox.Show("Error downloading new version");
                return;
            }
            Process.Start(TempFileName);
            if (onInstallerRunEvent != null)
                onInstallerRunEvent();
            this.Close();
        }

        private void chkDoNotShowAgain_CheckedChanged(object sender, EventArgs e)
        {
            this.DontShowMeAgain = chkDoNotShowAgain.Checked;
        }
    }
}
