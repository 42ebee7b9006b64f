using System;

namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService
{
    /// <summary>
    /// Data fields needed to contain workshop settings information when registering an optimo.
    /// </summary>
    public class WorkshopSettings
    {
        /***************************************************************
        * Public Properties
        ***************************************************************/
        public string SealNumber { get; set; }
        /// <summary>
        /// Held as a DateTime here, while the registration request carries the calibration due date
        /// as a string.
        /// </summary>
        public DateTime NextCalibrationDueDate { get; set; }
        public string RollingRoadType { get; set; }
        public int FixedDistanceLength { get; set; }
        /// <summary>
        /// Named FixedDistanceTwoRuns in the registration request.
        /// </summary>
        public int FixedDistance2Runs { get; set; }
    }
}
