/*
 * Encrypts and decrypts strings with Windows DPAPI scoped to the current user, exchanged as Base64
 * text. Protect encrypts the string's UTF-16 bytes with a fixed entropy array and Base64-encodes
 * the result. Unprotect reverses these steps and needs the same entropy and scope to succeed.
 * Handled errors are logged at debug level and turned into return values.
 */
namespace Elvivio
{
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using log4net;

    public static class PasswordProtection
    {
        private static readonly ILog Log = LogManager.GetLogger("DefaultLogger");

        // Create byte array for additional entropy when using Protect method.
        private static readonly byte[] SAditionalEntropy = { 0, 0, 0, 0, 0 };

        public static string Protect(string pass)
        {
            // Null is treated as empty, so the result is an encrypted empty string rather than an
            // exception.
            pass = pass ?? string.Empty;
            try
            {
                // Encrypt the data using DataProtectionScope.CurrentUser. The result can be decrypted
                //  only by the same current user.
                return Convert.ToBase64String(ProtectedData.Protect(Encoding.Unicode.GetBytes(pass), SAditionalEntropy, DataProtectionScope.CurrentUser));
            }
            catch (CryptographicException e)
            {
                Log.Debug("Data was not encrypted. An error occurred.", e);
                return string.Empty;
            }
        }

        public static string Unprotect(string pass)
        {
            try
            {
                var bytes = ProtectedData.Unprotect(Convert.FromBase64String(pass), SAditionalEntropy, DataProtectionScope.CurrentUser);
                return Encoding.Unicode.GetString(bytes);
            }
            catch(ArgumentNullException)
            {
                Log.Debug("Base 64 string is null.");
                return string.Empty;
            }
            catch (FormatException)
            {
                Log.Debug("Base 64 string length is not 4 or is not an even multiple of 4.");
                // Text that is not valid Base64 is returned as given, so an unencrypted stored
                // value passes through unchanged.
                return pass;
            }
            catch (CryptographicException e)
            {
                Log.Debug("Data was not decrypted. An error occurred.", e);
                return string.Empty;
            }
        }
    }
}
