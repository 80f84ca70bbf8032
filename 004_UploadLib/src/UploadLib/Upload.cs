/*
 * Sends form parameters and files as a POST to the configured host and path using RestSharp.
 * Callers set the host, path, SSL flag and cookies and add entries, then call BlockingUpload to
 * wait for the result, or BeginUpload to stream files from disk in chunks and return at once.
 * During an asynchronous upload, NumBytesSent shows progress, and the completion callback fills in
 * the outcome fields.
 */
namespace UploadLib
{
    using System;
    using System.Collections.Specialized;
    using System.IO;
    using System.Net;
    using System.Threading;

    using RestSharp;

    public class Upload
    {
        /// <summary>
        /// Size in bytes of the buffer for each disk read and stream write, so it sets how often
        /// NumBytesSent moves.
        /// </summary>
        private readonly int _chunkSize;

        /// <summary>
        /// Form field name to value; a repeated name stays under one key, and the indexer returns
        /// its values joined by commas.
        /// </summary>
        private readonly NameValueCollection _uploadParams;

        /// <summary>
        /// Field name to local file path, read when the request is built or written.
        /// </summary>
        private readonly NameValueCollection _uploadFiles;

        private RestRequestAsyncHandle _asyncHandle;

        /// <summary>
        /// Written on the request's writing thread and read by callers, so both sides go through
        /// Interlocked.
        /// </summary>
        private long _numBytesSent;

        public Upload()
        {
            // adjust chunk size to 500, 5000 or 50000 in order to adjust progress reporting granularity
            _chunkSize = 65535;

            _uploadFiles = new NameValueCollection();
            _uploadParams = new NameValueCollection();
        }

        public string LastErrorText { get; private set; }

        public volatile bool UploadInProgress;

        public bool UploadSuccess;

        public CookieContainer Cookies { private get; set; }

        public string HostName { private get; set; }

        public string Path { private get; set; }

        public bool UseSsl { private get; set; }

        public byte[] ResponseBody { get; private set; }

        public long NumBytesSent
        {
            get
            {
                return Interlocked.Read(ref _numBytesSent);
            }
        }

        private string GetUri()
        {
            return (UseSsl ? "https://" : "http://") + HostName;
        }

        public bool BlockingUpload()
        {
            var request = new RestRequest(Path, Method.POST);
            foreach (string key in _uploadParams.Keys)
            {
                request.AddParameter(key, _uploadParams[key]);
            }

            foreach (string key in _uploadFiles.Keys)
            {
                request.AddFile(key, _uploadFiles[key]);
            }

            var client = new RestClient(GetUri()) { CookieContainer = Cookies };
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var resp = client.Execute(request);

            // Only status 200 counts as success; any other status, 201 included, returns false
            // with the client's error message.
            if (resp.StatusCode == HttpStatusCode.OK)
            {
                ResponseBody = resp.RawBytes;
                return true;
            }

            LastErrorText = resp.ErrorMessage;
            return false;
        }

        public bool BeginUpload()
        {
            UploadInProgress = true;
            var client = new RestClient(GetUri()) { CookieContainer = Cookies };
            var request = new RestRequest(Path, Method.POST);

            foreach (string key in _uploadParams.Keys)
            {
                request.AddParameter(key, _uploadParams[key]);
            }
            // A new GUID is added on every call, so each upload carries its own chunk_id.
            request.AddParameter("chunk_id", Guid.NewGuid());

            foreach (string name in _uploadFiles.Keys)
            {
                var fileinfo = new FileInfo(_uploadFiles[name]);
                // The empty array is never sent: ContentLength comes from the file size on disk,
                // and Writer supplies the bytes when the body is written.
                var fileToUpload = FileParameter.Create(name, new byte[0], _uploadFiles[name]);
                fileToUpload.ContentLength = fileinfo.Length;
                fileToUpload.Writer = stream =>
                    {
                        var fs = new FileStream(_uploadFiles[name], FileMode.Open, FileAccess.Read);
                        var buffer = new byte[_chunkSize];
                        long totalBytesRead = 0;

                        try
                        {
                            int bytesRead;
                            while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                totalBytesRead += bytesRead;
                                stream.Write(buffer, 0, bytesRead);
                                // Stores the running total for the file being written, so with
                                // several files the count starts again at each one.
                                Interlocked.Exchange(ref _numBytesSent, totalBytesRead);
                            }
                        }
                        finally
                        {
                            fs.Close();
                        }
                    };
                request.Files.Add(fileToUpload);
            }

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // The callback sets ResponseBody whatever the status and clears UploadInProgress last,
            // so a caller polling that flag sees the other results once it is false.
            _asyncHandle = client.ExecuteAsync(
                request,
                delegate(IRestResponse resp)
                    {
                        ResponseBody = resp.RawBytes;
                        if (resp.StatusCode == HttpStatusCode.OK)
                        {
                            UploadSuccess = true;
                        }
                        else
                        {
                            LastErrorText = resp.ErrorMessage;
                        }
                        UploadInProgress = false;
                    });

            // Always true here; the outcome is read from UploadSuccess after UploadInProgress
            // turns false.
            return true;
        }

        /// <summary>
        /// Call only after BeginUpload, which sets the handle this uses.
        /// </summary>
        public void AbortUpload()
        {
            _asyncHandle.Abort();
        }

        public void AddParam(string name, string value)
        {
            _uploadParams.Add(name, value);
        }

        public void AddFileReference(string name, string fileName)
        {
            _uploadFiles.Add(name, fileName);
        }
    }
}
