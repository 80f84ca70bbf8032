/*
 * Central constants for window, file, directory, registry and mutex names, the default server
 * domain and default limits used across the program. The message title and version string are read
 * from the executing assembly's version when the type initialises.
 */
namespace Elvivio
{
    using System;
    using System.Reflection;

    public static class SystemParam
    {
        public const string Send6Agentwindow = "BririTor Transfer Agent";
        public const string AttachmentExt = ".briritor";
        public const string TempRootDir = "BririTor";
        public const string AppDataDirName = "BririTor";
        public const string SettingsFileName = "curent_settings.conf";
        public const string RegistryName = "BririTorOutlook";
        public const string DefaultDomain = "myaccount.briritor.com";
        public const int DefaultTrunkSize = 500000;
        public const string AttachButtonBar = "BririTorAttach";
        public const string AgentButtonTitle = "BririTor Upload Status";
        public const string AppMutexName = "TelteRio";
        /// <summary>
        /// Held as a string to match the string-typed ExpirationLimit field in the settings struct.
        /// </summary>
        public const string ExpirationLimit = "14";
        public static string MessageTitle = "BririTor " + Assembly.GetExecutingAssembly().GetName().Version;
        public static string CurrentAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
}
