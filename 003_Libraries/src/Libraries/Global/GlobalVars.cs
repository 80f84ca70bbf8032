/*
 * Holds static state shared program-wide: the Outlook version and application object, and a
 * logging flag.
 */
namespace Elvivio
{
    using System;
    using System.Configuration;
    using Microsoft.Office.Interop.Outlook;

    public static class GlobalVars
    {
        public static int OutlookVersion;
        public static Microsoft.Office.Interop.Outlook.Application OutlookApp;
        /// <summary>
        /// Read once; a missing setting yields false.
        /// </summary>
        public static readonly bool UseExtendedLog = Convert.ToBoolean(ConfigurationManager.AppSettings.Get("useExtendedLog"));
    }
}
