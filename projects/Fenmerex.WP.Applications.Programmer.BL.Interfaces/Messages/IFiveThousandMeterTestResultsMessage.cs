using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// Message for the five thousand meter test results
    /// </summary>
    public interface IFiveThousandMeterTestResultsMessage
    {
        /// <summary>
        /// the Time
        /// </summary>
        DateTime Time { get; set; }

        /// <summary>
        /// the VRN
        /// </summary>
        string VRN { get; set; }

        /// <summary>
        /// the L Factor
        /// </summary>
        decimal LFactor { get; set; }

        /// <summary>
        /// the Distance measured
        /// </summary>
        decimal DistanceMeasured { get; set; }

        /// <summary>
        /// the distance according to the tacho
        /// </summary>
        decimal DistanceAccordingToTacho { get; set; }

        /// <summary>
        /// the accuracy of the test
        /// </summary>
        decimal Accuracy { get; set; }

        /// <summary>
        /// the odometer reading after the test is complete
        /// </summary>
        decimal OdometerAfterTest { get; set; }

        /// <summary>
        /// if the pass was successful
        /// </summary>
        bool PassedTest { get; set; }

        /// <summary>
        /// the VIN
        /// </summary>
        string VIN { get; set; }
    }
}
