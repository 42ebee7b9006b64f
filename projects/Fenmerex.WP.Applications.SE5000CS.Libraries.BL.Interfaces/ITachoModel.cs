using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface ITachoModel
    {
        /// <summary>
        /// This is the type of tacho selected. If the user has selected version 1 then the columns that must be read would
        /// be manufacturer name, manufacturer code, vehicle name, number of maximum records etc.
        /// </summary>
        ITachoType TachoType { get; set; }
        /// <summary>
        /// The menu selection - read or modify. If this is not set then the vehicle selection process will not be known
        /// which would restrict user from entering modify section without going through the read process.
        /// </summary>
        string SelectedMenuAction { get; set; }

        /// <summary>
        /// Set if the user was allowed to manually select the tacho. Otherwise auto detection
        /// has been successful.
        /// </summary>
        bool TachoSelectedManually { get; set; }

        /// <summary>
        /// Does the device need calibration or not.
        /// </summary>
        bool CalibrationRequired { get; set; }
    }
}
