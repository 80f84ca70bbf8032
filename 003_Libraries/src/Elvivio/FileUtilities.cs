/*
 * Static file-system helpers for a client that stages work in per-stage folders under the system
 * temp directory. The four stage getters build a path through PrepareFolder and GetTempPath and
 * create the folder on demand, so callers can use the returned path at once. Because that path
 * ends with a slash, HasUploadQueue and GetActualFolderSize append names to it by plain
 * concatenation. Directory creation, deletion, text reading and registry cleanup log their
 * failures and swallow them, while size, checksum and queue scans let I/O exceptions propagate.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Windows.Forms;
using Microsoft.Win32;
using static Elvivio.Send6Lib;
using log4net;

namespace Elvivio
{
    public class FileUtilities
    {
        private const string tempDir = "Temp";
        private const string uploadDir = "Upload";
        private const string prepareDir = "Prepare";
        private const string sendDir = "Send";
        private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");



        static string GetTempPath()
        {
            var currentPath = Path.GetTempPath();
            // An empty temp path falls back to "/", so the stage folders would then sit under the
            // root.
            return currentPath.Length > 0 ? currentPath : "/";

        }

        /// <summary>
        /// With a temp path of "C:\Temp\" and folder "Upload", this yields
        /// "C:\Temp\BririTor/Upload/", ending in a separator.
        /// </summary>
        static string PrepareFolder(string folder) { return GetTempPath() + "BririTor" + string.Format("/{0}/", folder); }

        /// <summary>
        /// Failures are logged, not thrown, so the stage getters still return the path even if the
        /// folder could not be created.
        /// </summary>
        static void CreateDirectory(string folder)
        {
            Log.Debug(string.Format("Start create directory {0}", folder));
            try
            {
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Error when creting : {0}; {1}", folder, ex));
            }
        }

        public static string SettingsFileName
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                    , "BririTor", "curent_settings.conf");
            }
        }

        public static string GetUserDomain()
        {
            // A fixed default domain is used whenever the shared info object holds a null or empty
            // domain.
            if (string.IsNullOrEmpty(ObjSend6Info.Domain))
                return "myaccount.service.example";

            return ObjSend6Info.Domain;
        }

        public static string GetSend6TempDir()
        {
            var temp = PrepareFolder(tempDir);
            CreateDirectory(temp);
            return temp;
        }

        public static string GetSend6UploadDir()
        {
            var temp = PrepareFolder(uploadDir);
            CreateDirectory(temp);
            return temp;
        }

        public static string GetSend6PrepareDir()
        {
            var temp = PrepareFolder(prepareDir);
            CreateDirectory(temp);
            return temp;
        }

        public static string GetSend6SendDir()
        {
            var temp = PrepareFolder(sendDir);
            CreateDirectory(temp);
            return temp;
        }

        /// <summary>
        /// Recurses into every subfolder before adding this folder's own files, so the total covers
        /// the whole tree; a missing folder throws.
        /// </summary>
        public static long GetFolderSize(string strFolder)
        {
            long size = 0;
            string[] dirs = Directory.GetDirectories(strFolder);
            foreach (string Dir in dirs)
            {
                size += GetFolderSize(Dir);
            }
            DirectoryInfo di = new DirectoryInfo(strFolder);
            foreach (FileInfo fi in di.GetFiles())
            {
                size += fi.Length;
            }
            return size;
        }

        /// <summary>
        /// Hashes the file as SHA-256 through a 1,200,000-byte buffer and returns 64 uppercase hex
        /// characters, with the hyphens from BitConverter removed.
        /// </summary>
        public static string GetCheckSum(string filePath)
        {
            using (var bufferedStream = new BufferedStream(File.OpenRead(filePath),
                1200000))
            {
                SHA256Managed sha = new SHA256Managed();
                byte[] checksum = sha.ComputeHash(bufferedStream);

                return BitConverter.ToString(checksum).Replace("-", string.Empty);
            }
        }

        #region Directory

        public static void DeleteDirectory(string dirName)
        {
            Log.Debug("Start deleting directory " + dirName);
            try
            {
                // The true flag removes all contents too; a missing or locked folder is only
                // logged.
                Directory.Delete(dirName, true);
            }
            catch (Exception ex)
            {
                Log.Error("Error when deleteing:" + ex);
            }
        }
        #endregion

        #region File
        public static void DeleteFile(string fileName)
        {
            Log.Debug("Start deleting tmp file " + fileName);
            try
            {
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                Log.Error("Error when tmp file deleteing:" + ex);
            }
        }



        public static string ReadTextFile(string fileName)
        {
            var content = string.Empty;
            try
            {
                // Surrounding whitespace and trailing newlines are trimmed, and a read failure
                // also returns an empty string, so callers cannot tell an empty file from an
                // error.
                content = File.ReadAllText(fileName).Trim();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
            return content;
        }

        /// <summary>
        /// This overload always appends rather than overwriting.
        /// </summary>
        public static void SaveTextFile(string fileName, string content)
        {
            SaveTextFile(fileName, content, true);
        }

        public static void SaveTextFile(string fileName, string content, bool append)
        {
            // Create truncates an existing file, and FileShare.None locks it while writing; errors
            // opening the stream are thrown, while write errors are shown in a message box.
            var fileMode = append ? FileMode.Append : FileMode.Create;
            using (var fs = new FileStream(fileName, fileMode, FileAccess.Write, FileShare.None))
            using (var sw = new StreamWriter(fs))
            {
                try
                {
                    sw.WriteLine(content);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, SystemParam.MessageTitle);
                }
                sw.Close();
            }
        }

        #endregion



        /// <summary>
        /// The comparisons are strict, so exactly 1024 prints "1024 Bytes", while 1536 prints "1.50
        /// KB".
        /// </summary>
        public static string FileSizeFormat(double bytes)
        {
            const double gigaBytes = 1024 * 1024 * 1024;
            const double megaBytes = 1024 * 1024;
            const double kiloBytes = 1024;

            if (bytes > gigaBytes) return (bytes / gigaBytes).ToString("0.00 GB");
            if (bytes > megaBytes) return (bytes / megaBytes).ToString("0.00 MB");
            if (bytes > kiloBytes) return (bytes / kiloBytes).ToString("0.00 KB");

            return bytes + " Bytes";
        }

        /// <summary>
        /// Returns true as soon as any upload subfolder holds an info.ini.
        /// </summary>
        public static bool HasUploadQueue()
        {
            var tempPath = GetSend6TempDir();
            var folders = Directory.GetDirectories(GetSend6UploadDir());
            foreach (var folder in folders)
            {
                if (File.Exists(folder + "/info.ini"))
                    return true;
            }

            // Each prepare folder is kept only if the temp folder holds an .ini with the same
            // name; the first such match returns false and stops the scan, and folders scanned
            // before it are deleted.
            folders = Directory.GetDirectories(GetSend6PrepareDir());
            foreach (var folder in folders)
            {
                // For a prepare folder named "abc", this checks for "abc.ini" directly inside the
                // temp stage folder.
                if (File.Exists(tempPath + Path.GetFileName(folder) + ".ini"))
                    return false;
                DeleteDirectory(folder);
            }
            return false;
        }



        /// <summary>
        /// Counts only the top-level files of the entry's prepare folder; a missing folder gives 0.
        /// </summary>
        public static long GetActualFolderSize(string entryId)
        {
            long size = 0;
            var dir = GetSend6PrepareDir() + entryId;
            if (Directory.Exists(dir))
            {
                DirectoryInfo di = new DirectoryInfo(dir);
                foreach (FileInfo fi in di.GetFiles())
                {
                    // A .briritor file holds a path, and the length of the file at that path is
                    // counted instead of its own; a missing target adds nothing.
                    if (fi.Name.EndsWith(".briritor"))
                    {
                        string path = ReadTextFile(fi.FullName);
                        if (File.Exists(path))
                        {
                            FileInfo fileInfo = new FileInfo(path);
                            size += fileInfo.Length;
                        }
                    }
                    else
                    {
                        size += fi.Length;
                    }
                }
            }
            Log.Debug("actualFolderSize = " + size);
            return size;
        }

        public static void RegistryDeleteValue(RegistryKey key, string name)
        {
            try
            {
                // Passing false stops an exception when the value is absent; any other failure is
                // logged at debug level only.
                key.DeleteValue(name, false);
            }
            catch(Exception ex)
            {
                Log.Debug(string.Format("Error during delete key '{0}' from registry: {1}", name, ex.Message));
            }
        }

    }
}
