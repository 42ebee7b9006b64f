/*
 * Reads workshop calibration values from one database row: test speed, tyre correction factor,
 * fixed-distance track length, run counts for both fixed distances and the rpm sensor test speed.
 * Each column is converted to text and parsed as an integer, so the column type does not matter as
 * long as its text is a whole number. The values are stored in read-only fields and exposed
 * through getter-only properties, so they cannot change after construction.
 */
using System;
using System.Data;
using System.Globalization;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels {
    public class WorkshopCalibrationSettings : IWorkshopCalibrationSettings{

        #region Workshop Calibration Settings Variables

        /// <summary>
        /// The default test speed
        /// </summary>
        private readonly int  _myTestSpeed;

        /// <summary>
        /// Gets tyre correction factor
        /// </summary>
        private readonly int _myTyreCorrectionFactor;

        /// <summary>
        /// Gets fixed distance length
        /// </summary>
        private readonly int _myFixedDistanceTrackLength;

        /// <summary>
        /// Gets number of runs for fixed distance 1
        /// </summary>
        private readonly int _myFixedDistance1NumberOfRuns;

        /// <summary>
        /// Gets number of runs for fixed distance 2
        /// </summary>
        private readonly int _myFixedDistance2NumberOfRuns;

        /// <summary>
        /// Gets rpm sensor test speed
        /// </summary>
        private readonly int _myRpmSensorTestRpm;

        #endregion

        #region Constuctor
        /// <summary>
        /// A null row is rejected with ArgumentNullException before any column is read.
        /// </summary>
        public  WorkshopCalibrationSettings(DataRow dataRow) {
            if (dataRow == null) {
                throw new ArgumentNullException(nameof(dataRow));
            }

            // For example, a short column holding 80 gives "80" and then 80. A DBNull field gives
            // empty text and "12.5" is not an integer, so both throw FormatException. The
            // invariant culture keeps parsing the same on every machine.
            _myTestSpeed = int.Parse(dataRow["RoadTestSpeed"].ToString(), CultureInfo.InvariantCulture);
            _myTyreCorrectionFactor = int.Parse(dataRow["TyreCorrectionFactor"].ToString(), CultureInfo.InvariantCulture);
            // A missing column name throws ArgumentException from the DataRow indexer before any
            // parsing.
            _myFixedDistanceTrackLength = int.Parse(dataRow["FixedDistanceTrackLength"].ToString(), CultureInfo.InvariantCulture);
            _myFixedDistance1NumberOfRuns = int.Parse(dataRow["FixedDistance1NumberOfRuns"].ToString(), CultureInfo.InvariantCulture);
            _myFixedDistance2NumberOfRuns = int.Parse(dataRow["FixedDistance2NumberOfRuns"].ToString(), CultureInfo.InvariantCulture);
            // If any column fails, the constructor throws and no partly filled object is returned.
            _myRpmSensorTestRpm = int.Parse(dataRow["RpmSensorTestRpm"].ToString(), CultureInfo.InvariantCulture);
        }
        #endregion

        #region Workshop Calibration Properties

        /// <summary>
        /// Gets the testing speed to use when performing Tacho calibration tests
        /// </summary>
        public int TestSpeed {
            // This and the following getters return only the values fixed in the constructor.
            get { return _myTestSpeed; }
        }

        /// <summary>
        /// Gets the correction factor
        /// </summary>
        public int TyreCorrectionFactor {
            get { return _myTyreCorrectionFactor; }
        }

        /// <summary>
        /// Gets the fixed distance track length to use when performing CalD tests
        /// </summary>
        public int FixedDistanceTrackLength
        {
            get { return _myFixedDistanceTrackLength;}
        }

        /// <summary>
        /// Gets number of runs for fixed distance 1 to use when performing CalD tests
        /// </summary>
        public int FixedDistance1NumberOfRuns
        {
            get { return _myFixedDistance1NumberOfRuns; }
        }

        /// <summary>
        /// Gets number of runs for fixed distance 2 to use when performing CalD tests
        /// </summary>
        public int FixedDistance2NumberOfRuns
        {
            get { return _myFixedDistance2NumberOfRuns; }
        }

        /// <summary>
        /// Gets the testing speed to use when performing test for rpm sensor
        /// </summary>
        public int RpmSensorTestRpm{
            get { return _myRpmSensorTestRpm; }
        }

        #endregion

    }
}
