using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// Plain holder for one bench test entry; all three values come from the constructor but stay
    /// settable afterwards.
    /// </summary>
    public class BenchTestType : IBenchTestType
    {
        public BenchTestType(string title, string type, bool isEnabled)
        {
            Title = title;
            Type = type;
            IsEnabled = isEnabled;
        }

        /// <summary>
        /// Gets whether the test is enabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets the title of the test.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets the Type of test.
        /// </summary>
        public string Type { get; set; }
    }
}
