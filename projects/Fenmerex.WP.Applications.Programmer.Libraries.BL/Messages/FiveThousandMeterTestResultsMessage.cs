/*
 * Carries the results of a distance test. Time, VRN, L factor, measured distance, tachograph
 * distance and accuracy come from the internal constructor, while OdometerAfterTest, PassedTest
 * and VIN keep their defaults until set.
 */
using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    internal class FiveThousandMeterTestResultsMessage : IFiveThousandMeterTestResultsMessage
    {
        internal FiveThousandMeterTestResultsMessage(DateTime time, string vrn, decimal lFactor, decimal distanceMeasured,
            decimal distanceAccordingToTachograph, decimal accuracy)
        {
            Time = time;
            VRN = vrn;
            LFactor = lFactor;
            DistanceMeasured = distanceMeasured;
            DistanceAccordingToTacho = distanceAccordingToTachograph;
            Accuracy = accuracy;
        }

        public DateTime Time { get; set; }

        public string VRN { get; set; }

        public decimal LFactor { get; set; }

        public decimal DistanceMeasured { get; set; }

        public decimal DistanceAccordingToTacho { get; set; }

        public decimal Accuracy { get; set; }

        /// <summary>
        /// Not set by the constructor, so it reads zero until assigned.
        /// </summary>
        public decimal OdometerAfterTest { get; set; }

        public bool PassedTest { get; set; }

        public string VIN { get; set; }
    }
}
