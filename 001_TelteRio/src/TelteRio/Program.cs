/*
 * Entry point that lets only the first instance start the application. That instance builds
 * FrmMain, picks a mode from the command-line arguments, configures log4net and runs the message
 * loop, then calls SingleInstance.Stop. Later launches call SingleInstance.ShowFirstInstanceHide
 * when "hide" is an argument, else ShowFirstInstance.
 */
using System;
using System.Windows.Forms;
using Elvivio;
using log4net.Config;

namespace TelteRio
{
    static class Program
    {
		[STAThread]
        static void Main()
        {                        
            // Element 0 is the executable path, so Length > 1 means at least one real argument.
            var arrCmdParameters = Environment.GetCommandLineArgs();
            if (SingleInstance.Start())
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

				try
				{
				    var frmMain = new FrmMain();

				    if (arrCmdParameters.Length > 1)
				    {
				        // Matches are exact and case-sensitive at any position, checked in the
				        // order now, hide, /startup: "hide now" gives "now".
				        if (Array.IndexOf(arrCmdParameters, "now") != -1)
				        {
				            frmMain.Mode = "now";
				        }
                        else if (Array.IndexOf(arrCmdParameters, "hide") != -1)
				        {
				            frmMain.Mode = "hide";
				        }
				        else if (Array.IndexOf(arrCmdParameters, "/startup") != -1)
				        {
				            frmMain.Mode = "/startup";
				        }
				    }

                    // Reads log4net settings from the application configuration before the message
                    // loop starts.
                    XmlConfigurator.Configure(); 
					Application.Run(frmMain);
				}
				catch (Exception ex)
				{
					// Failures from building or running the form show only the message, and
					// cleanup still runs afterwards.
					MessageBox.Show(ex.Message, SystemParam.MessageTitle);
				}

				// cleanup 
				SingleInstance.Stop();
            }
            else
            {
                if (arrCmdParameters.Length > 1 && Array.IndexOf(arrCmdParameters, "hide") != -1)
                {
                    SingleInstance.ShowFirstInstanceHide();
                }
                else
                {
                    SingleInstance.ShowFirstInstance();
                }
            }
        }
    }
}
