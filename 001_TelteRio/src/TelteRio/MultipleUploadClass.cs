/*
 * Uploads files one chunk at a time through up to five parallel Upload slots. AddUpload renames a
 * pending .tmp file to .tmp~ and reads the server's upload state to find the resume offset. It
 * then copies one chunk from that offset into a -chunk.upl file and starts an Upload in the first
 * free slot. RescanUpload is polled to settle finished slots: it parses the XML response, renames
 * the .tmp~ file back to .tmp, deletes the chunk and updates the shared counters. The slot arrays
 * _mUploadList and mFileList share indices, so slot i's chunk path and file id sit at
 * mFileList[i].
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ZalveRa;
using Elvivio;
using log4net;
using UploadLib;
using System.Windows.Forms;

namespace TelteRio
{
    public class MultipleUploadClass
    {
		private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");

		private static readonly ILog Extendedlog = LogManager.GetLogger("ExtendedLogger");

        /// <summary>
        /// Fixed slot count; both slot arrays have this length and every loop runs over indices 0
        /// to 4.
        /// </summary>
        private const int MAX_UPLOAD = 5;

        /// <summary>
        /// Number of slots holding a started upload. AddUpload raises it only after BeginUpload
        /// succeeds, and RescanUpload lowers it when a slot finishes, whether it succeeded or not.
        /// </summary>
        public int mNUpload;

        /// <summary>
        /// Recomputed on each RescanUpload as the number of slots still transferring.
        /// </summary>
        public int mNCurrentUpload;

        /// <summary>
        /// Running sum of the sizes of chunks answered with status 1; neither initUpload nor any
        /// other method here resets it.
        /// </summary>
        public long mTotalBytesUploaded;

        /// <summary>
        /// Bytes sent so far by the slots still transferring, rebuilt from zero on each
        /// RescanUpload.
        /// </summary>
        public long mInProgressUpload;

		/// <summary>
		/// Failure streak: incremented for each failed slot and cleared by any successful slot and
		/// by initUpload.
		/// </summary>
		public int mFailedUpload;        

        /// <summary>
        /// A null entry marks a free slot; a slot is filled in AddUpload and freed in RescanUpload
        /// or StopUpload.
        /// </summary>
        private readonly Upload[] _mUploadList = new Upload[MAX_UPLOAD];

        private readonly ChunkInfo[] mFileList = new ChunkInfo[MAX_UPLOAD];

        /// <summary>
        /// Resets only the active-slot count and the failure streak; the byte totals are kept.
        /// </summary>
        public void initUpload()
        {
            mNUpload = 0;
			mFailedUpload = 0;
        }

		/// <summary>
		/// Returns true only when a chunk upload starts in a free slot. It returns false on an
		/// empty path, a file the server reports as finished, no free slot or a BeginUpload
		/// failure. A failure reading the server state is rethrown as a plain Exception carrying
		/// the same message.
		/// </summary>
		public bool AddUpload(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				return false;				
			}
			
			Log.Debug("AddUpload");
					
			// The ~ suffix marks the file as being sent; RescanUpload renames it back to .tmp once
			// the chunk completes or fails.
			if (filePath.EndsWith(".tmp"))
			{
				var newFileName = filePath.Replace(".tmp", ".tmp~");
				File.Move(filePath, newFileName);
				filePath = newFileName;
			}

			Api_Upload_State uploadState;

			try
			{
				uploadState = UploaderPackage.GetState(ThreadManagement.CurrentUploadItem.UploadId);
			}
			catch (Exception ex)
			{
				Log.Error("Add Upload Error", ex);
				throw new Exception(ex.Message);
			}

			if (uploadState.data == null)
				throw new Exception("Upload Error");

			var fileInfo = new FileInfo(filePath);

			Log.Info(string.Format("FileName: {0}, FileExtension: {1}", fileInfo.Name, fileInfo.Extension));
			// The id is the name without its extension. For example, 3.tmp~ has Extension .tmp~,
			// so Substring(0, 1) gives "3" and fileId 3, which then indexes files in the server
			// state.
			var fileId = Convert.ToInt16(fileInfo.Name.Substring(0, fileInfo.Name.IndexOf(fileInfo.Extension)));

			// The server already has the whole file, so the local copy is deleted. The read-only
			// flag is cleared first, because FileInfo.Delete throws on read-only files.
			if (uploadState.data[0].files[fileId].is_finished == 1)
			{
				if (fileInfo.IsReadOnly)
				{
					File.SetAttributes(filePath, FileAttributes.Normal);
				}

				fileInfo.Delete();

				return false;
			}

			var streamFileToSend = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			var streamFileChunk = new FileStream(FileUtilities.GetSend6UploadDir() + "/" + ThreadManagement.CurrentUploadItem.UploadId + "/" + fileId + "-chunk.upl", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
			int bytesRead = 0;
			const int chunkSize = SystemParam.DefaultTrunkSize;
			var chunkBytes = new byte[chunkSize];

			// Resumes at the server's byte count. A single Read copies at most chunkSize bytes, so
			// each call sends one chunk; for example, uploaded_bytes equal to chunkSize copies the
			// second chunk. If the offset is at or past the end, nothing is read and the chunk
			// file stays empty.
			streamFileToSend.Seek(uploadState.data[0].files[fileId].uploaded_bytes, SeekOrigin.Begin);
			if ((bytesRead = streamFileToSend.Read(chunkBytes, 0, chunkSize)) > 0)
			{
				streamFileChunk.Write(chunkBytes, 0, bytesRead);
			}

			streamFileChunk.Close();
			streamFileToSend.Close();

			// Stream.Name is still readable after Close, so the chunk path is taken from the
			// closed stream.
			var chunkInfo = new ChunkInfo();
			chunkInfo.pathToChunk = streamFileChunk.Name;
			chunkInfo.fileId = fileId.ToString();

			// Takes the first free slot; if all five are busy, the loop ends and the method
			// returns false.
			for (var i = 0; i <= MAX_UPLOAD - 1; i++)
			{
				if (_mUploadList[i] == null)
				{
					mFileList[i] = chunkInfo;
					_mUploadList[i] = UploaderPackage.GetUploadObject(ThreadManagement.CurrentUploadItem.UploadId, fileId.ToString(), streamFileChunk.Name);

					Log.Debug("pathToChunk = " + chunkInfo.pathToChunk);
					Log.Debug("fileId = " + chunkInfo.fileId);

					if (GlobalVars.UseExtendedLog)
					{
						Extendedlog.Debug("*******************AddUpload " + i + "*******************");
					}

					if (!_mUploadList[i].BeginUpload())
					{
						if (GlobalVars.UseExtendedLog)
						{
							Extendedlog.Error("AddUpload Failed. LastErrorText: " + _mUploadList[i].LastErrorText);
						}

						Log.Error("AddUpload Failed. LastErrorText: " + _mUploadList[i].LastErrorText);
						// Frees the slot without touching mNUpload, which only counts uploads that
						// actually started.
						_mUploadList[i] = null;

						return false;
					}

					mNUpload++;

					return true;
				}
			}

			return false;
		}

        /// <summary>
        /// Visits every slot once. Finished slots are settled and freed, while running slots feed
        /// mInProgressUpload and mNCurrentUpload, which are rebuilt from zero here.
        /// </summary>
        public void RescanUpload()
        {
			Log.Debug("RescanUpload begin");
            mNCurrentUpload = 0;
            mInProgressUpload = 0;
            for (var i = 0; i <= MAX_UPLOAD - 1; i++)
            {
                if (_mUploadList[i] != null)
                {
                    if (!_mUploadList[i].UploadInProgress)
                    {
                        var uploadSucessed = false;
                        if (_mUploadList[i].UploadSuccess)
                        {
							Log.Debug("i = " + i);
                            Log.Debug("Upload Success " + mFileList[i].pathToChunk);
                            // ISO-8859-1 maps every byte to one character, so any response body
                            // can be logged as text.
                            Log.Debug("ResponseBody: " + Encoding.GetEncoding("iso-8859-1").GetString(_mUploadList[i].ResponseBody));

							var commonResponseSerializer = new XmlSerializer(typeof(CommonResponse));

							CommonResponse commonResponse;

							// If the body does not deserialize as CommonResponse, it is logged as
							// space-separated decimal byte values and the exception is rethrown,
							// so slots after i are not visited in this scan.
							using (var xmlReader = XmlReader.Create(new MemoryStream(_mUploadList[i].ResponseBody)))
							{
								try
								{
									commonResponse = (CommonResponse) commonResponseSerializer.Deserialize(xmlReader);
								}
								catch
								{
									if (_mUploadList[i].ResponseBody != null && _mUploadList[i].ResponseBody.Length != 0)
									{
										Log.Debug("Error Deserialize (RescanUpload). ResponceBody: " +
										          _mUploadList[i].ResponseBody.Aggregate(string.Empty,
										                                                 (current, item) => current + (item + " ")));
									}
									else
									{
										Log.Debug("Error Deserialize (RescanUpload). ResponceBody: " +
										          ((_mUploadList[i].ResponseBody == null) ? "ResponseBody is null" : "ResponseBody is empty"));										
									}

									throw;	
								}
							}

							// Only status 1 counts as success; any other status logs the first
							// error message and falls through to the failure path below.
							if (commonResponse.status == 1)
                            {
								uploadSucessed = true;
                                
								var fileInfo = new FileInfo(mFileList[i].pathToChunk);
                                  
								// Progress grows by the chunk file's length, which is the number
								// of bytes this chunk carried.
								mTotalBytesUploaded += fileInfo.Length;

								var fileTempName = FileUtilities.GetSend6UploadDir() + ThreadManagement.CurrentUploadItem.UploadId + "/" + mFileList[i].fileId + ".tmp~";

								// Restores the plain .tmp name so AddUpload can take the file
								// again; the next chunk will start at the server's new offset.
								File.Move(fileTempName, fileTempName.Replace(".tmp~", ".tmp"));
								File.Delete(mFileList[i].pathToChunk);
								
								Log.Debug("Finish Upload " + mFileList[i].pathToChunk);

								_mUploadList[i] = null;
								mFailedUpload = 0;
                            }
                            else
                            {
                                Log.Debug("Error " + commonResponse.errors[0].message);

								if (GlobalVars.UseExtendedLog)
								{
									Extendedlog.Debug("Error " + commonResponse.errors[0].message);
								}
                            }
                        }

                        // Transfer errors and statuses other than 1 both end here. The file is
                        // renamed back to .tmp and the chunk is deleted as on success, but no
                        // bytes are counted.
                        if (!uploadSucessed)
                        {
							if (GlobalVars.UseExtendedLog)
							{
								Extendedlog.Error("Failed Upload " + mFileList[i].pathToChunk);
								Extendedlog.Error("LastErrorText: " + _mUploadList[i].LastErrorText);
							}

                            Log.Error("Failed Upload " + mFileList[i]);
                            Log.Error("LastErrorText: " + _mUploadList[i].LastErrorText);                          

							var fileTempName = FileUtilities.GetSend6UploadDir() + ThreadManagement.CurrentUploadItem.UploadId + "/" + mFileList[i].fileId + ".tmp~";
							
							File.Move(fileTempName, fileTempName.Replace(".tmp~", ".tmp"));
							File.Delete(mFileList[i].pathToChunk);

							mFailedUpload++;
                        }

                        // Every finished slot is freed and removed from mNUpload, successful or
                        // not.
                        _mUploadList[i] = null;

                        mNUpload--;
                    }
                    else
                    {
                        // A slot still transferring adds its bytes sent so far and counts as
                        // current.
                        mInProgressUpload += _mUploadList[i].NumBytesSent;
                        mNCurrentUpload++;
                    }
                }
            }  
        }

		/// <summary>
		/// Aborts and frees every busy slot without settling it, so no counters or totals change
		/// here.
		/// </summary>
		public void StopUpload()
		{
			for (var i = 0; i <= MAX_UPLOAD - 1; i++)
			{
				if (_mUploadList[i] != null)
				{
					if (GlobalVars.UseExtendedLog)
					{
						Extendedlog.Debug("Abort Upload " + mFileList[i].pathToChunk);
					}

					Log.Debug("Abort Upload " + mFileList[i].pathToChunk);

					_mUploadList[i].AbortUpload();
					_mUploadList[i] = null;
				}
			}
		}
    }
}
