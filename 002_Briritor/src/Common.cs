/*
 * Keeps one process-wide login session. SetOptions stores the domain and credentials, and
 * ClientLogin sends them as query parameters to /client/login over HTTPS, keeping the server's
 * cookies when status is 1. GetUploadObject logs in when no cookies are held or a re-login is
 * forced. It then builds an SSL Upload on the domain with those cookies and a format=xml
 * parameter. ResetCookie empties the session, so the next GetUploadObject call logs in again.
 */
namespace ZalveRa
{
    using System;
    using System.Linq;
    using System.Net;
    using System.IO;
    using System.Xml.Serialization;
    using log4net;
    using UploadLib;

    /// <summary>
    /// Класс инициализации API
    /// </summary>
    public static class Common
    {
        private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");
        /// <summary>
        /// Shared by every caller in the process and replaced only by ResetCookie or a successful
        /// ClientLogin. A failed login leaves the previous session in place.
        /// </summary>
        private static CookieContainer _apiCookieContainer = new CookieContainer();

        private static CookieContainer ApiCookieContainer
        {
            get
            {
                return _apiCookieContainer;
            }

            set
            {
                _apiCookieContainer = value;
            }
        }

        /// <summary>
        /// Login and Password must be set by SetOptions before ClientLogin runs, because
        /// Uri.EscapeDataString throws on null.
        /// </summary>
        private static string Login;

        private static string Password;

        private static string Domain;

        /// <summary>
        /// Огбнуление куки
        /// </summary>
        public static void ResetCookie()
        {
            _apiCookieContainer = new CookieContainer();
        }

        /// <summary>
        /// Присвоение значений логина, пароля, опции пользователя, для входа в сервис
        /// </summary>
        /// <param name="domain">Домен</param>
        /// <param name="login">Логин</param>
        /// <param name="password">Пароль</param>
        public static void SetOptions(string domain, string login, string password)
        {
            Login = login;
            Domain = domain;
            Password = password;
        }

        /// <summary>
        /// Вход в систему
        /// </summary>
        /// <returns>Ответ сервера</returns>
        public static CommonResponse ClientLogin()
        {
            CommonResponse resp = new CommonResponse();
            var cookieClient = new CookieAwareWebClient();
            cookieClient.QueryString.Add("email", Uri.EscapeDataString(Login));
            cookieClient.QueryString.Add("password", Uri.EscapeDataString(Password));
            cookieClient.QueryString.Add("format", "xml");

            // This is a process-wide setting that applies to every later ServicePointManager
            // connection, not only this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            string ret;
            // Makes up to 12 attempts. A failure on i = 0..10 waits 500 ms and retries, and a
            // failure on i = 11 returns status 0 with the exception message, so there is about 5.5
            // s of waiting before giving up.
            for (int i = 0;; i++)
            {
                try
                {
                    ret = cookieClient.DownloadString("https://" + Domain + "/client/login");
                    break;
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    if (i > 10)
                    {
                        resp.errors = new[] { new Api_Error { code = string.Empty, message = ex.Message } };
                        resp.status = 0;
                        return resp;
                    }

                    System.Threading.Thread.Sleep(500);
                }
            }

            // Checked on the raw body before parsing; a match returns status 0 without touching
            // the stored cookies.
            if (ret.ToLower().Contains("login+failed"))
            {
                resp.errors = new[] { new Api_Error { code = string.Empty, message = "Login failed" } };
                resp.status = 0;
                return resp;
            }

            XmlSerializer ser = new XmlSerializer(typeof(CommonResponse));
            using (StringReader reader = new StringReader(ret))
            {
                try
                {
                    resp = (CommonResponse)ser.Deserialize(reader);
                }
                catch
                {
                    Log.Debug("Error Deserialize (ClientLogin). ResponceBody: " + (!string.IsNullOrEmpty(ret) ? ret : "ResponseBody is null"));
                    // Rethrown after logging, so a malformed reply surfaces as an exception, while
                    // network failures come back as a status-0 response.
                    throw;
                }
            }

            if (resp.status == 1)
            {
                ApiCookieContainer = cookieClient.CookieContainer;
            }

            return resp;
        }

        /// <summary>
        /// Инициализации upload
        /// </summary>
        /// <param name="clientReLogin">Переход на логин</param>
        /// <returns>Upload.Upload объект</returns>
        /// <exception cref="Exception">Если авторизация неуспешна кидается исключение</exception>
        public static Upload GetUploadObject(bool clientReLogin = false)
        {
            // The non-short-circuit | evaluates both sides; either an empty container or an
            // explicit request triggers ClientLogin.
            if (ApiCookieContainer.Count == 0 | clientReLogin)
            {
                CommonResponse loginResponse = ClientLogin();

                if (loginResponse.errors.Any())
                {
                    // Each error is formatted as message (code) and the results are joined with
                    // \n\r; the failed-login case gives "Login failed ()" because its code is
                    // empty.
                    throw new Exception(string.Join("\n\r", loginResponse.errors.Select(s => string.Format("{0} ({1})", s.message, s.code))));
                }
            }

            Upload up = new Upload
            {
                UseSsl = true,
                HostName = Domain,
                Cookies = ApiCookieContainer
            };

            up.AddParam("format", "xml");

            return up;
        }
    }
}
