/*
 * Runs the background loop that takes prepared upload items one at a time, drives an
 * UploadControllerClass through their upload, and then sends the letter for each finished upload.
 * Coordination with other threads goes through the wait handles and the current item on
 * ThreadManagement: PauseEvent gates all work, CancelEvent aborts the current item, and
 * EvUploading holds the loop until more files are queued. PreparingClass.PrepareUpload must
 * succeed before a controller is created. Progress, errors and the start and end of each phase are
 * reported through the static events. The running controller lives in a static field that
 * StopUpload clears.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Elvivio;

namespace TelteRio
{
    public static class UploadingClass
    {
        /// <summary>
        /// Shared by all logging in this class, looked up by logger name rather than by type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");

        /// <summary>
        /// Null between items and after StopUpload, which is how the code after the piece loop
        /// tells a finished upload from one that was paused, cancelled or failed.
        /// </summary>
        private static UploadControllerClass _uploadController;
        /// <summary>
        /// Used both to look for a running process by upper-cased name and as the command given to
        /// Process.Start.
        /// </summary>
        private const string Outlook = "OUTLOOK";

        public delegate void UploadStartEventHandler();
        /// <summary>
        /// Raised after DoStart returns; UploadFinish follows a completed transfer, and
        /// SendLetterStart and SendLetterFinish bracket the letter step.
        /// </summary>
        public static event UploadStartEventHandler UploadStart;
        
        public delegate void UploadFinishEventHandler();
        public static event UploadFinishEventHandler UploadFinish;

        public delegate void UploadBeginStopEventHandler();
        public static event UploadBeginStopEventHandler UploadBeginStop;

        public delegate void UploadStopFinishEventHandler();
        public static event UploadStopFinishEventHandler UploadStopFinish;

        /// <summary>
        /// Raised about once a second during an upload with the controller's speed as text, its
        /// status string and the item's percent.
        /// </summary>
        public delegate void UploadProgressEventHandler(string speed, string status, int percent);
        public static event UploadProgressEventHandler UploadProgress;

        public delegate void UploadErrorEventHandler(string errorMsg);
        public static event UploadErrorEventHandler UploadError;

        /// <summary>
        /// Raised for failures during the transfer or letter step, while UploadError carries the
        /// message of an unexpected exception the user chose to keep.
        /// </summary>
        public delegate void UploadCommunicationErrorEventHandler(string errorMsg);
        public static event UploadCommunicationErrorEventHandler UploadCommunicationError;

        public delegate void SendLetterStartEventHandler();
        public static event SendLetterStartEventHandler SendLetterStart;

        public delegate void SendLetterFinishEventHandler();
        public static event SendLetterFinishEventHandler SendLetterFinish;

        /// <summary>
        /// Never returns, so it needs its own thread. Each pass handles at most one item: wait
        /// while paused, handle a pending cancel, wait for queued files, prepare, upload piece by
        /// piece, then send the letter.
        /// </summary>
        public static void ManageUpload()
        {
            
            while (true)
            {
                // Check for pause
                ThreadManagement.PauseEvent.WaitOne(Timeout.Infinite);
                // A cancel seen here arrives while nothing is uploading, so the item named by
                // CancelUploadId is dropped and the loop starts over without creating a
                // controller.
                if (ThreadManagement.CancelEvent.WaitOne(0))
                {
                    // Upload requested to cancel, so set wait handle to non-signaled state
                    ThreadManagement.EvUploading.Reset();
                    ThreadManagement.DeleteUpload(ThreadManagement.CancelUploadId);
                    ThreadManagement.CancelEvent.Reset();
                    continue;
                }

                // If there are no remaining files, wait for more files
                ThreadManagement.EvUploading.WaitOne();

                // On failure EvUploading is cleared, so the next pass blocks until more files are
                // signaled instead of retrying at once.
                if (!PreparingClass.PrepareUpload())
                {
                    ThreadManagement.EvUploading.Reset();
                    continue;
                }
                
                // A fresh controller per item; DoStart must run before IsCompleted, UpdateStatus
                // or UploadNext are used.
                _uploadController = new UploadControllerClass();

                try
                {
                    
                    Log.Debug("ManageUpload");

                    _uploadController.DoStart(ThreadManagement.CurrentUploadItem);
                
                    UploadStart.Invoke();

                    // One piece per pass with a one-second sleep at the end, so pause, cancel and
                    // errors are noticed within about a second.
                    while (!_uploadController.IsCompleted())
                    {
                        // A non-signaled PauseEvent means paused; the controller is stopped and
                        // dropped, so the completion block below is skipped and the next pass
                        // waits on PauseEvent.
                        if (!ThreadManagement.PauseEvent.WaitOne(0))
                        {
                            StopUpload();

                            break;
                        }

                        ThreadManagement.EvLoading.WaitOne(0);

                        // Listeners get UploadBeginStop before the controller is stopped and
                        // UploadStopFinish after the item is marked Cancelled; EvLoading is set
                        // only after the item is deleted and the cancel request cleared.
                        if (ThreadManagement.CancelEvent.WaitOne(0))
                        {
                            UploadBeginStop.Invoke();

                            StopUpload();

                            ThreadManagement.CurrentUploadItem.State = UploadState.Cancelled;
                            
                            UploadStopFinish.Invoke();
                            
                            ThreadManagement.EvUploading.Reset();
                            ThreadManagement.DeleteUpload(ThreadManagement.CancelUploadId);
                            ThreadManagement.CancelEvent.Reset();
                            ThreadManagement.EvLoading.Set();
                            
                            break;
                        }

                        // Must run before IsError is checked and before Speed and CurrentStatus
                        // are read for the progress event.
                        _uploadController.UpdateStatus();

                        if (_uploadController.IsError())
                        {
                            StopUpload();

                            UploadCommunicationError.Invoke("Communication error");
                            ThreadManagement.CurrentUploadItem.State = UploadState.Error;
                            ThreadManagement.EvUploading.Reset();

                            break;
                        }

                        // Progress handlers run while LockGrid is held.
                        lock (ThreadManagement.LockGrid)
                        {
                            UploadProgress.Invoke(_uploadController.Speed.ToString(), _uploadController.CurrentStatus, ThreadManagement.CurrentUploadItem.Percent);
                        }

                        // When MultipleUpload.mNUpload is zero the controller's temp file is reset
                        // before the next piece is sent.
                        if (_uploadController.MultipleUpload.mNUpload == 0)
                        {
                            _uploadController.ResetTempFile();

                        }

                        // A failed piece is treated like IsError: the item is marked Error and the
                        // loop ends without a retry.
                        try
                        {
                            _uploadController.UploadNext();
                        }
                        catch (Exception exception)
                        {
                            Log.Error("ManageUpload Error - ", exception);
                            StopUpload();
                            
                            UploadCommunicationError.Invoke("Communication error");
                            ThreadManagement.CurrentUploadItem.State = UploadState.Error;
                            ThreadManagement.EvUploading.Reset();

                            break;
                        }
                        
                        Log.Debug(_uploadController.CurrentStatus + " at speed" + _uploadController.Speed + "KB/s");

                        Thread.Sleep(1000);

                    }

                    // The null check matters: StopUpload on pause, cancel or error clears the
                    // field, so only an upload that ran to completion reaches the letter step.
                    if (_uploadController != null && _uploadController.IsCompleted())
                    {
                        ThreadManagement.CurrentUploadItem.Percent = 100;

                        UploadFinish.Invoke();
                        
                        SendLetterStart.Invoke();

                        try
                        {
                            MailItem mailItem = _uploadController.SendLetter();

                            // SentFileId, ConversationIndex, FolderEntryId and the download link
                            // must all be non-empty for the hand-off file to be written; an empty
                            // one only logs a warning, and the upload folder is still deleted
                            // below.
                            if (!String.IsNullOrEmpty(mailItem.SentFileId))
                            {

                                if (!String.IsNullOrEmpty(mailItem.ConversationIndex) && !String.IsNullOrEmpty(mailItem.FolderEntryId))
                                {
                                    string downloadLink = _uploadController.GetDownloadLink(mailItem.SentFileId);

                                    if (!String.IsNullOrEmpty(downloadLink))
                                    {
                                        string fileName = FileUtilities.GetSend6SendDir() + mailItem.ConversationIndex;

                                        // File named after the conversation index, holding three
                                        // lines: folder entry id, download link, file count.
                                        File.WriteAllText(fileName, mailItem.FolderEntryId + Environment.NewLine + downloadLink + Environment.NewLine + mailItem.CountFiles);

                                        // Upper-casing the process name makes the match
                                        // case-insensitive; the prompt appears only when no
                                        // process named OUTLOOK is running.
                                        if (Process.GetProcesses().All(process => process.ProcessName.ToUpper() != Outlook))
                                        {
                                            if (MessageBox.Show("Outlook needs to be opened to send the email. Open?", SystemParam.MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                            {
                                                try
                                                {
                                                    Process.Start(Outlook);
                                                }
                                                catch (Exception exception)
                                                {
                                                    Log.Error(exception);

                                                    MessageBox.Show("Please run Outlook manually.", SystemParam.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }
                                            }
                                        }

                                    }
                                    else
                                    {
                                        Log.Warn("Download link not returned.");
                                    }
                                }
                                else
                                {
                                    Log.Warn("Conversation index or FolderEntryId not found.");
                                }

                            }
                            else
                            {
                                Log.Warn("Function Send not returned sent_file_id.");
                            }
                        
                            // Runs whether or not the hand-off file was written; the item and
                            // controller are cleared before SendLetterFinish is raised.
                            FileUtilities.DeleteDirectory(FileUtilities.GetSend6UploadDir() + _uploadController.EntryId);

                            _uploadController = null;
                            ThreadManagement.CurrentUploadItem = null;

                            SendLetterFinish.Invoke();
                        }
                        catch (Exception exception)
                        {
                            // The upload itself finished, so the user only chooses between
                            // deleting this letter and keeping it.
                            Log.Error("SendLetter failed", exception);

                            // In the format string {0} is the line break, {1} the exception
                            // message and {2} to {4} the item's date, recipient and subject;
                            // Button2 makes No the default choice.
                            if (MessageBox.Show(String.Format("Error: {1}{0}Letter info:{0}date: {2}; to: {3}; subject: {4}{0}{0}Delete this letter?", Environment.NewLine, exception.Message, 
                                ThreadManagement.CurrentUploadItem.Date, ThreadManagement.CurrentUploadItem.To, ThreadManagement.CurrentUploadItem.Subject)
                                , SystemParam.MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                UploadFinish.Invoke();
                        
                                SendLetterFinish.Invoke();
                            
                                FileUtilities.DeleteDirectory(FileUtilities.GetSend6UploadDir() + _uploadController.EntryId);
                                ThreadManagement.CurrentUploadItem = null;

                                ThreadManagement.EvLoading.Reset();
                            }
                            else
                            {
                                // Keeping the letter stops the controller and leaves
                                // CurrentUploadItem set, so its upload folder is not deleted.
                                StopUpload();
                            
                                UploadCommunicationError.Invoke("Communication error");
                                ThreadManagement.EvUploading.Reset();
                            }
                        
                            // The finally block still runs, so EvUploading is cleared on both
                            // choices.
                            continue;
                        }

                    }

                }
                catch (Exception exception)
                {
                    // Catches failures outside the piece loop's own handling, such as from
                    // DoStart, the start event or the steps before SendLetter.
                    Log.Error("ManageUpload Error - ", exception);
                    
                    if (MessageBox.Show("Error: " + exception.Message + Environment.NewLine + 
                                        String.Format("Letter info: date {0}; to {1}; subject {2}", ThreadManagement.CurrentUploadItem.Date, ThreadManagement.CurrentUploadItem.To, ThreadManagement.CurrentUploadItem.Subject) + Environment.NewLine + 
                                        "Delete this letter?",
                        SystemParam.MessageTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        UploadFinish.Invoke();
                        
                        SendLetterFinish.Invoke();
                        
                        FileUtilities.DeleteDirectory(FileUtilities.GetSend6UploadDir() + _uploadController.EntryId);
                        ThreadManagement.CurrentUploadItem = null;

                        ThreadManagement.EvLoading.Reset();
                    }
                    else
                    {
                        // Declining deletion reports the message through UploadError and keeps the
                        // item and its folder.
                        UploadError.Invoke(exception.Message);
                        Log.Error(exception.Message);
                    }

                }
                finally
                {
                    // Runs after every item whatever the outcome, so the next pass blocks at
                    // EvUploading.WaitOne until more files are signaled.
                    ThreadManagement.EvUploading.Reset();
                }

            }
        }

        /// <summary>
        /// Does nothing when no controller is active, so calling it more than once is harmless.
        /// </summary>
        private static void StopUpload()
        {
            if (_uploadController != null)
            {
                _uploadController.StopUpload();
                _uploadController = null;
            }
        }
    }
}
