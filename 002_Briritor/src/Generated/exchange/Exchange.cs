/*
 * Defines request data classes and calls the server's exchange package to send a letter, check
 * whether a batch may be sent, and read back a download key. Each call takes an upload object from
 * Common, sets a path under the package root, adds form parameters, sends it blocking, and
 * deserializes the XML body into a response type. A transport failure or an unparseable body
 * throws. A parsed response with status 1 yields the result. Otherwise the first listed server
 * error is thrown, and an empty or false value is returned when the server lists none.
 */
namespace ZalveRa
{
    using System.Xml.Serialization;
    using System;
    using System.Linq;
    using System.IO;
    using System.Diagnostics;
    using System.Xml;
    using UploadLib;

    /// <summary>
    /// Информация для отправки данных
    /// </summary>
    public class FileToSend
    {
        /// <summary>
        /// Путь отправки
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Имя файла
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Размер файла
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// Md5 сумма файла
        /// </summary>
        public string Md5 { get; set; }
    }

    /// <summary>
    /// Письмо с данными для доставки в Briritor
    /// </summary>
    public class Letter
    {
        /// <summary>
        /// Тема письма
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Получатель
        /// </summary>
        public string Recipients { get; set; }

        /// <summary>
        /// Сообщение
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Пароль
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Ограничение числа скачиваний
        /// </summary>
        public string DownloadsLimit { get; set; }

        /// <summary>
        /// Ограничение срока скачивания
        /// </summary>
        public string ExpirationLimit { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public string UploadId { get; set; }
    }

    /// <summary>
    /// The methods here are independent of each other. They share only the package path and the
    /// logger, and keep no state between calls.
    /// </summary>
    public static class ExchangePackage
    {
        /// <summary>
        /// Путь пакета
        /// </summary>
        private const string PackagePath = "/client/call_api/exchange/";

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("DefaultLogger");

