/*
 * Drives one upload entry through a MultipleUploadClass. DoStart resets interrupted temp files in
 * the entry's folder and starts the uploader. UploadNext feeds pending .tmp files to it while
 * fewer than _maxConnection uploads run. UpdateStatus turns its byte counters into percent, speed
 * and remaining time for ThreadManagement.CurrentUploadItem. IsCompleted and IsError report the
 * outcome, and SendLetter and GetDownloadLink finish the entry. DoStart must run first, since the
 * other calls use MultipleUpload and EntryId.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using log4net;
using Elvivio;

namespace TelteRio
{
    public class UploadControllerClass
    {
    #region Declaration

        private const int MaxTryCount = 0;
        private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");
        
        /// <summary>
        /// Set by DoStart; until then UpdateStatus returns at once.
        /// </summary>
        private bool _started;
        
        /// <summary>
        /// Cap on concurrent uploads checked by UploadNext; DoStart raises it to the item's
        /// FileCount when positive, and UpdateStatus drops it to 1 on slow, failing transfers.
        /// </summary>
        private int _maxConnection = 1;

        /// <summary>
        /// Start of the current run; UpdateStatus divides this session's bytes by the seconds since
        /// then to get speed.
        /// </summary>
        private DateTime _startTime;
        
        public MultipleUploadClass MultipleUpload;
        public string EntryId;
        
        public string CurrentStatus;
        public long Speed;

        #endregion

        #region Upload

        public void DoStart(UploadItem item)
        {
            MultipleUpload = new MultipleUploadClass();

            Log.Debug("DoStart - " + item.UploadId);

            // EntryId must be set before ResetTempFile, which builds the folder path from it.
            EntryId = item.UploadId;

            ResetTempFile();
            
            MultipleUpload.initUpload();
            
            _started = true;

            // A FileCount of zero or less keeps the previous limit, which starts at 1.
            if (item.FileCount > 0)
            {
                _maxConnection = item.FileCount;
            }
            
            _startTime = DateTime.Now;
            
        }

        public void StopUpload()
        {
            if (GlobalVars.UseExtendedLog)
            {
                Log.Debug("StopUpload");
            }

            Log.Debug("StopUpload");

            if (MultipleUpload == null)
                return;

            MultipleUpload.StopUpload();

            // Dropping the reference means a later DoStart creates a fresh uploader.
            MultipleUpload = null;
        }

        public void ResetTempFile()
        {
            Log.Debug("ResetTempFile begin");
            
            // Renames each file ending in .tmp~, in all subfolders, back to .tmp so
            // GetNextFileName offers it again; a failed rename is logged and the scan continues.
            foreach (string fileName in Directory.GetFiles(FileUtilities.GetSend6UploadDir() + EntryId, "*.tmp~", SearchOption.AllDirectories))
            {
                if (fileName != ".." && fileName != "." && fileName.EndsWith("~"))
                {
                    if (File.Exists(fileName))
                    {
                        try
                        {
                            File.Move(fileName, fileName.Replace(".tmp~", ".tmp"));
                        }
                        catch (Exception exception)
                        {
                            Log.Error("ResetTempFile Error - ", exception);
                        }
                    }
                }
            }


            Log.Debug("ResetTempFile finished");
        }

        public void UploadNext()
        {
            // Admits at most one more file per call, e.g. 1 running with a cap of 3 adds a second.
            if (MultipleUpload.mNCurrentUpload < _maxConnection)
            {
                MultipleUpload.AddUpload(GetNextFileName());
            }
        }

        private string GetNextFileName()
        {
            foreach (string fileName in Directory.GetFiles(FileUtilities.GetSend6UploadDir() + EntryId, "*.tmp", SearchOption.AllDirectories))
            {
                if (fileName != ".." && fileName != "." && !fileName.EndsWith("~") && !fileName.EndsWith("#"))
                {
                    return fileName;
                }
            }

            // Returned when no pending file remains, and UploadNext passes it on as is.
            return string.Empty;
        }

        public void UpdateStatus()
        {
            if (!_started)
                return;

            try
            {
                MultipleUpload.RescanUpload();

                // Bytes from this session; the item's UploadedInBytes holds what came before, and
                // their sum is clamped to the range 0 to Size.
                long totalBytesUploaded = MultipleUpload.mTotalBytesUploaded + MultipleUpload.mInProgressUpload;

                long uploadedInBytes = ThreadManagement.CurrentUploadItem.UploadedInBytes + totalBytesUploaded;

                if (uploadedInBytes > ThreadManagement.CurrentUploadItem.Size)
                {
                    uploadedInBytes = ThreadManagement.CurrentUploadItem.Size;
                }
                else if (uploadedInBytes < 0)
                {
                    uploadedInBytes = 0;
                }

                // Rounded to whole seconds and raised to at least 1 so the speed division cannot
                // divide by zero.
                long totalTimeInSeconds = (long) Math.Round(DateTime.Now.Subtract(_startTime).TotalSeconds);

                if (totalTimeInSeconds == 0)
                {
                    totalTimeInSeconds = 1;
                }
                
                // Example: Size 10,000,000, earlier 2,000,000 and 3,072,000 session bytes in 10 s
                // give 50 percent, Speed 300 KB/s, and 4,928,000 remaining bytes / 307,200 = 16 s,
                // shown as 00:00:16.
                ThreadManagement.CurrentUploadItem.Percent = Convert.ToInt32(100 * uploadedInBytes / ThreadManagement.CurrentUploadItem.Size);

                Speed = totalBytesUploaded / 1024 / totalTimeInSeconds;

                long remainingBytes = ThreadManagement.CurrentUploadItem.Size - uploadedInBytes;

                // Clamped to 1 so the remaining-time division below stays defined.
                if (Speed == 0)
                {
                    Speed = 1;
                }

                // Below 3 KB/s with any failed upload, later UploadNext calls keep to a single
                // connection.
                if (Speed < 3 && MultipleUpload.mFailedUpload > 0)
                {
                    _maxConnection = 1;
                    Log.Debug("m_MultipleUpload.mTimeOut");
                }

                long remainingTimeInSeconds = remainingBytes / (Speed * 1024);

                var remainingMinutes = Convert.ToInt32(remainingTimeInSeconds / 60);

                remainingTimeInSeconds %= 60;

                // Minutes above 59 carry over into hours inside the TimeSpan.
                var remainingTime = new TimeSpan(0, remainingMinutes, Convert.ToInt32(remainingTimeInSeconds));

                CurrentStatus = remainingTime + " (" + FileUtilities.FileSizeFormat(uploadedInBytes) + " of " + ThreadManagement.CurrentUploadItem.SizeToDisplay + ")";
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }
        }

        public bool IsCompleted()
        {
            // Scans the top folder only, unlike the upload scans; any matching file not ending in
            // # means work remains, and an empty folder counts as done.
            foreach (string fileName in Directory.GetFiles(FileUtilities.GetSend6UploadDir() + EntryId, "*.tmp*"))
            {
                if (fileName != ".." && fileName != "." && fileName != "info.ini" &&
                    !fileName.EndsWith("#"))
                {
                    return false;
                }
            }

            return true;
        }

        public bool IsError()
        {
            return MultipleUpload.mFailedUpload > 0;
        }

        public MailItem SendLetter()
        {
            Log.Debug("SendLetter start");

            // Reads from the folder of ThreadManagement.CurrentUploadItem rather than from
            // EntryId.
            string infoContentString = FileUtilities.ReadTextFile(FileUtilities.GetSend6UploadDir() + ThreadManagement.CurrentUploadItem.UploadId + "/info.ini");
            Hashtable infoObj = Send6Web.ParseInfo(infoContentString);

            var letter = new ZalveRa.Letter();
            letter.UploadId = ThreadManagement.CurrentUploadItem.UploadId;

            // A missing subject or password keeps the Letter's default, while a missing recipient
            // list becomes an empty string.
            if (infoObj["subject"] != null)
            {
                letter.Subject = infoObj["subject"].ToString();
            }

            letter.Recipients = infoObj["to"] != null ? infoObj["to"].ToString() : string.Empty;
            
            if (infoObj["password"] != null)
            {
                letter.Password = infoObj["password"].ToString();
            }

            letter.Message = FileUtilities.ReadTextFile(FileUtilities.GetSend6UploadDir() + ThreadManagement.CurrentUploadItem.UploadId + "/content.content");
            letter.DownloadsLimit = Send6Lib.ObjSend6Info.DownloadsLimit;
            letter.ExpirationLimit = Send6Lib.ObjSend6Info.ExpirationLimit;

            // The id returned here goes into the MailItem and can later be passed to
            // GetDownloadLink.
            string sentFilesId = ZalveRa.ExchangePackage.Send(letter);

            string conversationIndex = string.Empty;
            if (infoObj["conversationIndex"] != null)
            {
                conversationIndex = infoObj["conversationIndex"].ToString();
            }

            string folderEntryId = string.Empty;
            if (infoObj["folderEntryId"] != null)
            {
                folderEntryId = infoObj["folderEntryId"].ToString();
            }

            // FileCount is formatted with the invariant culture so the string does not vary with
            // locale.
            return new MailItem(sentFilesId, conversationIndex, folderEntryId, ThreadManagement.CurrentUploadItem.FileCount.ToString(CultureInfo.InvariantCulture));
        }

        public string GetDownloadLink(string sentFilesId)
        {
            Log.Debug("Get download link start");

            string downloadKey = ZalveRa.ExchangePackage.GetDownloadKey(sentFilesId);

            // A null or empty key yields an empty string instead of a link.
            if (!String.IsNullOrEmpty(downloadKey))
            {
                return "https://" + Send6Lib.ObjSend6Info.Domain + "/file/" + downloadKey;
            }

            return String.Empty;
        }
        
        #endregion
    }
}
