/*
 * Starts an agent executable whose path is read from the registry, passing it a command-line
 * argument. The public entry point forwards to a launcher that resolves the path and confirms the
 * file exists. It then either starts the process or, if asked, shows an error box. Path lookup
 * tries the current-user hive first and falls back to the local-machine hive.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;
using log4net;

namespace Elvivio
{
    public class AgentLauncher
    {
        private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");

        /// <summary>
        /// The default "now" is passed unchanged as the process's command-line arguments.
        /// </summary>
        public static void ShowAgent(string txt = "now", bool showErrorMessage=true)
        {
            LaunchAgent(txt, showErrorMessage);
        }
        
        static void LaunchAgent(string opt, bool showErrorMessage)
        {
            var agentPath = GetTelteRioExe();

            // The lookup can return an unchecked current-user path when the machine key is absent,
            // so existence is checked again here.
            if (string.IsNullOrEmpty(agentPath) || !File.Exists(agentPath))
            {
                if (showErrorMessage)
                    MessageBox.Show("Unable to find the agent. Please reinstall the application", SystemParam.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Process.Start(agentPath, opt);
        }

        static string GetTelteRioExe()
        {
            var path = string.Empty;
            try
            {
                using (var regKeyBririTorOutlook = Registry.CurrentUser.OpenSubKey("Software\\BririTorOutlook"))
                {
                    if (regKeyBririTorOutlook != null && regKeyBririTorOutlook.GetValue("App") != null)
                    {
                        path = regKeyBririTorOutlook.GetValue("App").ToString();
                    }
                }

                // The machine-wide value is read only when the per-user value is missing or names
                // a nonexistent file.
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    using (var regKeyBririTorOutlook = Registry.LocalMachine.OpenSubKey("Software\\BririTorOutlook"))
                    {
                        if (regKeyBririTorOutlook != null)
                        {
                            if (regKeyBririTorOutlook.GetValue("App") != null)
                            {
                                path = regKeyBririTorOutlook.GetValue("App").ToString();
                            }

                            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                            {
                                path = string.Empty;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller gets whatever path was read
                // before the failure, or empty.
                Log.Error(ex);
            }
            return path;
        }

    }
}
