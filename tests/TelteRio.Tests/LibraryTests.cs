using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Elvivio;
using Elvivio.UpdaterScheduller;
using Microsoft.Win32;
using Xunit;
using ZalveRa;

namespace TelteRio.Tests
{
    /// <summary>
    /// Same collection as AgentTests, so these tests never run alongside the agent tests.
    /// </summary>
    [Collection("Agent")]
    public class LibraryTests
    {
        private const string RegistryKey = "Software\\BririTorOutlook";

        private readonly AgentFixture _agent;

        public LibraryTests(AgentFixture agent)
        {
            _agent = agent;
        }

        [Fact]
        public void AccountSettings_AreKeptWithAProtectedPasswordAndMovedFromTheRegistryOnce()
        {
            try
            {
                Send6Lib.ObjSend6Info = new Send6Info { Email = "saved@example.com", Password = "saved secret", Domain = "saved.example" };
                Send6Lib.SaveSend6Info();
                // The raw settings bytes must not hold the password as plain text.
                Assert.DoesNotContain("saved secret", Encoding.UTF8.GetString(File.ReadAllBytes(FileUtilities.SettingsFileName)));

                Send6Lib.ObjSend6Info = new Send6Info();
                Send6Lib.GetSend6Info();
                Assert.Equal(new[] { "saved@example.com", "saved secret", "saved.example" }, new[] { Send6Lib.ObjSend6Info.Email, Send6Lib.ObjSend6Info.Password, Send6Lib.ObjSend6Info.Domain });

                // With the settings file gone, reading falls back to the registry.
                File.Delete(FileUtilities.SettingsFileName);
                using (var regKey = Registry.CurrentUser.CreateSubKey(RegistryKey))
                {
                    regKey.SetValue("Email", "old@example.com");
                    regKey.SetValue("Password", PasswordProtection.Protect("old secret"));
                    regKey.SetValue("Domain", "old.example");
                }

                // Read twice: the second read, with the registry values gone, must give the same
                // account from the settings file, so the move runs only once.
                Send6Lib.ObjSend6Info = new Send6Info();
                Send6Lib.GetSend6Info();
                Send6Lib.ObjSend6Info = new Send6Info();
                Send6Lib.GetSend6Info();

                Assert.Equal(new[] { "old@example.com", "old secret", "old.example" }, new[] { Send6Lib.ObjSend6Info.Email, Send6Lib.ObjSend6Info.Password, Send6Lib.ObjSend6Info.Domain });
                using (var regKey = Registry.CurrentUser.OpenSubKey(RegistryKey))
                {
                    Assert.Null(regKey.GetValue("Email"));
                    Assert.Null(regKey.GetValue("Password"));
                }
            }
            finally
            {
                _agent.SaveAccount();
            }
        }

        [Fact]
        public void AccountChecks_LogInReadTheSendsAndThePlan()
        {
            Assert.True(Send6Web.LoginToSystem(true));
            Assert.Equal(100, Send6Lib.ObjAccountInfo.MaxSend);

            var plan = new TestSettings();
            plan.TestPlan(AgentFixture.Email, AgentFixture.Password, AgentFixture.Domain);
            Assert.Equal(TestSettings.TestResult.Business, plan.Result);

            var wrongLogin = new TestSettings();
            // TestPlan throws on failure but sets Result first, so Result is checked after the
            // throw.
            Assert.ThrowsAny<Exception>(() => wrongLogin.TestPlan(AgentFixture.Email, "wrong", AgentFixture.Domain));
            Assert.Equal(TestSettings.TestResult.InvalidLogin, wrongLogin.Result);

            var noServer = new TestSettings();
            // Nothing answers on port 1, which stands for an unreachable server.
            Assert.ThrowsAny<Exception>(() => noServer.TestPlan(AgentFixture.Email, AgentFixture.Password, "localhost:1"));
            Assert.Equal(TestSettings.TestResult.InvalidServer, noServer.Result);

            try
            {
                _agent.SaveAccount("wrong");
                // A wrong password makes LoginToSystem return false instead of throwing.
                Assert.False(Send6Web.LoginToSystem(true));
            }
            finally
            {
                _agent.SaveAccount();
            }
        }

