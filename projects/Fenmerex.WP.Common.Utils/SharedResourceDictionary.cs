/*
 * Resource dictionary that loads each source URI once per process. The first instance given a URI
 * loads it and is cached in the static SharedDictinaries map, and later instances with the same
 * URI merge that cached dictionary instead of parsing it again. In the designer, Source goes
 * straight to the base class and nothing is cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Fenmerex.WP.Common.Utils
{
    public class SharedResourceDictionary : ResourceDictionary
    {
        private Uri _sourceUri;
        static bool IsInDesignMode
        {
            // Reads the default value held in the design-mode property's metadata, which the
            // designer sets to true and which is false at run time.
            get { return (bool)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(DependencyObject)).Metadata.DefaultValue; }
        }

        /// <summary>
        /// All instances share this map and nothing removes entries, so cached dictionaries stay
        /// alive for the whole process.
        /// </summary>
        public static Dictionary<Uri, ResourceDictionary> SharedDictinaries = new Dictionary<Uri, ResourceDictionary>();

        /// <summary>
        /// Local member of the source uri.
        /// </summary>
        public new Uri Source
        {
            get
            {
                if (IsInDesignMode) return base.Source;
                else return _sourceUri;
            }
            set
            {
                // If setting the base source fails in design mode, the exception is swallowed and
                // the value falls through to the caching path below.
                if (IsInDesignMode)
                {
                    try
                    {
                        if (IsInDesignMode)
                        {
                            base.Source = value;
                            return;
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                _sourceUri = value;
                // A null value makes ContainsKey throw ArgumentNullException.
                if (!SharedDictinaries.ContainsKey(value))
                {
                    base.Source = value;
                    SharedDictinaries.Add(value, this);
                }
                else
                {
                    // This instance holds no resources of its own; they come from the merged
                    // cached dictionary.
                    MergedDictionaries.Add(SharedDictinaries[value]);
                }
            }
        }
    }
}
