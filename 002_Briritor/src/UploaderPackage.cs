/*
 * Talks to an upload API under one fixed path. Init registers the files (name, size, md5) and
 * returns an upload id, GetState fetches per-file progress for that id, GetUploadedSize adds that
 * progress up, and GetUploadObject prepares the request for one chunk. Each request comes from
 * Common, gets its path and parameters, runs blocking, and has its XML body deserialized.
 * Transport failures and server-reported errors are rethrown as plain exceptions. Init must run
 * first, since its id feeds the other calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using log4net;
using System.Globalization;

namespace ZalveRa
{
    public static class UploaderPackage
    {
        #region [Implementation]

        private const string PackagePath = "/client/call_api/uploader/";


        /// <summary>Set initial data about uploaded files and check user account space</summary>
        /// <returns>Unique upload id which will be used to continue uploading files</returns>
        /// <exception cref="UploadLib.UploadServerUnavailableException">API server temporary unavailable</exception>
        /// <exception cref="UploadLib.UploadOperationCanceledException">Upload operation has been canceled by user</exception>
        /// <exception cref="Exception">Various upload pipeline related errors</exception>
        public static string Init(List<FileToSend> filesToSend)
        {
            // Sorting by name fixes the index each file gets, so files "b" and "a" become files[0]
            // = "a" and files[1] = "b". ToList makes a new list, so the caller's list keeps its
            // order.
            filesToSend = filesToSend.OrderBy(o => o.Name).ToList();
            UploadLib.Upload up = Common.GetUploadObject(true);
            up.Path = PackagePath + "init";

            for (int i = 0; i < filesToSend.Count; i++)
            {
                // Each file becomes three form fields, such as files[0][name], files[0][size] and
                // files[0][md5]. The invariant culture keeps the index in plain digits.
                up.AddParam("files[" + i.ToString(CultureInfo.InvariantCulture) + "][name]", filesToSend[i].Name);
                up.AddParam("files[" + i.ToString(CultureInfo.InvariantCulture) + "][size]", filesToSend[i].Size.ToString());
                up.AddParam("files[" + i.ToString(CultureInfo.InvariantCulture) + "][md5]", filesToSend[i].Md5);
            }

            // A false result means the request itself failed, and LastErrorText carries the
            // reason.
            if (!up.BlockingUpload())
            {
                //Что-то пошло не так
                Log.Error("Init() Error-" + up.LastErrorText);
                throw new Exception(up.LastErrorText);
            }

            //Проверить на Exceptions
            CommonResponse cr;
            var xs = new XmlSerializer(typeof(CommonResponse));
            using (XmlReader r = XmlReader.Create(new MemoryStream(up.ResponseBody)))
            {
                try
                {
                    cr = (CommonResponse)xs.Deserialize(r);
                }
                catch 
                {
                    if (up.ResponseBody != null && up.ResponseBody.Length > 0)
                    {
                        // The body is logged as the decimal value of each byte followed by a
                        // space, so the bytes of "<a" appear as "60 97 ".
                        Log.Debug("Error Deserialize init. ResponceBody: " + up.ResponseBody.Aggregate(string.Empty, (current, item) => current + item + " "));
                    }
                    else
                    {
                        Log.Debug("Error Deserialize init. ResponceBody: " + (up.ResponseBody == null ? "ResponseBody is null" : "ResponseBody is empty"));
                    }
                    // A bare throw keeps the original deserialization exception and its stack
                    // trace.
                    throw;
                }
            }

            // Status 1 marks success, and data holds the upload id that the later calls take.
            if (cr.status == 1)
            {
                //Успешно
                return cr.data;
            }
            else
            {
                // Only the first error message is raised. A failure status with no errors returns
                // an empty string rather than throwing, so callers must treat an empty id as a
                // failure.
                if (cr.errors.Length > 0)
                {
                    Log.Error("Init() Error-" + cr.errors[0].message);
                    throw new Exception(cr.errors[0].message);
                }
                else
                {
                    //Неизвестная ошибка
                    return string.Empty;
                }
            }

        }

        public static long GetUploadedSize(string uploadId)
        {
            Int64 res = 0;

            Api_Upload_State uploadState = GetState(uploadId);
            // A response with no data reports zero bytes instead of failing.
            if (uploadState.data == null) 
                return res;
            // Only the first data entry is summed, so files showing 100 and 250 uploaded bytes
            // give 350.
            for (int j = 0; j < uploadState.data[0].files.Length; j++)
            {
                res += uploadState.data[0].files[j].uploaded_bytes;
            }
            
            return res;
        }

        /// <summary> Returns information about state uploading files </summary>
        /// <param name="uploadId"> Unique identifier </param>
        /// <exception cref="UploadLib.UploadServerUnavailableException">API server temporary unavailable</exception>
        /// <exception cref="UploadLib.UploadOperationCanceledException">Upload operation has been canceled by user</exception>
        /// <exception cref="Exception">Various upload pipeline related errors</exception>
        public static Api_Upload_State GetState(string uploadId)
        {
            Api_Upload_State uploadState;

            UploadLib.Upload up = Common.GetUploadObject(false);
            up.Path = PackagePath + "get_state";
            //Параметры
            up.AddParam("upload_id", uploadId);

            if (!up.BlockingUpload())
            {
                //Что-то пошло не так
                Log.Error("GetState() Error-" + up.LastErrorText);
                throw new Exception(up.LastErrorText);
            }

            //Проверить на Exceptions
            var xs = new XmlSerializer(typeof(Api_Upload_State));
            using (XmlReader r = XmlReader.Create(new MemoryStream(up.ResponseBody)))
            {
                try
                {
                    uploadState = (Api_Upload_State) xs.Deserialize(r);
                }
                catch 
                {
                    if (up.ResponseBody != null && up.ResponseBody.Length > 0)
                    {

                        Log.Debug("Error Deserialize get_state. ResponceBody: " + up.ResponseBody.Aggregate(string.Empty, (current, item) => current + item + " "));
                    }
                    else
                    {
                        Log.Debug("Error Deserialize get_state. ResponceBody: " + (up.ResponseBody == null ? "ResponseBody is null" : "ResponseBody is empty"));
                    }
                    throw;
                }
            }

            // Server-reported errors raise the first message. Unlike the transport failure above,
            // this path writes nothing to the log.
            if (uploadState != null && uploadState.HasErrors)
            {
                throw new Exception(uploadState.errors[0].message);
            }
            return uploadState;
        }

        /// <summary>
        /// The request is only built here. The caller runs it and handles the result.
        /// </summary>
        public static UploadLib.Upload GetUploadObject(string uploadId, string fileId, string pathToChunk)
        {
            UploadLib.Upload up = Common.GetUploadObject(false);
            up.Path = PackagePath + "upload";
            up.AddParam("upload_id", uploadId);
            up.AddParam("file_id", fileId);
            // The chunk is attached by file path under the field name "chunk".
            up.AddFileReference("chunk", pathToChunk);
            return up;
        }



        
        /// <summary>
        /// One named logger is shared by every method in the class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");
        #endregion

    }
}