        [Fact]
        public void QueueLetter_InitListsTheFilesAndShowAgentStartsOnlyARegisteredAgent()
        {
            var uploadId = UploaderPackage.Init(new List<FileToSend>
            {
                new FileToSend { Name = "b.txt", Size = 20, Md5 = "md5-b" },
                new FileToSend { Name = "a.txt", Size = 10, Md5 = "md5-a" }
            });
            // Files are given as b then a and must be listed sorted by name.
            Assert.Equal(new[] { "a.txt 10", "b.txt 20" }, _agent.Files(uploadId).Select(file => file.name + " " + file.total_bytes));

            // a letter the add-in is still laying out (its Temp/{id}.ini written) is no invalid folder
            var prepareDir = Directory.CreateDirectory(FileUtilities.GetSend6PrepareDir() + uploadId).FullName;
            File.WriteAllText(FileUtilities.GetSend6TempDir() + uploadId + ".ini", "date=2026-12-11 10:00");
            // Run for its cleanup of invalid folders; the result is not used.
            FileUtilities.HasUploadQueue();
            Assert.True(Directory.Exists(prepareDir));
            Directory.Delete(prepareDir);
            File.Delete(FileUtilities.GetSend6TempDir() + uploadId + ".ini");

            var handovers = _agent.HandoversToLoad;
            try
            {
                using (var regKey = Registry.CurrentUser.CreateSubKey(RegistryKey))
                {
                    regKey.DeleteValue("App", false);
                }
                // With no App value this call must start nothing; the exact count below catches
                // any start.
                AgentLauncher.ShowAgent("hide", false);

                using (var regKey = Registry.CurrentUser.CreateSubKey(RegistryKey))
                {
                    regKey.SetValue("App", Path.Combine(_agent.BinDir, "TelteRio.exe"));
                }
                AgentLauncher.ShowAgent("hide", false);
                AgentFixture.WaitUntil(() => _agent.HandoversToLoad > handovers, 30, "the launched agent to hand over to the running one");
                Thread.Sleep(2000);
                // Two seconds later the count is still one more, so only the call with App set
                // started an agent.
                Assert.Equal(handovers + 1, _agent.HandoversToLoad);
            }
            finally
            {
                // App is removed so later tests do not launch an agent.
                using (var regKey = Registry.CurrentUser.CreateSubKey(RegistryKey))
                {
                    regKey.DeleteValue("App", false);
                }
            }
        }

        [Fact]
        public void UpdateCheck_IsDueWhenNeverDoneOrAWeekOldAndNotWhenDoNotShowMeAgain()
        {
            using (var regKey = Registry.CurrentUser.CreateSubKey(RegistryKey))
            {
                regKey.DeleteValue("LastUpdateDate", false);
                regKey.SetValue("DontShowMe", "0");
            }
            try
            {
                // No LastUpdateDate (deleted above) is due; 2 days old is not; 8 days old is.
                Assert.True(RunScheduleIfNeeded(null));
                Assert.False(RunScheduleIfNeeded(DateTime.UtcNow.AddDays(-2)));
                Assert.True(RunScheduleIfNeeded(DateTime.UtcNow.AddDays(-8)));

                using (var regKey = Registry.CurrentUser.CreateSubKey(RegistryKey))
                {
                    regKey.SetValue("DontShowMe", "1");
                }
                // DontShowMe=1 stops the check even with a date 8 days old.
                Assert.False(RunScheduleIfNeeded(DateTime.UtcNow.AddDays(-8)));
            }
            finally
            {
                using (var regKey = Registry.CurrentUser.CreateSubKey(RegistryKey))
                {
                    regKey.SetValue("DontShowMe", "0");
                }
            }
        }

