/*
 * Trims NUL, backspace, tab, line feed, carriage return and spaces from both ends; null becomes
 * empty.
 */
namespace Elvivio
{
    using System;

    public class StrUtilities
    {
        public static string TrimAll(String toTrim)
        {
            if (String.IsNullOrEmpty(toTrim)) return String.Empty;
            return toTrim.Trim(new[] { '\0', '\x08', '\x09', '\x0A', '\x0D', ' ' });
        }
    }
}
