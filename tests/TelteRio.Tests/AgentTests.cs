using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Elvivio;
using Xunit;
using ZalveRa;

namespace TelteRio.Tests
{
    /// <summary>
    /// Shares one AgentFixture with LibraryTests. xUnit runs the tests of one collection one after
    /// another, so no two tests drive the running agent at once.
    /// </summary>
    [Collection("Agent")]
    public class AgentTests
    {
        private readonly AgentFixture _agent;

        public AgentTests(AgentFixture agent)
        {
            _agent = agent;
        }

        [Fact]
        public void Start_ShowsTheWindowWithTheLettersLaidOutInPrepare()
        {
            Assert.Equal("BririTor Transfer Agent", _agent.OnUi(() => _agent.Form.Text));

            var uploadId = _agent.QueueLetter("Start letter", new[] { 1000 }, "Uploaded=1");
            _agent.Reload();

            AgentFixture.WaitUntil(() => _agent.Row(uploadId) != null, 30, "the letter in the list");
            // The cells are date, recipient, subject, file count, size and progress for one queued
            // 1000-byte file that has not started.
            Assert.Equal(new[] { "2026-12-11 10:00", "to@example.com", "Start letter", "1", "1000 Bytes", "0%" }, _agent.Row(uploadId));
            // Waits for the agent to finish, so the next test on the shared fixture does not start
            // while this letter is still being sent.
            _agent.WaitIdle();
        }

        [Fact]
        public void SecondStart_HandsOverToTheFirstAndExits()
        {
            // Hidden first, so the "hide" start can be seen to leave the window hidden and the
            // start with no argument to show it.
            _agent.OnUi(_agent.Form.Hide);

            var handovers = _agent.HandoversToLoad;
            var loads = _agent.Loads;
            // Exit code 0 means the second process ended after handing over, instead of running as
            // a second agent.
            Assert.Equal(0, RunSecondAgent("hide"));
            // Both counters are read before the start, so only a handover and load caused by this
            // process end the wait.
            AgentFixture.WaitUntil(() => _agent.HandoversToLoad == handovers + 1 && _agent.Loads > loads, 30, "the first agent to load the queue again");
            Assert.False(_agent.OnUi(() => _agent.Form.Visible));

            // Read again, so the next wait needs a load after the second handover.
            loads = _agent.Loads;
            Assert.Equal(0, RunSecondAgent(""));
            AgentFixture.WaitUntil(() => _agent.Loads > loads && _agent.OnUi(() => _agent.Form.Visible), 30, "the first agent to show its window");
        }

        [Fact]
        public void QueueLoad_FillsTheListFromUploadAndPrepareAndDeletesInvalidFolders()
        {
            // a letter that the agent had begun: Upload/{id} with info.ini, its file and 250 of its 1000 bytes on the server
            var resumed = _agent.QueueLetter("Resumed letter", new[] { 1000 }, "Uploaded=1");
            var uploadDir = FileUtilities.GetSend6UploadDir() + resumed;
            Directory.Move(FileUtilities.GetSend6PrepareDir() + resumed, uploadDir);
            File.Move(uploadDir + "/file0.bin", uploadDir + "/0.tmp");
            // Only the first 250 bytes are sent, so the server holds 250 of 1000 and the list must
            // show 25%.
            File.WriteAllBytes(uploadDir + "/0-chunk.upl", File.ReadAllBytes(uploadDir + "/0.tmp").Take(250).ToArray());
            // The chunk must reach the server before it is deleted, or the resumed offset would
            // stay at 0.
            Assert.True(UploaderPackage.GetUploadObject(resumed, "0", uploadDir + "/0-chunk.upl").BlockingUpload());
            File.Delete(uploadDir + "/0-chunk.upl");
            File.Move(FileUtilities.GetSend6TempDir() + resumed + ".ini", uploadDir + "/info.ini");
            File.AppendAllText(uploadDir + "/info.ini", "nFile=1\nSize=1000\n");
            File.Move(FileUtilities.GetSend6TempDir() + resumed + ".content", uploadDir + "/content.content");

            var prepared = _agent.QueueLetter("Prepared letter", new[] { 2000 });
            // Folders without their ini file: the load must delete both.
            var invalidUpload = Directory.CreateDirectory(FileUtilities.GetSend6UploadDir() + "no-info-ini").FullName;
            var invalidPrepare = Directory.CreateDirectory(FileUtilities.GetSend6PrepareDir() + "no-temp-ini").FullName;

            _agent.Reload();
            AgentFixture.WaitUntil(() => _agent.Row(resumed) != null && _agent.Row(prepared) != null, 30, "both letters in the list");
            Assert.Equal("25%", _agent.Row(resumed)[5]);
            // Skip(2) leaves out date and recipient; 2000 bytes / 1024 = 1.95 KB.
            Assert.Equal(new[] { "Prepared letter", "1", "1.95 KB", "0%" }, _agent.Row(prepared).Skip(2));
            Assert.False(Directory.Exists(invalidUpload));
            Assert.False(Directory.Exists(invalidPrepare));

            // is_able_to_send was asked once: Uploaded=1 is appended once, and a later load does not ask again
            _agent.Reload();
            var ini = FileUtilities.GetSend6TempDir() + prepared + ".ini";
            // The letter may already have moved to Upload/{id}, so its info.ini is read once the
            // Temp ini is gone.
            var info = File.Exists(ini) ? File.ReadAllText(ini) : File.ReadAllText(FileUtilities.GetSend6UploadDir() + prepared + "/info.ini");
            Assert.Single(Regex.Matches(info, "Uploaded=1"));

            _agent.WaitIdle();
            Assert.NotNull(_agent.ServerLetter(resumed));
            Assert.NotNull(_agent.ServerLetter(prepared));
        }

