using System;
using System.IO;
using System.Linq;
using System.Threading;
using ZalveRa;
using Elvivio;
using log4net;

namespace TelteRio
{
	/// <summary>
	/// Rebuilds the upload queue and the grid from the Upload and Prepare folders on disk. It runs
	/// on the load thread that ThreadManagement.Start creates.
	/// </summary>
	public static class LoadingClass
    {
		private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");

    	public delegate void InsertUploadInTableEventHandler(UploadItem item);

        public static event InsertUploadInTableEventHandler InsertUploadInTable;

        public delegate void LoadStartEventHandler();

		public static event LoadStartEventHandler LoadStart;

        public delegate void LoadFinishEventHandler();

        public static event LoadFinishEventHandler LoadFinish;

        /// <summary>
        /// Runs one pass for each time EvLoading is set, and never returns. A Set that arrives
        /// while a pass is running is cleared by the Reset in finally, so it does not cause a
        /// second pass.
        /// </summary>
        public static void LoadUploadQueue()
        {
            while (true)
            {
                // Blocks for as long as uploads are paused.
                ThreadManagement.PauseEvent.WaitOne(Timeout.Infinite);
                ThreadManagement.EvLoading.WaitOne();
                Log.Debug("LoadUploadQueue");
                // LockGrid is held for the whole pass. Monitor locks are re-entrant, so the inner
                // locks on LockGrid from this same thread do not deadlock.
                lock (ThreadManagement.LockGrid)
                {
                    try
                    {
                        // LoadStart, InsertUploadInTable and LoadFinish are invoked without a null
                        // check. A handler must be attached before Start runs, or the pass ends in
                        // the catch below.
                        LoadStart();
                        lock (ThreadManagement.UploadQueue)
                        {
                            // The queue is rebuilt from scratch on every pass. The item being
                            // uploaded is not in it, because UploadManager has already dequeued
                            // it.
                            ThreadManagement.UploadQueue.Clear();
                        }

                        // Oldest folder first, so the queue keeps creation order. Folders in
                        // Upload are queued before folders still in Prepare.
                        var sortedListByCreationTime = from d in new DirectoryInfo(Elvivio.FileUtilities.GetSend6UploadDir()).GetDirectories()
                                                       orderby d.CreationTime
                                                       select d;
                        foreach (var directoryInfo in sortedListByCreationTime)
                        {
                            var guid = directoryInfo.Name;
                            Log.Debug("Checking prepare folder:" + guid);

                            var iniFile = directoryInfo.FullName + "/info.ini";

                            // A folder with neither info.ini nor a matching Prepare folder cannot
                            // be resumed, so it is deleted.
                            if (!File.Exists(iniFile) && !Directory.Exists(Elvivio.FileUtilities.GetSend6PrepareDir() + guid))
                            {
                                Log.Error("Upload Directory is invalid (missing info.ini) " + Elvivio.FileUtilities.GetSend6PrepareDir() + guid);

                                Elvivio.FileUtilities.DeleteDirectory(directoryInfo.FullName);

                                continue;
                            }

                            // its files are still moving from Prepare/: the prepare folder below stands for the letter
                            if (!File.Exists(iniFile))
                                continue;

                            var uploadInfo = Send6Web.ParseInfo(Elvivio.FileUtilities.ReadTextFile(iniFile));

                            // Convert.ToInt64 of a missing (null) Size gives 0, and such a letter
                            // is deleted below.
                            var size = Convert.ToInt64(uploadInfo["Size"]);
                            long uploaded;
                            try
                            {
								// On any failure the user is asked whether to delete the letter.
								// Either way the folder is skipped for this pass. The dialog
								// blocks the pass, with LockGrid held, until it is answered.
								uploaded = UploaderPackage.GetUploadedSize(directoryInfo.Name);
                            }
							catch (Exception ex)
                            {
								Log.Error("LoadUploadQueue Error - ", ex);
                                if (System.Windows.Forms.MessageBox.Show("Error " + ex.Message + Environment.NewLine + string.Format("Letter info: date {0}; to {1}; subject {2}", uploadInfo["date"],
								                                                                                       uploadInfo["to"] ?? string.Empty,
								                                                                                       uploadInfo["subject"] != null ? uploadInfo["subject"].ToString() : string.Empty) +
                                                                             Environment.NewLine + "Delete this letter?", SystemParam.MessageTitle,
								                 System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                                {
									Log.Debug("Delete " + directoryInfo + " because exception error");

									FileUtilities.DeleteDirectory(directoryInfo.FullName);
                                }

								continue;
                            }
                            if (uploaded < 0)
                                uploaded = 0;
                            // Size 0 is turned into 1 so the division below cannot divide by zero.
                            // Both 0 and a real Size of 1 then reach the next branch and are
                            // deleted, whatever uploaded is.
                            if (size == 0)
                                size = 1;
                            if (size == 1)
                            {
                                Log.Debug("Delete " + directoryInfo + " because its totalsize is 0 and uploaded=0");

                                Elvivio.FileUtilities.DeleteDirectory(directoryInfo.FullName);

                                continue;
                            }

                            // Integer percent, e.g. 2,500 of 10,000 bytes gives 25. An uploaded
                            // value above size gives more than 100.
                            var percent = Convert.ToInt32((uploaded * 100) / size);

                            // A null date throws here. A filesToSend above 32767 overflows Int16.
                            // Either one ends the whole pass in the outer catch.
                            var uploadItem = new UploadItem
                                {
                                    Date = uploadInfo["date"].ToString(),
                                    To = (uploadInfo["to"] != null) ? uploadInfo["to"].ToString() : string.Empty,
                                    Size = size,
                                    SizeToDisplay = Elvivio.FileUtilities.FileSizeFormat(size),
                                    UploadedInBytes = uploaded,
                                    Percent = percent,
                                    UploadId = guid,
                                    FileCount = Convert.ToInt16(uploadInfo["filesToSend"])
                                };

                            if (uploadInfo["subject"] != null)
                                uploadItem.Subject = uploadInfo["subject"].ToString();

                            lock (ThreadManagement.LockGrid)
                            {
                                InsertUploadInTable(uploadItem);
                            }

                            UploadItem queuedItem;
                            // Only items added earlier in this pass can match, since the queue was
                            // cleared at the start.
                            lock (ThreadManagement.UploadQueue)
                                queuedItem = ThreadManagement.UploadQueue.SingleOrDefault(wh => wh.UploadId == guid);

                            if (queuedItem == null)
                            {
                            	// Skips the letter that is currently uploading, so it is not
                            	// queued twice.
                            	if (ThreadManagement.CurrentUploadItem == null || ThreadManagement.CurrentUploadItem.UploadId != guid)
                            	{
                            		lock (ThreadManagement.UploadQueue)
                            		{
                            			ThreadManagement.UploadQueue.Enqueue(uploadItem);
                            		}
                            	}
                            }
                        }

                        //prepare
                        Log.Debug("Start checking preparing folder");
                        // Letters still in Prepare. Those already queued from Upload, because
                        // their files were still moving, are skipped below.
                        sortedListByCreationTime = from d in new DirectoryInfo(Elvivio.FileUtilities.GetSend6PrepareDir()).GetDirectories()
                                                   orderby d.CreationTime
                                                   select d;
                        foreach (var directoryInfo in sortedListByCreationTime)
                        {
                            var guid = directoryInfo.Name;

                            UploadItem uploadItemExist;
                            lock (ThreadManagement.UploadQueue)
                                uploadItemExist = ThreadManagement.UploadQueue.SingleOrDefault(wh => wh.UploadId == guid);

                            if (uploadItemExist == null)
                            {
                            	if (ThreadManagement.CurrentUploadItem == null || ThreadManagement.CurrentUploadItem.UploadId != guid)
                            	{
                            		Log.Debug("Checking folder:" + directoryInfo);
                            		var iniTempFile = Elvivio.FileUtilities.GetSend6TempDir() + guid + ".ini";

                            		// Without Temp/<guid>.ini there is no letter data, so the
                            		// Prepare folder is deleted.
                            		if (!File.Exists(iniTempFile))
                            		{
                            			Log.Error("Preparing Directory is invalid (missing guid.ini)" + directoryInfo);

                            			Elvivio.FileUtilities.DeleteDirectory(directoryInfo.FullName);

                            			continue;
                            		}

                            		var uploadInfo = Send6Web.ParseInfo(Elvivio.FileUtilities.ReadTextFile(iniTempFile));

                            		var uploadItem = new UploadItem
                            			{
                            				Date = uploadInfo["date"].ToString(),
                            				To = (uploadInfo["to"] != null) ? uploadInfo["to"].ToString() : string.Empty,
                            				Size = Elvivio.FileUtilities.GetActualFolderSize(guid),
                            				UploadedInBytes = 0,
                            				Percent = 0,
                            				UploadId = guid,
                            				FileCount = Convert.ToInt16(uploadInfo["filesToSend"])
                            			};

                            		if (uploadInfo["subject"] != null)
                            			uploadItem.Subject = uploadInfo["subject"].ToString();

                            		uploadItem.SizeToDisplay = Elvivio.FileUtilities.FileSizeFormat(uploadItem.Size);

                            		// The Uploaded=1 marker makes IsAbleToSend run only until it
                            		// once returns true for this letter.
                            		if (uploadInfo["Uploaded"] == null || uploadInfo["Uploaded"].ToString() != "1")
                            		{
                            			// With no attachmentcnt, the check is made as for one
                            			// file.
                            			var totalFilesCount = uploadInfo.Contains("attachmentcnt") ? uploadInfo["attachmentcnt"].ToString() : "1";

                            			var canSend = false;

                            			try
                            			{
                            				// Any failure becomes "Authorization failed.". That
                            				// ends the whole pass: later folders are not loaded
                            				// and LoadFinish is not raised.
                            				canSend = ExchangePackage.IsAbleToSend(totalFilesCount, uploadItem.Size.ToString());
                            			}
                            			catch
                            			{
                            				throw new Exception("Authorization failed.");
                            			}

                            			if (canSend)
                            			{
                            				Elvivio.FileUtilities.SaveTextFile(iniTempFile, "Uploaded=1");
                            			}
                            		}

                            		// The item is shown and queued whether or not canSend was
                            		// true. Only the marker depends on it.
                            		lock (ThreadManagement.LockGrid)
                            		{
                            			InsertUploadInTable(uploadItem);
                            		}

                            		if (uploadItemExist == null)
                            		{
                            			lock (ThreadManagement.UploadQueue)
                            			{
                            				ThreadManagement.UploadQueue.Enqueue(uploadItem);
                            			}
                            		}
                            	}
                            }
                        }

                        Log.Debug("Finish loading rows");

                        // Raised only when the whole pass completes without an exception.
                        LoadFinish();
                    }
                    catch (Exception exc)
                    {
                        Log.Error("LoadUploadQueue Error - ", exc);
                        System.Windows.Forms.MessageBox.Show(exc.Message, SystemParam.MessageTitle,
                                                             System.Windows.Forms.MessageBoxButtons.OK,
                                                             System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // Reset so the loop waits for the next Set and does not spin.
                        ThreadManagement.EvLoading.Reset();
                    }
                }
            }
        }
    }
}
