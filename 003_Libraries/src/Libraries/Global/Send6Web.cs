/*
 * Logs in by fetching the account from the server and storing its send counters in
 * Send6Lib.ObjAccountInfo. It also parses newline-separated key=value text into a Hashtable. A
 * failed connection is reported as text in that same Result=/Reason= line format and shown in a
 * message box unless the caller asks for silence.
 */
namespace Elvivio
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using ZalveRa;
    using log4net;

    public static class Send6Web
    {
        private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");

        /// <summary>
        /// Returns true only when the server returned account data; a failed number parse still
        /// counts as logged in and leaves that counter at 0. An AccessViolationException is shown
        /// even when silent is true, while other errors and a null response are shown only when
        /// silent is false.
        /// </summary>
        public static bool LoginToSystem(bool silent)
        {
            bool isLogin = false;
            Log.Debug("LoginToSystem");
            string error = string.Empty;
            try
            {
                var accountResponse = CommonPackage.GetAccount();
                if (accountResponse.data == null)
                    error = "Result=Failed"+ Environment.NewLine + "Reason=Unable to connect to server "+FileUtilities.GetUserDomain();
                else
                {
                    long.TryParse(accountResponse.data[0].sends_max, out Send6Lib.ObjAccountInfo.MaxSend);
                    long.TryParse(accountResponse.data[0].sends_used, out Send6Lib.ObjAccountInfo.UsedSend);
                    isLogin = true;
                }
            }
            catch(System.AccessViolationException ex)
            {
                MessageBox.Show(ex.Message, SystemParam.MessageTitle);
                Log.Error("DoLogin Error", ex);
            }
            catch (Exception ex)
            {
                Log.Error("DoLogin Error", ex);
                error = ex.Message;
            }
            
            if (!silent && !string.IsNullOrEmpty(error))
            {
                MessageBox.Show(error, SystemParam.MessageTitle);
            }
            return isLogin;
        }
        
        /// <summary>
        /// Each line is trimmed and split at its first '=', so "a=b=c" maps a to "b=c", "a=" or
        /// "=a" map a to an empty string, and blank lines are skipped. A repeated key with a value
        /// is ignored and the first entry stays. A repeated key without a value throws to the outer
        /// catch, which shows a message and returns the entries collected so far.
        /// </summary>
        public static Hashtable ParseInfo(string str)
        {
            Log.Debug("ParseInfo " + str);
            

            Hashtable infoList = new Hashtable();
            try
            {
                string[] elements = str.Split(new[]{'\n'});
                for(int i = 0, l = elements.GetUpperBound(0); i <= l; ++i)
                {
                    string[] pair = elements[i].Trim().Split(new[]{"="}, 2, StringSplitOptions.RemoveEmptyEntries);
                    if(pair.Length == 2)
                        try 
                        {
                            string val = StrUtilities.TrimAll(pair[1]);
                            infoList.Add(pair[0], val);
                        }
                        catch 
                        {
                        }
                    else if(pair.Length >= 1)
                        infoList.Add(pair[0], string.Empty);
                }
                return infoList;
            }
            catch(Exception ex)
            {
                Log.Error(ex);
                MessageBox.Show(ex.Message, SystemParam.MessageTitle);
                return infoList;
            }
        }
    }
}
