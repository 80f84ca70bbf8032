namespace ZalveRa
{
    using System.Net;

    /// <summary>
    /// Класс, отвечающий за работу с куками
    /// </summary>
    public class CookieAwareWebClient : WebClient
    {
        /// <summary>
        /// Присвоение куки
        /// </summary>
        public CookieAwareWebClient() : this(new CookieContainer())
        {
        }

        /// <summary>
        /// Each client owns one container, so cookies set by one response are sent with later
        /// requests made through the same instance.
        /// </summary>
        private CookieAwareWebClient(CookieContainer c)
        {
            this.CookieContainer = c;
        }

        /// <summary>
        /// Кука
        /// </summary>
        public CookieContainer CookieContainer { get; set; }

        /// <summary>
        /// Установка кук
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        protected override WebRequest GetWebRequest(System.Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            // Only HTTP requests carry a cookie container; other request types go out without
            // cookies.
            if (request is HttpWebRequest)
            {
                (request as HttpWebRequest).CookieContainer = this.CookieContainer;
            }

            return request;
        }
    }
}
