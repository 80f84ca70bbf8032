using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Elvivio;
using Xunit;
using ZalveRa;

namespace TelteRio.Tests
{
    /// <summary>
    /// All test classes in the "Agent" collection share one fixture: one server and one agent.
    /// xUnit runs them one after another.
    /// </summary>
    [CollectionDefinition("Agent")]
    public class AgentCollection : ICollectionFixture<AgentFixture>
    {
    }

    /// <summary>
    /// What a user has running: the BririTor stand-in, an Outlook process, and the agent started by its own Program.Main.
    /// </summary>
    public sealed class AgentFixture : IDisposable
    {
        public const string Email = "user+agent@example.com";
        /// <summary>
        /// The space, '@' and '%' make the login go through query escaping.
        /// </summary>
        public const string Password = "p@ss w%rd";
        public const string Domain = "localhost:18443";

        public readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;
        public readonly string WorkDir = Path.Combine(Path.GetTempPath(), "TelteRio.Tests");

        private readonly List<string> _serverOutput = new List<string>();
        private readonly Process _server;
        private readonly Process _outlook;
        private readonly Thread _uiThread;
        private int _handoversToShow;
        private int _handoversToLoad;
        private int _loads;

        public AgentFixture()
        {
            Directory.CreateDirectory(WorkDir);
            Environment.CurrentDirectory = BinDir;

            // A copy of sleep running under the name OUTLOOK for 3600 s. Dispose kills it.
            File.Copy("/bin/sleep", Path.Combine(WorkDir, "OUTLOOK"), true);
            _outlook = Process.Start(new ProcessStartInfo(Path.Combine(WorkDir, "OUTLOOK"), "3600") { UseShellExecute = false });

            var root = BinDir;
            // This walks up to the folder holding TelteRio.slnx. Without one it reaches null and
            // Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "TelteRio.slnx")))
            {
                root = Path.GetDirectoryName(root);
            }

            var certificate = Path.Combine(WorkDir, "briritor-stub.pem");
            // The arguments are joined with spaces into one command line, so the password is
            // quoted to keep its space inside one argument.
            _server = new Process
            {
                StartInfo = new ProcessStartInfo("dotnet", string.Join(" ",
                    Path.Combine(root, "stubs/BririTorServer/bin/Debug/net10.0/BririTorServer.dll"), "--port 18443 --http-port 18080",
                    "--email", Email, "--password", "\"" + Password + "\"", "--plan Business --sends-max 100 --version 9.9.9.9",
                    "--installer", Path.Combine(BinDir, "TelteRio.exe"), "--cert-out", certificate))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                }
            };
            _server.OutputDataReceived += (sender, e) =>
            {
                lock (_serverOutput)
                {
                    // Data is null when the stream ends, so the list can hold nulls. ServerLetter
                    // skips them.
                    _serverOutput.Add(e.Data);
                }
            };
            _server.Start();
            _server.BeginOutputReadLine();
            // The server prints "ready" once it listens. Lines arrive on another thread, hence the
            // lock.
            WaitUntil(() => ServerOutput().Contains("ready"), 60, "the stand-in server to start");
            // cert-sync lets Mono trust the self-signed https certificate. Output is read to the
            // end before WaitForExit so a full pipe cannot stall the child.
            using (var certSync = Process.Start(new ProcessStartInfo("cert-sync", "--user " + certificate) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                certSync.StandardOutput.ReadToEnd();
                certSync.WaitForExit();
            }

            SaveAccount();

            // Main is found as a static non-public method and called with no arguments. It runs on
            // an STA thread that is a background thread, so it cannot keep the test process alive.
            _uiThread = new Thread(() => typeof(FrmMain).Assembly.GetType("TelteRio.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null)) { IsBackground = true };
            _uiThread.SetApartmentState(ApartmentState.STA);
            _uiThread.Start();
            // The condition also assigns Form.
            WaitUntil(() => (Form = Application.OpenForms.OfType<FrmMain>().FirstOrDefault()) != null && Form.IsHandleCreated, 60, "the agent's window");

            // Handovers raised before these subscriptions are not counted.
            SingleInstance.SecondInstanceStarted += show => Interlocked.Increment(ref show ? ref _handoversToShow : ref _handoversToLoad);
            LoadingClass.LoadFinish += () => Interlocked.Increment(ref _loads);
        }

        public FrmMain Form { get; private set; }

        /// <summary>Later starts that asked the running agent to show its window (a plain start, the installer).</summary>
        public int HandoversToShow
        {
            get { return _handoversToShow; }
        }

        /// <summary>Later starts with "hide" that asked the running agent to load its queue only.</summary>
        public int HandoversToLoad
        {
            get { return _handoversToLoad; }
        }

        public int Loads
        {
            get { return _loads; }
        }

        public void Dispose()
        {
            // Closing the form on its own thread lets Main return. Join waits up to 10 s.
            OnUi(Form.Close);
            _uiThread.Join(10000);
            _server.Kill();
            _outlook.Kill();
        }

        /// <summary>Saves the account as the add-in's settings do, and starts without a session as the agent does.</summary>
        public void SaveAccount(string password = Password)
        {
            Send6Lib.ObjSend6Info.Email = Email;
            Send6Lib.ObjSend6Info.Password = password;
            Send6Lib.ObjSend6Info.Domain = Domain;
            Send6Lib.SaveSend6Info();
            // With the cookies cleared, the next API call logs in with the saved account.
            Common.ResetCookie();
        }

        /// <summary>Queues a letter of files of the given sizes as the Outlook add-in does; the upload id is its name.</summary>
        public string QueueLetter(string subject, int[] sizes, params string[] iniLines)
        {
            var source = Path.Combine(WorkDir, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(source);
            // Seeding with the subject's hash gives the same bytes for the same subject within one
            // run.
            var random = new Random(subject.GetHashCode());
            var files = sizes.Select((size, i) =>
            {
                var bytes = new byte[size];
                random.NextBytes(bytes);
                var path = Path.Combine(source, "file" + i + ".bin");
                File.WriteAllBytes(path, bytes);
                using (var md5 = MD5.Create())
                {
                    // BitConverter gives "0A-1B-…"; this becomes "0a1b…".
                    return new FileToSend { Path = path, Name = Path.GetFileName(path), Size = size, Md5 = BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant() };
                }
            }).ToList();

            var uploadId = UploaderPackage.Init(files);
            // The folder is moved into the prepare directory last, after its .content and .ini
            // files exist.
            File.WriteAllText(FileUtilities.GetSend6TempDir() + uploadId + ".content", "Message of " + subject);
            File.WriteAllLines(FileUtilities.GetSend6TempDir() + uploadId + ".ini", new[]
            {
                "date=2026-12-11 10:00", "to=to@example.com", "subject=" + subject, "filesToSend=" + sizes.Length, "attachmentcnt=" + sizes.Length
            }.Concat(iniLines));
            Directory.Move(source, FileUtilities.GetSend6PrepareDir() + uploadId);
            return uploadId;
        }

        /// <summary>What the add-in's launch of a second agent does: the running agent loads the queue again.</summary>
        public void Reload()
        {
            SingleInstance.ShowFirstInstanceHide();
        }

        public Api_Upload_StateDataFilesUploaded_File[] Files(string uploadId)
        {
            // This throws if the state has no data.
            return UploaderPackage.GetState(uploadId).data[0].files;
        }

        /// <summary>The line that the stand-in printed for the letter of this upload, or null.</summary>
        public string ServerLetter(string uploadId)
        {
            return ServerOutput().FirstOrDefault(line => line != null && line.StartsWith("letter ") && line.Contains("\"upload_id\":\"" + uploadId + "\""));
        }

        public List<string> ServerOutput()
        {
            lock (_serverOutput)
            {
                return _serverOutput.ToList();
            }
        }

        public string[] Row(string uploadId)
        {
            return OnUi(() =>
            {
                // Rows are found by key, which is the upload id. The result is null if there is no
                // such row.
                var row = Find<ListView>(Form, "lvUploads").Items[uploadId];
                return row == null ? null : row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(subItem => subItem.Text).ToArray();
            });
        }

        public void Click(Form form, string name)
        {
            OnUi(() =>
            {
                var control = Find<Control>(form, name);
                // A check box is toggled. Anything else must be a Button, or the cast throws.
                if (control is CheckBox checkBox)
                {
                    checkBox.Checked = !checkBox.Checked;
                }
                else
                {
                    ((Button)control).PerformClick();
                }
            });
        }

        /// <summary>Waits for the agent's message box, closes it as the user does and returns its text.</summary>
        public string CloseMessageBox()
        {
            Form messageBox = null;
            // The box is found by type name, and Visible is read on the box's own thread.
            WaitUntil(() => (messageBox = OnUi(() => Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "MessageBoxForm"))) != null
                            && (bool)messageBox.Invoke((Func<bool>)(() => messageBox.Visible)), 60, "the message box");
            // A private field read by reflection. If it is renamed, this gives a
            // NullReferenceException.
            var text = (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(messageBox);
            messageBox.Invoke((MethodInvoker)messageBox.Close);
            return text;
        }

        public void Select(string uploadId)
        {
            OnUi(() => Find<ListView>(Form, "lvUploads").Items[uploadId].Selected = true);
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            // This throws IndexOutOfRangeException when no control has that name.
            return (T)form.Controls.Find(name, true)[0];
        }

        public T OnUi<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        public void OnUi(Action action)
        {
            Form.Invoke(action);
        }

        public void WaitIdle()
        {
            // Idle means no current item, an empty queue, and no folders left in either the upload
            // or the prepare directory.
            WaitUntil(() => ThreadManagement.CurrentUploadItem == null && ThreadManagement.UploadQueue.Count == 0
                            && Directory.GetDirectories(FileUtilities.GetSend6UploadDir()).Length == 0
                            && Directory.GetDirectories(FileUtilities.GetSend6PrepareDir()).Length == 0, 120, "the agent to finish its letters");
        }

        public static void WaitUntil(Func<bool> condition, int seconds, string what)
        {
            var stopwatch = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    if (condition())
                    {
                        return;
                    }
                }
                catch (InvalidOperationException)
                {
                    // a collection that another thread changed while it was read: try again
                }

                // The condition is checked every 100 ms, at least once. The assert fails once the
                // time runs out.
                Assert.True(stopwatch.Elapsed.TotalSeconds < seconds, "Timed out waiting for " + what);
                Thread.Sleep(100);
            }
        }
    }
}
