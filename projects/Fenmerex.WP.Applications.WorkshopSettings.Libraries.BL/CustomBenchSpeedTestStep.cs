/*
 * Holds one step of a custom bench speed test: its speed, duration, title, description, key and
 * button visibility. The two image properties are looked up again from the theme's SVG resources
 * on every read, not stored on the instance.
 */
using System.Windows;
using System.Windows.Media;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class CustomBenchSpeedTestStep : ICustomBenchSpeedTestStep, ICustomBenchTestStep
    {
        /// <summary>
        /// Neither Speed nor Duration is range-checked here, so any int, including zero or a
        /// negative value, is stored as given.
        /// </summary>
        public int Speed { get; set ; }  
        public int Duration { get ; set ; }
        
        public string StepTitle { get; set; }
   
        public ImageSource ImgDel
        {
            get { return SharedResources.TryFindSvgImgSrcResource("svg_SelectDelete", null, "Fenmerex.WP.Themes"); }
        }

        public ImageSource ImgTrash
        {
            get { return SharedResources.TryFindSvgImgSrcResource("svg_SelectTrash", null, "Fenmerex.WP.Themes"); }
        }

        public Visibility ButtonVisibility { get; set; }
        /// <summary>
        /// Gets the description for this step.
        /// </summary>
        public string StepDescription { get; set; }

        /// <summary>
        /// Gets the key for this step.
        /// </summary>
        public int Key { get; set; }
    }
}
