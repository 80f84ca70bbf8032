/*
 * Holds the shared settings object and account counters, and saves the settings as a protobuf file
 * with the password passed through PasswordProtection. GetSend6Info reads that file when it
 * exists. Otherwise it moves each value from the application's current-user registry key into
 * ObjSend6Info, deletes it from the registry, and calls SaveSend6Info, so later runs take the file
 * path. Load and save both replace Domain with FileUtilities.GetUserDomain() and hand domain,
 * email and password to ZalveRa.Common.SetOptions. ObjSend6Info must already be assigned before
 * SaveSend6Info or the registry path runs, since both write into it rather than creating it.
 */
namespace Elvivio
{
    using System;
    using System.IO;
    using ZalveRa;
    using Microsoft.Win32;
    using ProtoBuf;
    using log4net;

    public static class Send6Lib
    {
        private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");

        /// <summary>
        /// Shared settings instance. GetSend6Info replaces it with the deserialized object when the
        /// settings file exists, and otherwise only fills in fields on the existing one.
        /// </summary>
        public static Send6Info ObjSend6Info;

        /// <summary>
        /// Account counters that Send6Web.LoginToSystem fills from the server's sends_max and
        /// sends_used values.
        /// </summary>
        public static AccountInfo ObjAccountInfo;

        #region Read and write application config