        /// <summary>
        /// Отправка данных
        /// </summary>
        /// <param name="letterToSend">Данные для отправки</param>
        /// <returns>Ответ сервера</returns>
        /// <exception cref="Exception">Если отправка данных неуспешна кидается исключение</exception>
        public static string Send(Letter letterToSend)
        {
            // Send -> Common.GetUploadObject() -> Common.ClientLogin() -> ...
            // Created in Common
            Upload upload = Common.GetUploadObject();
            upload.Path = PackagePath + "send";

            // Each Letter field is sent under its own form name, with its value passed as the
            // Letter holds it and no checks made here.
            upload.AddParam("subject", letterToSend.Subject);
            upload.AddParam("recipients", letterToSend.Recipients);
            upload.AddParam("message", letterToSend.Message);
            upload.AddParam("password", letterToSend.Password);
            upload.AddParam("downloads_limit", letterToSend.DownloadsLimit);
            upload.AddParam("expiration_limit", letterToSend.ExpirationLimit);
            upload.AddParam("upload_id", letterToSend.UploadId);
            // suppress_mail is always sent as "true", whatever the Letter holds.
            upload.AddParam("suppress_mail", "true");

            if (!upload.BlockingUpload())
            {
                Log.Error("Send() Error-" + upload.LastErrorText);
                throw new Exception(upload.LastErrorText);
            }

            // Deserialization succeeds only if the XML root matches what the Send type expects.
            // Any other shape throws inside the try below.
            XmlSerializer ser = new XmlSerializer(typeof(Send));
            Send ret;
            using (var reader = XmlReader.Create(new MemoryStream(upload.ResponseBody)))
            {
                try
                {
                    ret = (Send)ser.Deserialize(reader);
                }
                catch
                {
                    if (upload.ResponseBody != null && upload.ResponseBody.Length > 0)
                    {
                        // As in GetAccount, the bytes are logged as space-separated decimals and
                        // the parse exception is rethrown.
                        Log.Debug("Error Deserialize send. ResponceBody: " + upload.ResponseBody.Aggregate(string.Empty, (current, item) => current + (item + " ")));
                    }
                    else
                    {
                        Log.Debug("Error Deserialize send. ResponceBody: " + ((upload.ResponseBody == null) ? "ResponseBody is null" : "ResponseBody is empty"));
                    }

                    throw;
                }
            }

            // Success needs status 1 and at least one data entry. Only the first entry's Data
            // string is returned, and any further entries are ignored.
            if (ret.status == 1 && ret.data != null && ret.data.Length > 0)
            {
                return ret.data[0].Data;
            }
            else if (ret.errors.Length > 0)
            {
                // Only the first server error message is logged and thrown. If no errors are
                // listed, the method falls through to an empty string. For example, status 1 with
                // an empty data array and no errors returns "".
                Log.Error("Send() Error-" + ret.errors[0].message);
                throw new Exception(ret.errors[0].message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Проверка возможности отправки
        /// </summary>
        /// <param name="numFiles">Количество файлов</param>
        /// <param name="totalSize">Итоговый размер</param>
        /// <returns>Доступность</returns>
        /// <exception cref="Exception">Если проверка возможности отправки неуспешна кидается исключение</exception>
        public static bool IsAbleToSend(string numFiles, string totalSize)
        {
            Upload upload = Common.GetUploadObject();
            upload.Path = PackagePath + "is_able_to_send";

            // Both counts are passed as strings, so their format is whatever the caller supplies.
            upload.AddParam("number_of_files", numFiles);
            upload.AddParam("total_size", totalSize);

            if (!upload.BlockingUpload())
            {
                // Log lines from this method carry the "Send()" prefix, the same as Send, so both
                // methods' entries share one search key.
                Log.Error("Send() Error-" + upload.LastErrorText);
                throw new Exception(upload.LastErrorText);
            }
            

            XmlSerializer ser = new XmlSerializer(typeof(CommonResponse));
            CommonResponse ret;
            using (var reader = XmlReader.Create(new MemoryStream(upload.ResponseBody)))
            {
                try
                {
                    ret = (CommonResponse)ser.Deserialize(reader);
                }
                catch
                {
                    if (upload.ResponseBody != null && upload.ResponseBody.Length > 0)
                    {
                        Log.Debug("Error Deserialize is_able_to_send. ResponceBody: " + upload.ResponseBody.Aggregate(string.Empty, (current, item) => current + (item + " ")));
                    }
                    else
                    {
                        Log.Debug("Error Deserialize is_able_to_send. ResponceBody: " + ((upload.ResponseBody == null) ? "ResponseBody is null" : "ResponseBody is empty"));
                    }

                    throw;
                }
            }

            if (ret.status == 1)
            {
                // With status 1 the answer is true only when data is exactly the string "1". For
                // example, "0", "true" or " 1" all give false.
                return ret.data == "1";
            }
            else if (ret.errors.Length > 0)
            {
                Log.Error("Send() Error-" + ret.errors[0].message);
                throw new Exception(ret.errors[0].message);
            }

            // A status other than 1 with no listed errors is read as not able to send.
            return false;
        }

        /// <summary>
        /// Получение key для скачивания данных
        /// </summary>
        /// <param name="sentFileId">ID отправленного файла</param>
        /// <returns>Key для скачивания</returns>
        /// <exception cref="Exception">Если получение KEY неуспешно кидается исключение</exception>
        public static string GetDownloadKey(string sentFileId)
        {
            Upload upload = Common.GetUploadObject();
            upload.Path = PackagePath + "get_sent_files";

            // A null or empty id leaves the sent_file_ids parameter out of the request instead of
            // sending it blank.
            if (!string.IsNullOrEmpty(sentFileId))
            {
                upload.AddParam("sent_file_ids", sentFileId);
            }

            if (!upload.BlockingUpload())
            {
                Log.Error("Send() Error-" + upload.LastErrorText);
                throw new Exception(upload.LastErrorText);
            }

            XmlSerializer ser = new XmlSerializer(typeof(SentFiles));
            SentFiles ret;
            using (var reader = XmlReader.Create(new MemoryStream(upload.ResponseBody)))
            {
                try
                {
                    ret = (SentFiles)ser.Deserialize(reader);
                }
                catch
                {
                    if (upload.ResponseBody != null && upload.ResponseBody.Length > 0)
                    {
                        Log.Debug("Error Deserialize get_sent_files. ResponceBody: " + upload.ResponseBody.Aggregate(string.Empty, (current, item) => current + (item + " ")));
                    }
                    else
                    {
                        Log.Debug("Error Deserialize get_sent_files. ResponceBody: " + ((upload.ResponseBody == null) ? "ResponseBody is null" : "ResponseBody is empty"));
                    }

                    throw;
                }
            }

            // The key is read from the first sent file's first recipient. Each level of that chain
            // (data, Data, recipients, stdClass) is checked for null or emptiness before indexing,
            // and an empty key counts as missing. A failure at any level falls through to the
            // error branch.
            if (ret.status == 1 && ret.data != null && ret.data.Data != null && ret.data.Data.Length > 0
                && ret.data.Data[0].recipients != null && ret.data.Data[0].recipients.Length > 0
                && ret.data.Data[0].recipients[0].stdClass != null && !string.IsNullOrEmpty(ret.data.Data[0].recipients[0].stdClass.common_download_key))
            {
                return ret.data.Data[0].recipients[0].stdClass.common_download_key;
            }
            else if (ret.errors.Length > 0)
            {
                // Only the first server error is logged, with the shared "Send()" prefix, and
                // thrown.
                Log.Error("Send() Error-" + ret.errors[0].message);
                throw new Exception(ret.errors[0].message);
            }

            // A missing key with no listed errors yields an empty string. The same value results
            // when the key itself is empty, so callers see both cases alike.
            return string.Empty;
        }
    }
}