        [Fact]
        public void Upload_SendsEachFileInChunksFromTheServersOffset()
        {
            // A 1,100,000-byte first file is long enough to be sent in several chunks.
            var uploadId = _agent.QueueLetter("Upload letter", new[] { 1100000, 3000 });
            _agent.Reload();

            var uploadDir = FileUtilities.GetSend6UploadDir() + uploadId;
            // Either name counts as the second file having reached Upload/{id}.
            AgentFixture.WaitUntil(() => File.Exists(uploadDir + "/1.tmp") || File.Exists(uploadDir + "/1.tmp~"), 30, "the files in Upload/{id}/N.tmp");
            Assert.False(Directory.Exists(FileUtilities.GetSend6PrepareDir() + uploadId));

            var uploadedBytes = new HashSet<long>();
            var percents = new HashSet<string>();
            AgentFixture.WaitUntil(() =>
            {
                var files = _agent.Files(uploadId);
                // Only the first file's offset is sampled; it is checked against the chunk ends
                // below.
                uploadedBytes.Add(files[0].uploaded_bytes);
                var row = _agent.Row(uploadId);
                if (row != null)
                {
                    percents.Add(row[5]);
                }
                return files.All(file => file.is_finished == 1);
            }, 60, "every file to be finished");

            // The offset must pass 500,000, 1,000,000 and 1,100,000 and take no other value but 0:
            // 500,000 + 500,000 + 100,000 = 1,100,000.
            Assert.Superset(new HashSet<long> { 500000, 1000000, 1100000 }, uploadedBytes);
            Assert.Subset(new HashSet<long> { 0, 500000, 1000000, 1100000 }, uploadedBytes);
            // A value between 0% and 100% shows the row changes during the upload, not only at its
            // end.
            Assert.Contains(percents, percent => percent != "0%" && percent != "100%");
            Assert.All(_agent.Files(uploadId), file => Assert.Equal(file.md5, file.calculated_md5));
            _agent.WaitIdle();
        }

        [Fact]
        public void Upload_OfALetterLeftHalfMovedKeepsItsFilesAndReportsTheFailedMoveOnly()
        {
            // an agent stopped while it moved the files: file0.bin is Upload/{id}/0.tmp already, file1.bin is still in Prepare/{id}
            var uploadId = _agent.QueueLetter("Half moved letter", new[] { 2000, 1000 });
            var uploadDir = Directory.CreateDirectory(FileUtilities.GetSend6UploadDir() + uploadId).FullName;
            // Only file0.bin is moved; file1.bin stays in Prepare/{id}.
            File.Move(FileUtilities.GetSend6PrepareDir() + uploadId + "/file0.bin", uploadDir + "/0.tmp");
            _agent.Reload();

            // The failed move shows a message box that must be closed before the agent goes on.
            _agent.CloseMessageBox();
            AgentFixture.WaitUntil(() => ThreadManagement.CurrentUploadItem == null, 30, "the agent to go on without the letter");
            Assert.True(File.Exists(uploadDir + "/0.tmp"));
            Assert.Null(_agent.ServerLetter(uploadId));

            // The agent leaves both folders, so the test removes them to keep later loads from
            // seeing the letter.
            Directory.Delete(uploadDir, true);
            Directory.Delete(FileUtilities.GetSend6PrepareDir() + uploadId, true);
            _agent.WaitIdle();
        }