        /// <summary>
        /// Writes ObjSend6Info to the settings file, replacing any earlier file. Null Email and
        /// Password become empty strings first. Any failure, including I/O errors, is logged and
        /// not rethrown.
        /// </summary>
        public static void SaveSend6Info()
        {
            var domain = FileUtilities.GetUserDomain();
            Send6Lib.ObjSend6Info.Domain = domain;
            Send6Lib.ObjSend6Info.Email = Send6Lib.ObjSend6Info.Email ?? string.Empty;
            Send6Lib.ObjSend6Info.Password = Send6Lib.ObjSend6Info.Password ?? string.Empty;
            try
            {
                Log.Info("Trying create or update user settings");
                // Creates the settings folder if it is missing. FileMode.Create then truncates an
                // existing file, so a shorter payload leaves no old bytes behind.
                Directory.CreateDirectory(Path.GetDirectoryName(FileUtilities.SettingsFileName));
                using (var fs = new FileStream(FileUtilities.SettingsFileName, FileMode.Create, FileAccess.Write))
                {
                    var s6 = Send6Lib.ObjSend6Info;
                    // The password goes through PasswordProtection.Protect before serialization,
                    // and GetSend6Info reverses it with Unprotect after reading.
                    s6.Password = PasswordProtection.Protect(Send6Lib.ObjSend6Info.Password);
                    Serializer.Serialize(fs, s6);
                    ZalveRa.Common.SetOptions(domain, Send6Lib.ObjSend6Info.Email, Send6Lib.ObjSend6Info.Password);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error during saving login information in file: ", ex);
            }
        }

        /// <summary>
        /// Loads settings into ObjSend6Info from the settings file if present, else from the
        /// registry as a migration, then defaults MegaBytesLimit. Errors in either path are logged
        /// at debug level and leave whatever had been loaded before the failure.
        /// </summary>
        public static void GetSend6Info()
        {
            if (!File.Exists(FileUtilities.SettingsFileName))
            {
                Log.Info("Trying to open folder in registry, because settings file doesn't exist");
                try
                {
                    // The key is opened writable because each migrated value is deleted after it
                    // is copied. If the key does not exist, nothing is loaded and no settings file
                    // is written, so the next call takes this path again.
                    using (var regKey = Registry.CurrentUser.OpenSubKey("Software\\BririTorOutlook", true))
                    {
                        if (regKey != null)
                        {
                            // A missing Email, Password or Domain is only logged and leaves the
                            // current field. Missing Proxy, AttachSize, SendOption,
                            // ExpirationLimit and DownloadsLimit get defaults instead.
                            var email = regKey.GetValue("Email");
                            if (email != null)
                            {
                                Send6Lib.ObjSend6Info.Email = email.ToString();
                                FileUtilities.RegistryDeleteValue(regKey, "Email");
                            }
                            else 
                                Log.Error("In registry no information about Email.");
                            var password = regKey.GetValue("Password");
                            if (password != null)
                            {
                                // The registry value is treated as protected text and unprotected
                                // here. SaveSend6Info protects it again when writing the file.
                                Send6Lib.ObjSend6Info.Password = PasswordProtection.Unprotect(password.ToString());
                                FileUtilities.RegistryDeleteValue(regKey, "Password");
                            }
                            else 
                                Log.Error("In registry no information about Password.");
                            var proxy = regKey.GetValue("Proxy");
                            if (proxy != null)
                            {
                                Send6Lib.ObjSend6Info.Proxy = proxy.ToString();
                                FileUtilities.RegistryDeleteValue(regKey, "Proxy");
                            }
                            else 
                                Send6Lib.ObjSend6Info.Proxy = string.Empty;
                            var proxyPort = regKey.GetValue("ProxyPort");
                            if (proxyPort != null)
                            {
                                // A blank or whitespace-only port becomes null; otherwise it is
                                // converted to int, e.g. "8080" gives 8080 and "" gives null. A
                                // non-numeric value throws, which ends the migration here and
                                // leaves the remaining values in the registry, unsaved.
                                Send6Lib.ObjSend6Info.ProxyPort = proxyPort.ToString().Trim() != string.Empty ? (int?)Convert.ToInt32(proxyPort) : null;
                                FileUtilities.RegistryDeleteValue(regKey, "ProxyPort");
                            }
                                
                            var attachSize = regKey.GetValue("AttachSize");
                            if (attachSize != null)
                            {
                                Send6Lib.ObjSend6Info.AttachSize = Convert.ToInt32(attachSize);
                                FileUtilities.RegistryDeleteValue(regKey, "AttachSize");
                            }
                            else Send6Lib.ObjSend6Info.AttachSize = 1;
                            var sendOption = regKey.GetValue("SendOption");
                            if (sendOption != null)
                            {
                                Send6Lib.ObjSend6Info.SendOption = Convert.ToInt32(sendOption);
                                FileUtilities.RegistryDeleteValue(regKey, "SendOption");
                            }
                            else Send6Lib.ObjSend6Info.SendOption = 0;

                            var domain = regKey.GetValue("Domain");
                            if (domain != null)
                            {
                                Send6Lib.ObjSend6Info.Domain = domain.ToString();
                                FileUtilities.RegistryDeleteValue(regKey, "Domain");
                            }
                            else Log.Error("In registry no information about Domain.");
                            var expirationLimit = regKey.GetValue("ExpirationLimit");
                            if (expirationLimit != null)
                            {
                                Send6Lib.ObjSend6Info.ExpirationLimit = expirationLimit.ToString();
                                FileUtilities.RegistryDeleteValue(regKey, "ExpirationLimit");
                            }
                            else Send6Lib.ObjSend6Info.ExpirationLimit = SystemParam.ExpirationLimit;
                            var downloadsLimit = regKey.GetValue("DownloadsLimit");
                            if (downloadsLimit != null)
                            {
                                Send6Lib.ObjSend6Info.DownloadsLimit = downloadsLimit.ToString();
                                FileUtilities.RegistryDeleteValue(regKey, "DownloadsLimit");
                            }
                            else Send6Lib.ObjSend6Info.DownloadsLimit = null;

                            var usePassProtection = regKey.GetValue("UsePasswordProtection");
                            if (usePassProtection != null)
                            {
                                // Only the exact string "1" counts as enabled, so "0", "true" or
                                // any other text gives false.
                                Send6Lib.ObjSend6Info.UsePasswordProtection = usePassProtection.ToString() == "1";
                                FileUtilities.RegistryDeleteValue(regKey, "UsePasswordProtection");
                            }

                            var isHaveBusinessAcount = regKey.GetValue("IsHaveBusinessAcount");
                            if (isHaveBusinessAcount != null)
                            {
                                // Compared with "True", the text bool.ToString produces, so a
                                // lowercase "true" reads as false.
                                Send6Lib.ObjSend6Info.IsHaveBusinessAcount = isHaveBusinessAcount.ToString() == "True";
                                FileUtilities.RegistryDeleteValue(regKey, "IsHaveBusinessAcount");
                            }
                            // Runs inside the using block after all deletions, so the migrated
                            // values land in the settings file and the next call reads that file
                            // instead.
                            SaveSend6Info();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Debug("Error during getting login information from registry: ", ex);
                }
            }
            else
            {
                Log.Info("Trying create or update user settings");
                try
                {
                    using (var fs = new FileStream(FileUtilities.SettingsFileName, FileMode.Open, FileAccess.Read))
                    {
                        // The deserialized object replaces the shared instance outright, so fields
                        // set on the old one before this call are discarded.
                        ObjSend6Info = Serializer.Deserialize<Send6Info>(fs);
                        ObjSend6Info.Password = PasswordProtection.Unprotect(ObjSend6Info.Password);
                        // The stored domain is ignored in favour of the current user domain,
                        // matching what SaveSend6Info writes.
                        ObjSend6Info.Domain = FileUtilities.GetUserDomain();
                        ZalveRa.Common.SetOptions(ObjSend6Info.Domain, ObjSend6Info.Email, ObjSend6Info.Password);
                    }
                }
                catch (Exception ex)
                {
                    Log.Debug("Error during getting login information from registry: ", ex);
                }
            }
            
            // Runs after both branches, even after a failed load, so MegaBytesLimit is 20 whenever
            // nothing else set it.
            if(ObjSend6Info.MegaBytesLimit == null)
                Send6Lib.ObjSend6Info.MegaBytesLimit = 20;
        }
        #endregion

    }
}
