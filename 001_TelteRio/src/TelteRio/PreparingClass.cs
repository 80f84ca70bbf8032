/*
 * Gets the current upload ready to send and reports progress through three static events. When the
 * upload folder has no info.ini yet, PrepareUpload prepares from scratch: it moves the prepared
 * files into the upload folder as numbered .tmp files and copies in the temp .ini and .content
 * files. When info.ini already exists, it treats the upload as a resume. Both paths that reach the
 * end raise PrepareFinish and return true. Every false return clears CurrentUploadItem, except
 * when the sender info still has to be fetched. Pausing is honoured through
 * ThreadManagement.PauseEvent and cancellation through CancelEvent.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Elvivio;
using ZalveRa;
using log4net;

namespace TelteRio
{
	public static class PreparingClass
	{
		private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");

		public delegate void PrepareStartEventHandler();

		/// <summary>
		/// Raised before a fresh preparation starts.
		/// </summary>
		public static event PrepareStartEventHandler PrepareStart;

		public delegate void PrepareFinishEventHandler();

		/// <summary>
		/// Raised when the upload folder is ready, on both fresh and resumed uploads.
		/// </summary>
		public static event PrepareFinishEventHandler PrepareFinish;

		public delegate void ResumeUploadEventHandler();

        /// <summary>
        /// Raised instead of PrepareStart when info.ini shows that preparation already finished.
        /// </summary>
        public static event ResumeUploadEventHandler ResumeUpload;

		public static bool PrepareUpload()
		{
			// With no email, the sender info is requested and false is returned, leaving
			// CurrentUploadItem set.
			if (string.IsNullOrEmpty(Send6Lib.ObjSend6Info.Email))
			{
				Send6Lib.GetSend6Info();

				return false;
			}

			var guid = ThreadManagement.CurrentUploadItem.UploadId;			

			Log.Debug("Start upload:" + guid);

			// Kiem tra xem lan truoc da ket thuc chua
			if (!Directory.Exists(FileUtilities.GetSend6UploadDir() + guid) || !File.Exists(FileUtilities.GetSend6UploadDir() + guid + "/info.ini"))
			{
				PrepareStart();
                Log.Debug("Preparing Upload " + guid);

				// Blocks for as long as the upload is paused.
				ThreadManagement.PauseEvent.WaitOne(Timeout.Infinite);

                if (!DoPrepareUpload())
				{
					ThreadManagement.CurrentUploadItem = null;

					return false;
				}

				// WaitOne(0) only tests the flag. On cancel, the prepare, upload and temp data are
				// removed and TransferStoppedEvent is signalled. CancelEvent is then reset so that
				// later uploads are not treated as cancelled.
				if (ThreadManagement.CancelEvent.WaitOne(0))
				{
					Log.Debug("Stop upload as cancelled by user: " + guid);

					FileUtilities.DeleteDirectory(FileUtilities.GetSend6PrepareDir() + guid);
					FileUtilities.DeleteDirectory(FileUtilities.GetSend6UploadDir() + guid);
					FileUtilities.DeleteFile(FileUtilities.GetSend6TempDir() + guid + ".ini");

					ThreadManagement.CurrentUploadItem = null;

					ThreadManagement.TransferStoppedEvent.Set();

					ThreadManagement.CancelEvent.Reset();

					return false;
				}

				// move all info
				try
				{
					// The presence of info.ini sends later calls into the resume branch, so a
					// failed copy aborts the upload and clears the item.
					File.Copy(FileUtilities.GetSend6TempDir() + guid + ".ini", FileUtilities.GetSend6UploadDir() + guid + "/info.ini");
					File.Delete(FileUtilities.GetSend6TempDir() + guid + ".ini");

					Log.Debug("Kill " + FileUtilities.GetSend6TempDir() + guid + ".ini");
				}
				catch (Exception ex)
				{
					Log.Error(ex);

					MessageBox.Show(ex.Message, SystemParam.MessageTitle);

					ThreadManagement.CurrentUploadItem = null;

					return false;
				}

				try
				{
					// A failed .content copy is only logged; preparation still counts as done.
					File.Copy(FileUtilities.GetSend6TempDir() + guid + ".content", FileUtilities.GetSend6UploadDir() + guid + "/content.content");
					File.Delete(FileUtilities.GetSend6TempDir() + guid + ".content");
                    
					Log.Debug("Kill " + FileUtilities.GetSend6TempDir() + guid + ".content");
				}
				catch (Exception ex)
				{
					Log.Error(ex);
				}
			}
			else
			{//resume
				ResumeUpload();
                Log.Debug("Resume Upload " + guid);
            }

			// start upload
            Log.Debug("Start upload to server: " + guid);

            PrepareFinish();

            return true;
        }

        /// <summary>
        /// Moves the prepared files into the upload folder in name order as 0.tmp, 1.tmp and so on;
        /// for example, a.jpg and b.png become 0.tmp and 1.tmp. It then saves the file count and
        /// size to the temp .ini. Any failure shows a message box and returns false.
        /// </summary>
        private static bool DoPrepareUpload()
		{
			Log.Debug("DoPrepareUpload");

			var sourceDirectory = FileUtilities.GetSend6PrepareDir() + ThreadManagement.CurrentUploadItem.UploadId;
			var targetDirectory = FileUtilities.GetSend6UploadDir() + ThreadManagement.CurrentUploadItem.UploadId;

			if (!Directory.Exists(sourceDirectory))
			{
				MessageBox.Show("Could not find prepare folder " + ThreadManagement.CurrentUploadItem.UploadId, SystemParam.MessageTitle);					
				
				return false;
			}

			// The size is measured before the files leave the source folder.
			var tmpSize = FileUtilities.GetFolderSize(sourceDirectory);

			var fileIni = FileUtilities.GetSend6TempDir() + ThreadManagement.CurrentUploadItem.UploadId + ".ini";

			Directory.CreateDirectory(targetDirectory);


			try
			{
				var i = 0;

				if (Directory.Exists(sourceDirectory))
				{
					foreach (var fileInfo in new DirectoryInfo(sourceDirectory).GetFiles().OrderBy(f => f.Name))
					{
						// Pausing halts the move between files.
						ThreadManagement.PauseEvent.WaitOne(Timeout.Infinite);

						File.Move(fileInfo.FullName, FileUtilities.GetSend6UploadDir() + ThreadManagement.CurrentUploadItem.UploadId + "/" + i + ".tmp");
						
						i++;
					}
				}

				// After the loop, i equals the number of files moved.
				FileUtilities.SaveTextFile(fileIni, "nFile=" + i);
				FileUtilities.DeleteDirectory(sourceDirectory);
				FileUtilities.SaveTextFile(fileIni, "Size=" + tmpSize);
			}
			catch (Exception ex)
			{
				Log.Error(ex);							
    
				MessageBox.Show(ex.Message, SystemParam.MessageTitle);

				return false;
			}

			return true;
		}
    }
}
