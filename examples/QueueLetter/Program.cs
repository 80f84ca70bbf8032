// Plays the Outlook add-in's part: saves the account, checks it, queues a letter in the layout the agent
// reads and launches the agent, all through the shared library's own calls.
// Usage: mono QueueLetter.exe AGENT_EXE EMAIL PASSWORD DOMAIN RECIPIENTS SUBJECT FILE...
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Elvivio;
using Microsoft.Win32;
using ZalveRa;

namespace QueueLetter
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Seven arguments are the minimum: agent path, email, password, domain, recipients,
            // subject and at least one file; fewer prints the usage and returns 1.
            if (args.Length < 7)
            {
                Console.WriteLine("Usage: QueueLetter.exe AGENT_EXE EMAIL PASSWORD DOMAIN RECIPIENTS SUBJECT FILE...");
                return 1;
            }

            Send6Lib.ObjSend6Info.Email = args[1];
            Send6Lib.ObjSend6Info.Password = args[2];
            Send6Lib.ObjSend6Info.Domain = args[3];
            // LoginToSystem takes no credentials as arguments, so they are stored in Send6Lib
            // first.
            Send6Lib.SaveSend6Info();

            var testSettings = new TestSettings();
            try
            {
                // A failing plan test only prints its message, and the run goes on to login either
                // way.
                testSettings.TestPlan(args[1], args[2], args[3]);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.Trim());
            }
            Console.WriteLine("Plan: " + testSettings.Result);

            if (!Send6Web.LoginToSystem(true))
            {
                Console.WriteLine("Login failed");
                return 2;
            }
            Console.WriteLine("Sends used: {0} of {1}", Send6Lib.ObjAccountInfo.UsedSend, Send6Lib.ObjAccountInfo.MaxSend);

            // Every argument from index 6 on is a file, and each gets its size and a lowercase hex
            // MD5.
            var files = args.Skip(6).Select(path => new FileToSend { Path = path, Name = Path.GetFileName(path), Size = new FileInfo(path).Length, Md5 = Md5(path) }).ToList();
            var uploadId = UploaderPackage.Init(files);
            // This 32-digit hex GUID goes into the .ini and names the file in the send directory
            // where the link appears.
            var conversationIndex = Guid.NewGuid().ToString("N");

            // The id returned by Init names the .content text, the .ini and the prepare folder;
            // the temp directory is joined with no separator.
            File.WriteAllText(FileUtilities.GetSend6TempDir() + uploadId + ".content", "Sent with the BririTor Transfer Agent.");
            File.WriteAllLines(FileUtilities.GetSend6TempDir() + uploadId + ".ini", new[]
            {
                "date=" + DateTime.Now, "to=" + args[4], "subject=" + args[5], "filesToSend=" + files.Count, "attachmentcnt=" + files.Count,
                "password=", "conversationIndex=" + conversationIndex, "folderEntryId=Drafts"
            });
            var prepareDir = FileUtilities.GetSend6PrepareDir() + uploadId;
            Directory.CreateDirectory(prepareDir);
            foreach (var file in files)
            {
                // Files are copied under their bare names, so two inputs with the same name make
                // File.Copy throw.
                File.Copy(file.Path, Path.Combine(prepareDir, file.Name));
            }
            Console.WriteLine("Letter {0} queued; the agent writes its download link to {1}", uploadId, FileUtilities.GetSend6SendDir() + conversationIndex);

            using (var regKey = Registry.CurrentUser.CreateSubKey("Software\\BririTorOutlook"))
            {
                // ShowAgent receives no path, so the agent's full path is written to the registry
                // before the launch.
                regKey.SetValue("App", Path.GetFullPath(args[0]));
            }
            AgentLauncher.ShowAgent("now");
            return 0;
        }

        private static string Md5(string path)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                // Bytes AB and 01 become "AB-01" from BitConverter and "ab01" once the dashes are
                // dropped and the case is lowered.
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}