        [Fact]
        public void VersionUpdater_ShowsBothVersionsKeepsDoNotShowAndRunsTheDownloadedInstaller()
        {
            // Earlier downloads are removed, so Single() below finds only this one.
            Array.ForEach(Directory.GetFiles(_agent.BinDir, "temp*.exe"), File.Delete);
            var handovers = _agent.HandoversToShow;
            var updater = _agent.OnUi(() =>
            {
                var form = new VersionUpdater();
                form.Show();
                return form;
            });

            Assert.Equal(typeof(VersionUpdater).Assembly.GetName().Version.ToString(), _agent.OnUi(() => AgentFixture.Find<Label>(updater, "lblCurrentVersion").Text));
            Assert.Equal("9.9.9.9", _agent.OnUi(() => AgentFixture.Find<Label>(updater, "lblLastVersion").Text));

            // Clicked twice to check both ways and leave it as it began.
            _agent.Click(updater, "chkDoNotShowAgain");
            Assert.True(updater.DontShowMeAgain);
            _agent.Click(updater, "chkDoNotShowAgain");
            Assert.False(updater.DontShowMeAgain);

            _agent.Click(updater, "btnAction");
            AgentFixture.WaitUntil(() => updater.IsDisposed, 30, "the installer to be downloaded and started");
            // The downloaded installer must match the agent exe byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(_agent.BinDir, "TelteRio.exe")), File.ReadAllBytes(Directory.GetFiles(_agent.BinDir, "temp*.exe").Single()));
            // The started installer shows up as a handover to the running agent.
            AgentFixture.WaitUntil(() => _agent.HandoversToShow > handovers, 30, "the installer to run");
        }

        [Fact]
        public void GradientPanel_PaintsFromTheTopColourToTheBottomColour()
        {
            var pixels = _agent.OnUi(() =>
            {
                using (var panel = new PaintedPanel { Size = new Size(10, 100), GradientColorTop = Color.Red, GradientColorBottom = Color.Blue })
                using (var bitmap = new Bitmap(10, 100))
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        panel.PaintGradient(graphics);
                    }
                    using (var graphics = Graphics.FromImage(bitmap))
                    using (var minimized = new PaintedPanel { Size = Size.Empty })
                    {
                        minimized.PaintGradient(graphics);
                    }
                    return new[] { bitmap.GetPixel(5, 0), bitmap.GetPixel(5, 99) };
                }
            });

            // The bounds leave room for the blend at the first and last rows.
            Assert.True(pixels[0].R > 200 && pixels[0].B < 50, "top: " + pixels[0]);
            Assert.True(pixels[1].B > 200 && pixels[1].R < 50, "bottom: " + pixels[1]);
        }

        /// <summary>Runs the scheduler on the agent's window thread after setting LastUpdateDate; true when it was due (and its installer ran).</summary>
        private bool RunScheduleIfNeeded(DateTime? lastUpdateDate)
        {
            using (var regKey = Registry.CurrentUser.CreateSubKey(RegistryKey))
            {
                if (lastUpdateDate.HasValue)
                {
                    // A DateTime is stored as its ToString() text, which DateTime.Parse reads back
                    // below.
                    regKey.SetValue("LastUpdateDate", lastUpdateDate.Value);
                }
            }

            var handovers = _agent.HandoversToShow;
            // Run on the window thread because it may open a VersionUpdater form.
            _agent.OnUi(UpdaterScheduller.RunSchedulleIfNeeded);

            AgentFixture.WaitUntil(() => !_agent.OnUi(() => Application.OpenForms.OfType<VersionUpdater>().Any()), 30, "the update to end");
            using (var regKey = Registry.CurrentUser.OpenSubKey(RegistryKey))
            {
                // Due only if the scheduler rewrote LastUpdateDate in the last minute; an older
                // value means it did not run.
                var due = DateTime.Parse(regKey.GetValue("LastUpdateDate").ToString()) > DateTime.UtcNow.AddMinutes(-1);
                if (due)
                {
                    AgentFixture.WaitUntil(() => _agent.HandoversToShow > handovers, 30, "the installer that the update started");
                }
                return due;
            }
        }

        private class PaintedPanel : GradientPanel
        {
            public void PaintGradient(Graphics graphics)
            {
                // OnPaintBackground is protected, so this subclass exposes it to the test.
                OnPaintBackground(new PaintEventArgs(graphics, ClientRectangle));
            }
        }
    }
}
