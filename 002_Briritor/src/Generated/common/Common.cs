/*
 * Requests the current account from the server's common package and turns the XML reply into an
 * Account object. GetAccount takes an upload object from Common with re-login enabled, sets the
 * path under the package root, sends it blocking, and retries with a reset cookie while the body
 * reads exactly "Not logged in". Transport and parse failures are logged and thrown.
 */
namespace ZalveRa
{
    using System.Xml.Serialization;
    using System;
    using System.Linq;
    using System.Text;
    using System.IO;
    using System.Diagnostics;
    using UploadLib;
    using System.Xml;

    public static class CommonPackage
    {
        /// <summary>
        /// Путь пакета
        /// </summary>
        private const string PackagePath = "/client/call_api/common/";

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("DefaultLogger");

        /// <summary>
        /// Получение аккаунта
        /// </summary>
        /// <returns>Данные об аккаунте</returns>
        /// <exception cref="Exception">Если получение аккаунта неуспешно кидается исключение</exception>
        public static Account GetAccount()
        {
            // The loop has no exit condition and ends only by returning or throwing. Because of
            // the check i > 2, a reply of "Not logged in" is retried at i = 0, 1 and 2, and the
            // fourth such reply (i = 3) throws, so at most four requests are made.
            for (var i = 0; ; i++)
            {
                // A new upload object is fetched on each pass, after any ResetCookie from the
                // previous pass.
                Upload upload = Common.GetUploadObject(clientReLogin: true);
                upload.Path = PackagePath + "get_account";

                // A transport failure is not retried: it is logged and thrown at once with the
                // upload's error text.
                if (!upload.BlockingUpload())
                {
                    Log.Error("GetAccount() Error-" + upload.LastErrorText);
                    throw new Exception(upload.LastErrorText);
                }

                // The body is compared as ASCII text against the exact phrase. Any other body goes
                // on to XML parsing.
                if (Encoding.ASCII.GetString(upload.ResponseBody) == "Not logged in")
                {
                    if (i > 2)
                    {
                        throw new Exception("Authentification failed.");
                    }
                    else
                    {
                        Log.Info("Authentification failed. Try again");
                        Common.ResetCookie();
                        continue;
                    }
                }

                Account ret;

                using (var reader = XmlReader.Create(new MemoryStream(upload.ResponseBody)))
                {
                    try
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(Account));
                        ret = (Account)ser.Deserialize(reader);
                    }
                    catch
                    {
                        if (upload.ResponseBody != null && upload.ResponseBody.Length > 0)
                        {
                            // The raw bytes are logged as decimal values separated by spaces. For
                            // example, "OK" becomes "79 75 ". The original parse exception is then
                            // rethrown unchanged.
                            Log.Debug("Error Deserialize get_account. ResponceBody: " + upload.ResponseBody.Aggregate(string.Empty, (current, item) => current + (item + " ")));
                        }
                        else
                        {
                            Log.Debug("Error Deserialize get_account. ResponceBody: " + ((upload.ResponseBody == null) ? "ResponseBody is null" : "ResponseBody is empty"));
                        }

                        throw;
                    }
                }

                return ret;
            }
        }
    }
}
