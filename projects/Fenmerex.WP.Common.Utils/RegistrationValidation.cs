/*
 * Reads and writes a "Registered" flag under the current user's Software\Fenmerex\Optimo registry
 * key, and removes a "Workshop" entry from the user's Run key. IsRegistered first consults
 * IsStandardUser, which treats every account except "Fenmerex" and "Distributor" as standard;
 * UpdateRegistered writes the exact value IsRegistered looks for.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace Fenmerex.WP.Common.Utils
{
    public static class RegistrationValidation
    {
        public static bool IsStandardUser()
        {
            return (Environment.UserName != "Fenmerex" && Environment.UserName != "Distributor");
        }

        public static bool IsRegistered()
        {
            // For the "Fenmerex" and "Distributor" accounts this returns false unless a debugger
            // is attached; every other account goes on to the registry check.
            if (!IsStandardUser() && !Debugger.IsAttached)
            {
                return false;
            }

            bool registrationRegistered = false;

            // The key is opened read-only, and a missing key leaves the result false.
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Fenmerex\\Optimo", false))
            {
                if (key != null)
                {
                    object value = key.GetValue("Registered", RegistryValueKind.String);
                    string registered = (string)value;
                    // Only the exact string "1" counts as registered, which is the value
                    // UpdateRegistered stores.
                    if (registered == "1")
                    {
                        registrationRegistered = true;
                    }
                }
            }

            return registrationRegistered;
        }

        public static bool UpdateRegistered()
        {
            bool result = false;

            // The key is opened writable so SetValue can store the flag; if the key does not
            // exist, nothing is created and the method returns false.
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Fenmerex\\Optimo", true))
            {
                if (key != null)
                {
                    key.SetValue("Registered", "1", RegistryValueKind.String);
                    return true;
                }
            }

            return result;
        }

        public static bool ReconfigureStartUp()
        {
            bool result = false;

            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true))
                {
                    if (key != null)
                    {
                        // DeleteValue throws when "Workshop" is absent, and the catch logs it, so
                        // false also covers an entry that was already removed.
                        key.DeleteValue("Workshop");
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("RegistryDataProvider : ReconfigureStartUp : " + e.Message);
            }

            return result;
        }
    }
}
