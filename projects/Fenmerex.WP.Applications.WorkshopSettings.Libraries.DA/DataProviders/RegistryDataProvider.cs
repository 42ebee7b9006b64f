/*
 * Writes language, keyboard, EULA and start-up settings into the current user's registry hive
 * rather than the database. Each method opens its key writable, acts only when the key exists, and
 * closes it on exit through using or finally. UpdateOSLanguage maps regional cultures to a parent
 * culture through GetParentLangCulture before writing. UpdateEulaApproved writes the "1" that
 * IsEulaSigned later compares against.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class RegistryDataProvider : IRegistryDataProvider
    {
        public bool UpdateOSLanguage(ILanguage language)
        {
            var returnValue = false;

            // HKEY_CURRENT_USER\Control Panel\Desktop\PreferredUILanguagesPending <- Takes effect as new UI user language only after the next logon

            using (var key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true))
            {
                if (key != null)
                {
                    // The value is a one-element array because it is written as a multi-string
                    // list.
                    var langs = new[] { GetParentLangCulture(language.Culture) };

                    key.SetValue("PreferredUILanguagesPending", langs, RegistryValueKind.MultiString);
                    returnValue = true;
                }
            }

            return returnValue;
        }

        private string GetParentLangCulture(string langCulture)
        {
            string parentCulture;

            // Only these five regional cultures are remapped; for example, "de-CH" becomes
            // "de-DE", while any other input such as "en-GB" is returned unchanged.
            switch (langCulture)
            {
                case "nl-BE":
                    parentCulture = "nl-NL";
                    break;
                case "fr-BE":
                    parentCulture = "fr-FR";
                    break;
                case "de-LU":
                    parentCulture = "de-DE";
                    break;
                case "de-CH":
                    parentCulture = "de-DE";
                    break;
                case "fr-LU":
                    parentCulture = "fr-FR";
                    break;
                default:
                    parentCulture = langCulture;
                    break;
            }

            Trace.WriteLine(GetType().Name + " >>> setting display language=" + parentCulture);
            return parentCulture;
        }

        /// <summary>
        /// Returns true whether or not the Preload key exists; an exception from OpenSubKey or
        /// SetValue still propagates after finally closes the key.
        /// </summary>
        public bool UpdateOSKeyboard(ILanguage language)
        {
            RegistryKey key = null;

            try
            {
                key = Registry.CurrentUser.OpenSubKey(@"Keyboard Layout\Preload", true);

                if (key != null)
                {
                    var newValue = language.Keyboard;
                    Trace.WriteLine(GetType().Name + " >>> setting keyboard=" + language.Keyboard);
                    // Value name "1" is the first entry in the Preload list, so this replaces the
                    // first preloaded layout with language.Keyboard.
                    key.SetValue("1", newValue, RegistryValueKind.String);
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return true;
        }

        public bool IsEulaSigned()
        {
            var connectionResult = false;

            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Fenmerex\Optimo", true))
            {
                if (key != null)
                {
                    // The second argument is the default returned when EULA is absent; because it
                    // is an enum rather than a string, the as-cast yields null and the result
                    // stays false.
                    var returnValue = key.GetValue("EULA", RegistryValueKind.String);

                    if (returnValue as string == "1")
                    {
                        connectionResult = true;
                    }
                }
            }
            return connectionResult;
        }

        /// <summary>
        /// Returns false when Software\Fenmerex\Optimo does not exist; this method never creates
        /// the key.
        /// </summary>
        public bool UpdateEulaApproved()
        {
            var returnValue = false;

            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Fenmerex\Optimo", true))
            {
                if (key != null)
                {
                    key.SetValue("EULA", "1", RegistryValueKind.String);
                    returnValue = true;
                }
            }

            return returnValue;
        }

        public bool ReconfigureStartUp()
        {
            var returnValue = false;

            try
            {
                using (var rk = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true))
                {
                    if (rk != null)
                    {
                        // DeleteValue with a single argument throws ArgumentException when
                        // "Workshop" is missing, and the catch below turns that into a false
                        // return.
                        rk.DeleteValue("Workshop");
                        returnValue = true;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("RegistryDataProvider : ReconfigureStartUp : " + e.Message);
            }

            return returnValue;
        }
    }
}
