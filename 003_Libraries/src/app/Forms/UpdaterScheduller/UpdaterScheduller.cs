/*
 * Decides, at most once every 7 days, whether to show the VersionUpdater form, using a UTC
 * timestamp stored in the application's current-user registry key. The form's own "do not show"
 * registry flag suppresses it entirely. Any exception, including a failed version download in the
 * form's constructor, is swallowed.
 */
namespace Elvivio.UpdaterScheduller
{
    using System;
    using Microsoft.Win32;

    public static class UpdaterScheduller
    {
        private const int UpdatePeriodInDays = 7;
        private const string LastUpdateDateRegistryKey = "LastUpdateDate";

        public static void RunSchedulleIfNeeded()
        {
            try
            {
                var versionUpdater = new VersionUpdater();
                if (versionUpdater.DontShowMeAgain) return;

                if (IsRequrieUpdateDueSchedulling())
                {
                    versionUpdater.Show();
                    if (versionUpdater.IsRequireUpdate)
                        versionUpdater.Update(UpdateNextSchedullingdate);
                }
            }
            catch 
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns true and stamps the current time when the value is missing, unparseable or at
        /// least 7 days old; e.g. a stamp from 10 days ago is due and one from 3 days ago is not.
        /// The stamp is written as soon as it is due, so the next 7 days are skipped whether or not
        /// an update is installed. A missing key gives false without being created.
        /// </summary>
        private static bool IsRequrieUpdateDueSchedulling()
        {
            DateTime lastUpdateDate;
            using (var regKey = Registry.CurrentUser.OpenSubKey("Software\\BririTorOutlook", true))
            {
                if (regKey == null) return false;

                var lastUpdateDateRegKey = regKey.GetValue(LastUpdateDateRegistryKey) == null ? string.Empty : regKey.GetValue(LastUpdateDateRegistryKey).ToString();
                if (string.IsNullOrWhiteSpace(lastUpdateDateRegKey))
                {
                    regKey.SetValue(LastUpdateDateRegistryKey, DateTime.UtcNow);
                    return true;
                }

                DateTime.TryParse(lastUpdateDateRegKey, out lastUpdateDate);
                if (lastUpdateDate == DateTime.MinValue)
                {
                    regKey.SetValue(LastUpdateDateRegistryKey, DateTime.UtcNow);
                    return true;
                }

                if (lastUpdateDate.AddDays(UpdatePeriodInDays) <= DateTime.UtcNow)
                {
                    regKey.SetValue(LastUpdateDateRegistryKey, DateTime.UtcNow);
                    return true;
                }
            }

            return false;
        }

        public static void UpdateNextSchedullingdate()
        {
            // CreateSubKey makes the key if needed, unlike the check above, which only opens it.
            using (var regKey = Registry.CurrentUser.CreateSubKey("Software\\BririTorOutlook"))
            {
                if (regKey != null)
                {
                    regKey.SetValue(LastUpdateDateRegistryKey, DateTime.UtcNow);
                }
            }
        }
    }
}
