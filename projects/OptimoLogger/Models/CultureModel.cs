/*
 * Writes per-user Windows registry values for the preferred display language and the first
 * preloaded keyboard layout.
 */
using Microsoft.Win32;

using OptimoLogger.Interfaces;

namespace OptimoLogger.Models
{
    public class CultureModel : ICultureModel
    {
        public bool UpdateCultureFormats()
        {
            return true;
        }

        /// <summary>
        /// Opens the key writable. If it is missing, nothing is written and false is returned.
        /// Otherwise the value is replaced by a one-entry multi-string list, so any other preferred
        /// languages stored there are dropped.
        /// </summary>
        public bool UpdateOSLanguage()
        {
            bool returnValue = false;
            using (RegistryKey userKey = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true))
            {
                if (userKey != null)
                {
                    var values = new[] { "en-GB" };

                    userKey.SetValue("PreferredUILanguages", values, RegistryValueKind.MultiString);
                    returnValue = true;
                }
            }
            return returnValue;
        }

        public bool UpdateOSKeyboard()
        {
            RegistryKey key = null;

            try
            {
                key = Registry.CurrentUser.OpenSubKey(@"Keyboard Layout\Preload", true);

                if (key != null)
                    key.SetValue("1", "809", RegistryValueKind.String);
            }
            finally
            {
                if (key != null)
                    key.Close();
            }
            // Returns true whether or not the key was found; only an exception from opening or
            // writing ends it differently, and the finally block still closes the key in that
            // case.
            return true;
        }
    }
}
