using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Definition of the ITachoModel with all the necessary properties to coordinate connection
    /// of settings and launching of tacho specific functionality
    /// </summary>
    public interface ITachoModel : IMenuItemsModel
    {
        #region Properties

        /// <summary>
        /// get/set the tacho type
        /// </summary>
        ITachoType TachoType { get; set; }

        /// <summary>
        /// get/sets the selected menu action
        /// </summary>
        string SelectedMenuAction { get; set; }

        /// <summary>
        /// Property to return if the tacho type arrived 
        /// from the DB or the door is used
        /// </summary>
        bool TachoSelectedManually 
        {
            // True when the tacho was picked by hand rather than read from the database.
            get; 
            set;
        }

        /// <summary>
        /// Used to flag whether prior to the selected
        /// action a calibration is required
        /// </summary>
        bool CalibrationRequired 
        {
            // When true, a calibration has to run before the selected menu action is launched.
            get; 
            set;
        }
        #endregion
    }
}