        [Fact]
        public void SendLetter_ReachesTheServerHandsTheLinkToOutlookAndStartsTheNextLetter()
        {
            var first = _agent.QueueLetter("First letter", new[] { 2000, 10 }, "password=secret", "conversationIndex=conversation1", "folderEntryId=folder1");
            var second = _agent.QueueLetter("Second letter", new[] { 3000 });
            _agent.Reload();

            AgentFixture.WaitUntil(() => _agent.ServerLetter(second) != null, 90, "the second letter to be sent");
            var letter = _agent.ServerLetter(first);
            // The first letter's record comes earlier in the server output, so the queue order is
            // kept.
            Assert.True(_agent.ServerOutput().IndexOf(letter) < _agent.ServerOutput().IndexOf(_agent.ServerLetter(second)));
            Assert.Contains("\"subject\":\"First letter\",\"recipients\":\"to@example.com\",\"message\":\"Message of First letter\",\"password\":\"secret\"", letter);

            // The download key is read from the server's record to build the expected link.
            var downloadKey = Regex.Match(letter, "\"download_key\":\"([0-9a-f]+)\"").Groups[1].Value;
            Assert.Equal(new[] { "folder1", "https://localhost:18443/file/" + downloadKey, "2" },
                File.ReadAllText(FileUtilities.GetSend6SendDir() + "conversation1").Split('\n').Select(line => line.Trim()));
            Assert.False(Directory.Exists(FileUtilities.GetSend6UploadDir() + first));
            _agent.WaitIdle();
        }

        [Fact]
        public void PauseAndResume_StopsTheUploadAndContinuesFromTheServersBytes()
        {
            var uploadId = _agent.QueueLetter("Paused letter", new[] { 3000000 });
            _agent.Reload();
            AgentFixture.WaitUntil(() => _agent.Files(uploadId)[0].uploaded_bytes > 0, 60, "the upload to begin");

            _agent.Click(_agent.Form, "btnPause");
            // Two seconds let the chunk in flight end; five more with no change show the upload
            // has stopped.
            Thread.Sleep(2000);
            var pausedBytes = _agent.Files(uploadId)[0].uploaded_bytes;
            Thread.Sleep(5000);
            Assert.Equal(pausedBytes, _agent.Files(uploadId)[0].uploaded_bytes);
            Assert.True(pausedBytes < 3000000);

            _agent.Click(_agent.Form, "btnResume");
            AgentFixture.WaitUntil(() => _agent.ServerLetter(uploadId) != null, 90, "the letter to be sent");
            var file = _agent.Files(uploadId)[0];
            // Matching hashes show no bytes were lost or sent twice across the pause.
            Assert.Equal(file.md5, file.calculated_md5);
            _agent.WaitIdle();
        }

        [Fact]
        public void Cancel_DropsAQueuedLetterAndTheOneUploading()
        {
            var current = _agent.QueueLetter("Current letter", new[] { 3000000 });
            var queued = _agent.QueueLetter("Queued letter", new[] { 1000 });
            _agent.Reload();
            // Waits until the first letter is uploading, so the second is only queued when it is
            // cancelled.
            AgentFixture.WaitUntil(() => _agent.Files(current)[0].uploaded_bytes > 0 && _agent.Row(queued) != null, 60, "the first letter uploading");

            _agent.Select(queued);
            _agent.Click(_agent.Form, "btnCancel");
            AgentFixture.WaitUntil(() => !Directory.Exists(FileUtilities.GetSend6PrepareDir() + queued) && _agent.Row(queued) == null, 30, "the queued letter to go");
            Assert.False(File.Exists(FileUtilities.GetSend6TempDir() + queued + ".ini"));

            _agent.Select(current);
            _agent.Click(_agent.Form, "btnCancel");
            AgentFixture.WaitUntil(() => !Directory.Exists(FileUtilities.GetSend6UploadDir() + current) && _agent.Row(current) == null, 30, "the current letter to go");

            _agent.WaitIdle();
            Assert.Null(_agent.ServerLetter(current));
            Assert.Null(_agent.ServerLetter(queued));
        }

        [Fact]
        public void WrongPassword_EndsInTheAuthorizationMessage()
        {
            var uploadId = _agent.QueueLetter("Wrong password letter", new[] { 1000 });
            // Restored in finally, so a failed assert does not leave the shared account wrong for
            // later tests.
            _agent.SaveAccount("wrong password");
            try
            {
                _agent.Reload();
                Assert.Equal("Authorization failed.", _agent.CloseMessageBox());
                // EvLoading not set counts as the load having ended; WaitOne(0) polls without
                // blocking.
                AgentFixture.WaitUntil(() => !ThreadManagement.EvLoading.WaitOne(0), 30, "the load to end");
            }
            finally
            {
                _agent.SaveAccount();
            }

            // With the right password back, a new load must send the letter left in the queue.
            _agent.Reload();
            _agent.WaitIdle();
            Assert.NotNull(_agent.ServerLetter(uploadId));
        }

        private int RunSecondAgent(string arguments)
        {
            // The path is quoted so spaces in BinDir do not split it.
            using (var second = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(_agent.BinDir, "TelteRio.exe") + "\" " + arguments) { UseShellExecute = false }))
            {
                // A second agent that has not exited within 30 s fails the test.
                Assert.True(second.WaitForExit(30000));
                return second.ExitCode;
            }
        }
    }
}
