/*
 * Checks a domain and credentials against the service and records the account's plan tier in
 * Result. TestPlan logs in with its own cookie client, independent of Common's shared session,
 * then calls get_plan with the cookies from that login and reads the first plan's name. Login
 * transport errors, unparseable replies and a status-0 login set Result and rethrow, while a
 * failed plan request only sets Result to Error. Read Result after TestPlan returns or throws.
 */
namespace ZalveRa
{
    using System.Xml.Serialization;
    using System;
    using UploadLib;
    using System.Linq;
    using System.IO;
    using System.Xml;
    using log4net;


    /// <summary>
    /// Проверка настроек для Briritor
    /// </summary>
    public class TestSettings
    {
        private const string PathPlan = "/client/call_api/common/get_plan";

        private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");

        private string _login;

        private string _password;

        private string _domain;

        /// <summary>
        /// Результат проверки
        /// </summary>
        public enum TestResult
        {
            Error,
            InvalidLogin,
            InvalidServer,
            NotBusiness,
            Business,
            BusinessLite,
            Pro
        }

        /// <summary>
        /// Starts as Error, the enum's first member, and keeps its previous value if the plan reply
        /// fails to parse.
        /// </summary>
        private TestResult _result;

        /// <summary>
        /// Результат проверки
        /// </summary>
        public TestResult Result
        {
            get { return _result; }
        }

        /// <summary>
        /// Проверка плана
        /// </summary>
        /// <param name="login">Логин</param>
        /// <param name="password">Пароль</param>
        /// <param name="domain">Домен</param>
        public void TestPlan(string login, string password, string domain)
        {
            _login = login;
            _password = password;
            _domain = domain;

            CookieAwareWebClient cookieClient = new CookieAwareWebClient();
            cookieClient.QueryString.Add("email", Uri.EscapeDataString(login));
            cookieClient.QueryString.Add("password", Uri.EscapeDataString(password));
            cookieClient.QueryString.Add("format", "xml");

            string ret;
            try
            {
                // A single attempt with no retry; any exception marks the server as invalid before
                // propagating.
                ret = cookieClient.DownloadString("https://" + domain + "/client/login");
            }
            catch
            {
                _result = TestResult.InvalidServer;
                throw;
            }

            XmlSerializer ser = new XmlSerializer(typeof(CommonResponse));
            CommonResponse resp;
            using (StringReader reader = new StringReader(ret))
            {
                try
                {
                    resp = (CommonResponse)ser.Deserialize(reader);
                }
                catch
                {
                    Log.Debug("Error Deserialize (TestPlan). ResponceBody: " + (!string.IsNullOrEmpty(ret) ? ret : "ResponseBody is null"));
                    _result = TestResult.Error;
                    throw;
                }
            }

            // Unlike Common.ClientLogin, success is judged only by status, not by the body text.
            // The exception message is each error message followed by a newline, so errors A and B
            // give "A\nB\n".
            if (resp.status == 0)
            {
                _result = TestResult.InvalidLogin;
                throw new Exception(string.Concat(resp.errors.Select(s => s.message + "\n")));
            }

            Upload upload = new Upload
            {
                HostName = _domain,
                UseSsl = true
            };

            upload.Path = PathPlan;
            // Reuses the cookies from this method's login, so get_plan runs in that session.
            upload.Cookies = cookieClient.CookieContainer;
            upload.AddParam("format", "xml");

            // A failed request sets Error and returns without throwing.
            if (!upload.BlockingUpload())
            {
                _result = TestResult.Error;
                return;
            }

            ser = new XmlSerializer(typeof(Plan));
            Plan result;
            using (var reader = XmlReader.Create(new MemoryStream(upload.ResponseBody)))
            {
                try
                {
                    result = (Plan)ser.Deserialize(reader);
                }
                catch
                {
                    if (upload.ResponseBody != null && upload.ResponseBody.Length > 0)
                    {
                        // Logs the raw bytes as decimal numbers, each followed by a space, so
                        // bytes 60 and 63 log as "60 63 ".
                        Log.Debug("Error Deserialize get_plan (TestSettings). ResponceBody: " + upload.ResponseBody.Aggregate(string.Empty, (current, item) => current + (item + " ")));
                    }
                    else
                    {
                        Log.Debug("Error Deserialize get_plan (TestSettings). ResponceBody: " + ((upload.ResponseBody == null) ? "ResponseBody is null" : "ResponseBody is empty"));
                    }

                    // Result is not updated on this path.
                    throw;
                }
            }

            // Only data[0] is checked, with exact, case-sensitive matches tried in the order Pro,
            // Business, Business Lite. Any other name, such as "business", or an empty data list
            // ends as NotBusiness.
            if (result != null && result.data.Length > 0 && result.data[0].name == "Pro")
            {
                _result = TestResult.Pro;
                return;
            }

            if (result != null && result.data.Length > 0 && result.data[0].name == "Business")
            {
                _result = TestResult.Business;
                return;
            }

            if (result != null && result.data.Length > 0 && result.data[0].name == "Business Lite")
            {
                _result = TestResult.BusinessLite;
                return;
            }

            _result = TestResult.NotBusiness;
        }
    }
}
