/*
 * Reads one rolling-road configuration from a database row into read-only fields and exposes them
 * through getter-only properties. The row supplies the rolling-road type, its name and culture
 * code, and the test speed, K-factor, multiplication factor, L-error limit, L-measure count and
 * discard percentage. All values are fixed once the constructor finishes, and any missing column,
 * unparseable text or mismatched column type makes construction throw.
 */
using System;
using System.Data;
using System.Globalization;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels {
    /// <summary>
    /// Represents details of a Tacho test
    /// </summary>
    public class RollingRoadDetails : IRollingRoadDetails {

        #region Rolling Road Private Variables

        /// <summary>
        /// The tacho rolling road id
        /// </summary>
        private readonly EnumRollingRoadType _myRollingRoadId;

        /// <summary>
        /// The tacho rolling road name
        /// </summary>
        private readonly string _myRollingRoadName;

        /// <summary>
        /// Gets culture code of Vehicle
        /// </summary>
        private readonly string _myCultureCode;

        /// <summary>
        /// Gets speed at which to perform Tacho calibration tests
        /// </summary>
        private readonly short _myCurrentRollingRoadTestSpeed;

        /// <summary>
        /// Gets rolling road K-Factor
        /// </summary>
        private readonly int _myCurrentRollingRoadKFactor;

        /// <summary>
        /// Gets rolling road multiplication factor
        /// </summary>
        private readonly int _myCurrentRollingRoadMultiplicationFactor;

        /// <summary>
        /// Gets max L error for tacho tests
        /// </summary>
        private readonly int _myCurrentRollingRoadMaxLError;

        /// <summary>
        /// Gets number of L measures
        /// </summary>
        private readonly int _myCurrentRollingRoadNumLMeasures;

        /// <summary>
        /// Gets max discard percentage for tacho tests
        /// </summary>
        private readonly int _myCurrentRollingRoadMaxDiscardPercentage;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of tacho test data object
        /// </summary>
        /// <param name="dataRow">Database data table used to populate rolling road details</param>
        public RollingRoadDetails(DataRow dataRow) {
            // A null row is rejected up front instead of failing on the first column lookup.
            if (dataRow == null) {
                throw new ArgumentNullException(nameof(dataRow));
            }

            // Gets enumerator value as string from database
            var someInt = int.Parse(dataRow["ID"].ToString(), CultureInfo.InvariantCulture);
            // Enum.Parse below matches member names case-sensitively and throws ArgumentException
            // for text that matches no member. Numeric text is accepted even when no member has
            // that value.
            var rollingRoadEnumText = dataRow["RollingRoadEnum"].ToString();              

            // Parses the enumerator string into enum type
            var rollingRoadType = (EnumRollingRoadType)Enum.Parse(typeof(EnumRollingRoadType), rollingRoadEnumText);

            _myRollingRoadId = rollingRoadType;
            // The name and the culture code are taken as text, so a DBNull field becomes an empty
            // string.
            _myRollingRoadName = dataRow["RollingRoadType"].ToString();
            _myCultureCode = dataRow["ResourceID"].ToString();
            // This is a direct unboxing cast, so it only works when the column holds an Int16. An
            // Int32 column or a DBNull value throws InvalidCastException.
            _myCurrentRollingRoadTestSpeed = (short)dataRow["RoadTestSpeed"];
            // The remaining casts likewise need Int32 columns exactly, unlike the text parsing
            // used for the ID column above.
            _myCurrentRollingRoadKFactor = (int)dataRow["KFactor"];
            _myCurrentRollingRoadMultiplicationFactor = (int)dataRow["MultiFactor"];
            _myCurrentRollingRoadMaxLError = (int)dataRow["MaxLError"];
            _myCurrentRollingRoadNumLMeasures = (int)dataRow["NumLMeasures"];
            _myCurrentRollingRoadMaxDiscardPercentage = (int)dataRow["MaxDiscard"];
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// This and the following getters return the fields set in the constructor, so the values
        /// cannot change afterwards.
        /// </summary>
        public EnumRollingRoadType RollingRoadTypeId {
            get { return _myRollingRoadId; }
        }

        public string RollingRoadName {
            get { return _myRollingRoadName; }
        }

        public short CurrentRollingRoadTestSpeed {
            get { return _myCurrentRollingRoadTestSpeed; }
        }

        public int CurrentRollingRoadKFactor {
            get { return _myCurrentRollingRoadKFactor; }
        }

        public int CurrentRollingRoadMultiplicationFactor {
            get { return _myCurrentRollingRoadMultiplicationFactor; }
        }

        public int CurrentRollingRoadMaxLError {
            get { return _myCurrentRollingRoadMaxLError; }
        }

        public int CurrentRollingRoadNumLMeasures {
            get { return _myCurrentRollingRoadNumLMeasures; }
        }

        public int CurrentRollingRoadMaxDiscardPercentage {
            get { return _myCurrentRollingRoadMaxDiscardPercentage; }
        }
        #endregion
    }

}
