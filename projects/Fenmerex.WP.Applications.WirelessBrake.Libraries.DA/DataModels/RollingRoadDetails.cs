using System;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using System.Data;
using System.Globalization;

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.DataModels
{
    /// <summary>
    /// Structure Type for Rolling Road Details
    /// </summary>
    public class RollingRoadDetails : IRollingRoadDetails
    {
        /// <summary>
        /// Rolling Road Identifier
        /// </summary>
        private EnumRollingRoadType myRollingRoadId;

        /// <summary>
        /// Rolling Road Name
        /// </summary>
        private string myRollingRoadName;

        /// <summary>
        /// Rolling Road CultureCode
        /// </summary>
        private string myCultureCode;

        /// <summary>
        /// Rolling Road Current Speed
        /// </summary>
        private short myCurrentRollingRoadTestSpeed;

        /// <summary>
        /// Rolling Road Current K Factor
        /// </summary>
        private int myCurrentRollingRoadKFactor;

        /// <summary>
        /// Rolling Road Current Multiplication Factor
        /// </summary>
        private int myCurrentRollingRoadMultiplicationFactor;

        /// <summary>
        /// Rolling Road Current Maximum L Error
        /// </summary>
        private int myCurrentRollingRoadMaxLError;

        /// <summary>
        /// Rolling Road Current Number of L Measures
        /// </summary>
        private int myCurrentRollingRoadNumLMeasures;

        /// <summary>
        /// Rolling Road Current Maximum Discard Percentage
        /// </summary>
        private int myCurrentRollingRoadMaxDiscardPercentage;

        /// <summary>
        /// Rolling Road Current L Factor Auto Correction Threshold
        /// </summary>
        private int myCurrentRollingRoadLFactAutoCorrThresh;

        /// <summary>
        /// Rolling Road Current Auto Correction Factor
        /// </summary>
        private double myCurrentRollingRoadAutoCorrFact;

        /// <summary>
        /// Standard Constructor
        /// </summary>
        /// <param name="dataRow">
        /// The data structure with all the variables.
        /// </param>
        public RollingRoadDetails(DataRow dataRow)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            int tmpRollingRoadId;
            // The ID column must parse as an integer or construction throws, but the parsed value
            // is not stored anywhere.
            tmpRollingRoadId = Int32.Parse(dataRow["ID"].ToString(), System.Globalization.CultureInfo.InvariantCulture);

            string tmpRollingRoadEnum = dataRow["RollingRoadEnum"].ToString();
            // RBTError is the fallback used when the enum name column is empty.
            EnumRollingRoadType tmpReturnRbtEnum = EnumRollingRoadType.RBTError;

            // A NULL column also turns into an empty string through ToString, so it gets the
            // RBTError fallback too.
            if (tmpRollingRoadEnum != string.Empty)
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
                // is not a member; it also accepts numeric text such as "2" and any comma list of
                // names.
                tmpReturnRbtEnum = (EnumRollingRoadType)Enum.Parse(typeof(EnumRollingRoadType), tmpRollingRoadEnum);
            }

            this.myRollingRoadId = tmpReturnRbtEnum;
            this.myRollingRoadName = dataRow["RollingRoadType"].ToString();            
            // CultureCode is filled from the ResourceID column, not from a column named
            // CultureCode.
            this.myCultureCode = dataRow["ResourceID"].ToString();
            // These unboxing casts need the exact stored type: RoadTestSpeed must come back as a
            // smallint (Int16) and the others as int (Int32). Any other type, or DBNull, throws
            // InvalidCastException.
            this.myCurrentRollingRoadTestSpeed = (short)dataRow["RoadTestSpeed"];
            this.myCurrentRollingRoadKFactor = (int)dataRow["KFactor"];
            this.myCurrentRollingRoadMultiplicationFactor = (int)dataRow["MultiFactor"];
            this.myCurrentRollingRoadMaxLError = (int)dataRow["MaxLError"];
            this.myCurrentRollingRoadNumLMeasures = (int)dataRow["NumLMeasures"];
            this.myCurrentRollingRoadMaxDiscardPercentage = (int)dataRow["MaxDiscard"];
            this.myCurrentRollingRoadLFactAutoCorrThresh = (int)dataRow["LFactAutoCorrThresh"];
            // Converted from text using the current thread culture, so a value written with a
            // decimal point can misparse or throw where the culture uses a comma; a NULL gives an
            // empty string and throws.
            this.myCurrentRollingRoadAutoCorrFact = Convert.ToDouble(dataRow["AutoCorrFact"].ToString());
        }

        /// <summary>
        /// RollingRoadDetails Identifier
        /// </summary>
        public EnumRollingRoadType RollingRoadTypeId { get { return this.myRollingRoadId; } }

        /// <summary>
        /// RollingRoadDetails Name
        /// </summary>
        public string RollingRoadName { get { return this.myRollingRoadName; } }

        /// <summary>
        /// Used for setting the current speed
        /// </summary>
        public short CurrentRollingRoadTestSpeed { get { return this.myCurrentRollingRoadTestSpeed; } }

        /// <summary>
        /// Used for setting the current K Factor
        /// </summary>
        public int CurrentRollingRoadKFactor { get { return this.myCurrentRollingRoadKFactor; } }

        /// <summary>
        /// Used for setting the current Multiplication Factor
        /// </summary>
        public int CurrentRollingRoadMultiplicationFactor { get { return this.myCurrentRollingRoadMultiplicationFactor; } }

        /// <summary>
        /// Used for setting the current Maximum L Error
        /// </summary>
        public int CurrentRollingRoadMaxLError { get { return this.myCurrentRollingRoadMaxLError; } }

        /// <summary>
        /// Used for setting the current Number of L Measures
        /// </summary>
        public int CurrentRollingRoadNumLMeasures { get { return this.myCurrentRollingRoadNumLMeasures; } }

        /// <summary>
        /// Used for setting the current Maximum Discard Percentage
        /// </summary>
        public int CurrentRollingRoadMaxDiscardPercentage { get { return this.myCurrentRollingRoadMaxDiscardPercentage; } }

        /// <summary>
        /// Used for setting the current L Factor Auto Correction Threshold
        /// </summary>
        public int CurrentRollingRoadLFactAutoCorrThresh { get { return this.myCurrentRollingRoadLFactAutoCorrThresh; } }

        /// <summary>
        /// Used for setting the current Auto Correction Factor
        /// </summary>
        public double CurrentRollingRoadAutoCorrFact { get { return this.myCurrentRollingRoadAutoCorrFact; } }
    }
}
