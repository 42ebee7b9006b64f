/*
 * Decides whether the application may start. Only the "Operator" account is checked, and it may
 * start only when the EULA value under the current user's Software\Fenmerex\Optimo key is "1".
 */
using Microsoft.Win32;

namespace Fenmerex.WP.Common.Utils
{
    public static class EULAValidation
    {
        public static bool AllowApplicationStart()
        {
            // Every account other than "Operator" starts without a registry check.
            if (IsStandardUser() && !IsEulaSigned())  
            {
                return false;
            }
            return true;
        }

        private static bool IsStandardUser()
        {
            return System.Environment.UserName == "Operator"; 
        }

        private static bool IsEulaSigned()
        {
            bool eulaRegistered = false;

            // If the key is missing, the EULA counts as unsigned.
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Fenmerex\\Optimo", true))
            {
                if (key != null)
                {
                    object value = key.GetValue("EULA", RegistryValueKind.String);
                    string registered = (string)value;
                    if (registered == "1")
                    {
                        eulaRegistered = true;
                    }
                }
            }

            return eulaRegistered;
        }

    }
}
