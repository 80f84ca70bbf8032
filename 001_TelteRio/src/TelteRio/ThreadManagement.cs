/*
 * Coordinates the upload pipeline through static state shared by three background threads. Start
 * launches the manager, loading and uploading threads and sets EvLoading. UploadManager then polls
 * every five seconds, moves the next UploadItem from UploadQueue into CurrentUploadItem and sets
 * EvUploading. PauseEvent starts signalled; Pause resets it and Resume sets it, so every WaitOne
 * on it blocks while paused. Cancel either sets CancelEvent for the item in progress or removes
 * another item's files and sets EvLoading.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZalveRa;
using Elvivio;

namespace TelteRio
{
    public static class ThreadManagement
    {
        public static readonly ManualResetEvent EvLoading = new ManualResetEvent(false);
        public static readonly ManualResetEvent EvUploading = new ManualResetEvent(false);
        /// <summary>
        /// Starts signalled, meaning not paused, so waiters pass straight through until Pause
        /// resets it.
        /// </summary>
        public static readonly ManualResetEvent PauseEvent = new ManualResetEvent(true);
        /// <summary>
        /// Set by Cancel for the current item; PrepareUpload resets it after handling the cancel.
        /// </summary>
        public static readonly ManualResetEvent CancelEvent = new ManualResetEvent(false);
        public static readonly ManualResetEvent TransferStoppedEvent = new ManualResetEvent(false);

		/// <summary>
		/// Shared by all threads and read without a lock; Pause and UploadManager copy it to a
		/// local before testing it.
		/// </summary>
		public static UploadItem CurrentUploadItem;		

        public static readonly object LockGrid = new object();
        public static readonly Queue<UploadItem> UploadQueue = new Queue<UploadItem>();
        public static string CancelUploadId;

        private static Thread _loadThread;
        private static Thread _uploadThread;
        private static Thread _managerThread;

		/// <summary>
		/// Call to start upload.
		/// </summary>
        public static void Start()
        {
            _managerThread = new Thread(UploadManager) { Name = "ManagerThread", IsBackground = true };
            _managerThread.Start();

            _loadThread = new Thread(LoadingClass.LoadUploadQueue) { Name = "LoadThread", IsBackground = true };
            _loadThread.Start();

            _uploadThread = new Thread(UploadingClass.ManageUpload) { Name = "UploadThread", IsBackground = true };
            _uploadThread.Start();

			EvLoading.Set();
        }

		/// <summary>
		/// To cancel the upload.
		/// </summary>
		/// <param name="cancelUploadGuid"></param>
        public static void Cancel(string cancelUploadGuid)
        {
			CancelUploadId = cancelUploadGuid;

			// Only the active item is stopped through CancelEvent. Any other id has its files
			// removed, and EvLoading is set again.
			if (CurrentUploadItem != null && CancelUploadId == CurrentUploadItem.UploadId)
			{
				CancelEvent.Set();

				return;
			}

			DeleteUpload(CancelUploadId);
			
			EvLoading.Set();
        }

		public static void DeleteUpload(string cancelUploadGuid)
		{
			// With info.ini gone, PrepareUpload no longer takes the resume branch for this id.
			if (Directory.Exists(FileUtilities.GetSend6UploadDir() + cancelUploadGuid) && File.Exists(FileUtilities.GetSend6UploadDir() + cancelUploadGuid + "/info.ini"))
			{
				File.Delete(FileUtilities.GetSend6UploadDir() + cancelUploadGuid + "/info.ini");
			}

			if (Directory.Exists(FileUtilities.GetSend6PrepareDir() + cancelUploadGuid))
			{
				// The .ini files are deleted only while the prepare folder still exists.
				if (File.Exists(FileUtilities.GetSend6PrepareDir() + cancelUploadGuid + ".ini"))
					File.Delete(FileUtilities.GetSend6PrepareDir() + cancelUploadGuid + ".ini");

				if (File.Exists(FileUtilities.GetSend6TempDir() + cancelUploadGuid + ".ini"))
					File.Delete(FileUtilities.GetSend6TempDir() + cancelUploadGuid + ".ini");
			}
		}

        public static void Pause()
        {
            // Reads the shared field once, so the null check and the state change apply to the
            // same item.
            var currentUploadItem = CurrentUploadItem;
            if (currentUploadItem != null)
            {
                PauseEvent.Reset();
                currentUploadItem.State = UploadState.Paused;
            }
        }

        /// <summary>
        /// Refreshes UploadedInBytes from UploaderPackage before releasing PauseEvent, so the shown
        /// progress matches the server's count once transfer continues.
        /// </summary>
        public static void Resume()
        {
			if (CurrentUploadItem != null && !string.IsNullOrEmpty(CurrentUploadItem.UploadId))
			{
				//set uploaded size
				CurrentUploadItem.UploadedInBytes = UploaderPackage.GetUploadedSize(CurrentUploadItem.UploadId);
			}

            PauseEvent.Set();

            if (CurrentUploadItem != null)
            {
                CurrentUploadItem.State = UploadState.Resumed;
            }           
        }

        private static void UploadManager()
        {
            while (true)
            {
                // Blocks while paused, so nothing is dequeued or resumed until Resume sets the
                // event.
                PauseEvent.WaitOne(Timeout.Infinite);
                var currentUploadItem = CurrentUploadItem;
                if (currentUploadItem == null)
                {
                    if (UploadQueue.Count > 0)
                    {
                        // Dequeuing and marking the item InProgress happen together under the
                        // queue lock.
                        lock (UploadQueue)
                        {
                            CurrentUploadItem = UploadQueue.Dequeue();
                            CurrentUploadItem.State = UploadState.InProgress;
                        }
                        EvUploading.Set();
                    }
                }
                else
                {
                    switch (currentUploadItem.State)
                    {
                        // Cancelled clears the current item so a later pass can dequeue the next
                        // one. Error and Paused keep the item as it is. Resumed wakes the uploader
                        // again and marks the item InProgress.
                        case UploadState.Cancelled:
							CurrentUploadItem = null;
                            break;
                        case UploadState.Error:
                            break;
						case UploadState.Paused:
                            break;						
						case UploadState.Resumed:
							EvUploading.Set();
                            currentUploadItem.State = UploadState.InProgress;
                            break;
                    }
                }                
                // Fixed 5000 ms pause per pass, so a newly queued item can wait up to about five
                // seconds before it starts.
                Thread.Sleep(5000);
            }
        }
    }
}
