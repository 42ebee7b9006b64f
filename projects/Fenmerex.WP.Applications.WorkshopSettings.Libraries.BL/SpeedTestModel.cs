using System.ComponentModel.Composition;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// The speed test model for communication between the UI and DA controlling the roller tests
    /// </summary>
    public class SpeedTestModel : ISpeedTestModel
    {

        #region constructors and destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedTestModel"/> class. This constructor is made public so the <see cref="SpeedTestModel"/> 
        /// can be unit tested. This constructor is public in order for the plugin to compile. 
        /// </summary>
        public SpeedTestModel()
        {
        }

        #endregion
        
    }
}
