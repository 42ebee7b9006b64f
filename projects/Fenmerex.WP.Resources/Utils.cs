using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Resources
{
    /// <summary>
    /// Utility Methods...
    /// </summary>
    public static class Utils
    {
        private static CultureInfo currentCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Translate: Translates the passed in string using the resource file:
        /// </summary>
        /// <param name="s">resource key value to use for translation</param>
        /// <param name="defaultValue">optional default value - to return if the resx file cannot resolve it.</param>
        /// <returns></returns>
        public static string Translate(this string s, string defaultValue = null)
        {
#if DEBUG
            defaultValue = "** " + s + " **";
#endif
            if (string.IsNullOrWhiteSpace(s)) return s;
            if (string.IsNullOrEmpty(defaultValue))
                return WPResources.ResourceManager.GetString(s, currentCulture) ?? s;

            return WPResources.ResourceManager.GetString(s, currentCulture) ?? defaultValue;
        }

        public static string GetResourceKey(this string s)
        {
            return WPResources.ResourceManager.GetResourceSet(currentCulture, true, true).OfType<DictionaryEntry>()
                .FirstOrDefault(dictionaryEntry => dictionaryEntry.Value.ToString() == s).Key?.ToString();
        }

        public static IEnumerable<DictionaryEntry> GetResourcesFromString(this string s)
        {
            var resources = WPResources.ResourceManager.GetResourceSet(currentCulture, true, true)
                .OfType<DictionaryEntry>()
                .Where(dictionaryEntry => dictionaryEntry.Value.ToString() == s);

            return resources;
        }

        public static void SetCulture(string cultureName)
        {
            currentCulture = new CultureInfo(cultureName);
            Thread.CurrentThread.CurrentUICulture = currentCulture;
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        public static void SetCulture(CultureInfo cultureInfo)
        {
            currentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            Thread.CurrentThread.CurrentCulture = cultureInfo;
        }

        public static CultureInfo CurrentCulture => currentCulture;
    }
}
