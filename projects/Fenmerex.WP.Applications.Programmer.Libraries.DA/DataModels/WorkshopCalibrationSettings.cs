/*
 * Maps one row of workshop calibration settings into read-only values: road test speed, tyre
 * correction factor, fixed-distance track length, run tolerance and run counts, RPM sensor test
 * speed and digital bench test type. The constructor parses each column from its text form. A
 * missing column, a database null or non-numeric text therefore throws, and no object is created.
 */
using System;
using System.Data;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    public class WorkshopCalibrationSettings : IWorkshopCalibrationSettings
    {
        /// <summary>
        /// Each field is set once in the constructor and exposed only through getters, so the
        /// object cannot change after it is created.
        /// </summary>
        private int myTestSpeed;
        private int myTyreCorrectionFactor;
        private int myFixedDistanceTrackLength;
        private double myFixedDistanceRunTolerance;
        private int myFixedDistance1NumberOfRuns;
        private int myFixedDistance2NumberOfRuns;
        private int myRpmSensorTestRpm;
        private int myDigitalBenchTestType;

        #region Implementation of IWorkshopCalibrationSettings

        public WorkshopCalibrationSettings(DataRow dataRow)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }
            // The RoadTestSpeed column feeds TestSpeed. Integers are parsed with the invariant
            // culture, which allows only digits with an optional sign and surrounding spaces, so
            // group separators are rejected.
            myTestSpeed = int.Parse(dataRow["RoadTestSpeed"].ToString(), CultureInfo.InvariantCulture);
            myTyreCorrectionFactor = int.Parse(dataRow["TyreCorrectionFactor"].ToString(), CultureInfo.InvariantCulture);
            myFixedDistanceTrackLength = int.Parse(dataRow["FixedDistanceTrackLength"].ToString(), CultureInfo.InvariantCulture);
            // Unlike the integer columns, this parse uses the current thread culture, so the
            // decimal separator it expects follows that culture.
            myFixedDistanceRunTolerance = double.Parse(dataRow["FixedDistanceRunTolerance"].ToString());
            myFixedDistance1NumberOfRuns = int.Parse(dataRow["FixedDistance1NumberOfRuns"].ToString(), CultureInfo.InvariantCulture);
            myFixedDistance2NumberOfRuns = int.Parse(dataRow["FixedDistance2NumberOfRuns"].ToString(), CultureInfo.InvariantCulture);
            myRpmSensorTestRpm = int.Parse(dataRow["RpmSensorTestRpm"].ToString(), CultureInfo.InvariantCulture);
            myDigitalBenchTestType = int.Parse(dataRow["DigitalBenchTestType"].ToString(), CultureInfo.InvariantCulture);
        }

        public int TestSpeed
        {
            get { return myTestSpeed; }
        }

        public int TyreCorrectionFactor
        {
            get { return myTyreCorrectionFactor; }
        }

        public int DigitalBenchTestType
        {
            get { return myDigitalBenchTestType; }
        }

        public int FixedDistanceTrackLength
        {
            get { return myFixedDistanceTrackLength; }
        }

        public double FixedDistanceRunTolerance
        {
            get { return myFixedDistanceRunTolerance; }
        }

        public int FixedDistance1NumberOfRuns
        {
            get { return myFixedDistance1NumberOfRuns; }
        }

        public int FixedDistance2NumberOfRuns
        {
            get { return myFixedDistance2NumberOfRuns; }
        }

        public int RpmSensorTestRpm
        {
            get { return myRpmSensorTestRpm; }
        }

        #endregion
    }
}
