using System;
using System.Windows;
using System.Windows.Media;

#if THEMES_NET6
namespace Fenmerex.WP.ThemesNet6
#else
namespace Fenmerex.WP.Themes
#endif
{
    /// <summary>
    /// Loads the theme dictionaries that the hosts merge at start-up and finds the images and styles in them.
    /// A dictionary is named by its path inside an assembly, without ".xaml": "Generic", "/Images/T5/T5".
    /// </summary>
    public static class SharedResources
    {
        public static Uri GetDictionaryUri(string dictionary, string assemblyName)
        {
            return new Uri(string.Format("pack://application:,,,/{0};component/{1}.xaml",
                assemblyName, dictionary.TrimEnd(';').TrimStart('/')), UriKind.Absolute);
        }

        /// <summary>Loads the named dictionary into the given (merged) dictionary of the application.</summary>
        public static void AddResourceDictionary(ResourceDictionary target, string dictionary, string assemblyName)
        {
            target.Source = GetDictionaryUri(dictionary, assemblyName);
        }

        /// <summary>Finds a resource in the application's dictionaries, or in the named dictionary when one is given.</summary>
        public static object TryFindResource(string key, string dictionary = null, string assemblyName = null)
        {
            if (dictionary != null && assemblyName != null)
            {
                var resources = new ResourceDictionary { Source = GetDictionaryUri(dictionary, assemblyName) };
                if (resources.Contains(key)) return resources[key];
            }
            return Application.Current?.TryFindResource(key);
        }

        /// <summary>Finds an image (an SVG turned into a drawing image, or a bitmap) by its key.</summary>
        public static ImageSource TryFindSvgImgSrcResource(string key, string dictionary = null, string assemblyName = null)
        {
            var resource = TryFindResource(key, dictionary, assemblyName);
            if (resource is Drawing drawing) return new DrawingImage(drawing);
            return resource as ImageSource;
        }
    }
}
