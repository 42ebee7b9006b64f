/*
 * Takes a snapshot of one rolling road's calibration settings from a DataRow. The constructor
 * reads every column once into a private field, and each property is a plain getter, so the object
 * never changes after construction. Columns are read in four ways: text parsing for the
 * identifiers, direct unboxing for the short and int settings, string conversion for the doubles
 * and the register-speed flag, and DBNullConverter for the correction-factor flag.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    using System;
    using System.Data;
    using System.Globalization;
    using Interfaces.DataModels;
    using Common.XCut.Enum;
    using Common.Utils;

    public class RollingRoadDetails : IRollingRoadDetails
    {

        private EnumRollingRoadType myRollingRoadId;
        private string myRollingRoadName;
        private string myCultureCode;
        private short myCurrentRollingRoadTestSpeed;
        private int myCurrentRollingRoadKFactor;
        private int myCurrentRollingRoadMultiplicationFactor;
        private int myCurrentRollingRoadMaxLError;
        private int myCurrentRollingRoadNumLMeasures;
        private int myCurrentRollingRoadMaxDiscardPercentage;
        private int myCurrentRollingRoadLFactAutoCorrThresh;
        private double myCurrentRollingRoadAutoCorrFact;
        private int myCurrentRollingRoadGlobalFactor;
        private double myCurrentRollingRoadLinearFactor;
        private bool myCurrentRollingRoadRegisterSpeedSetting;
        private bool myCurrentRollingRoadIxladexCorrectionFactorEnabled;

        public RollingRoadDetails(DataRow dataRow)
        {
            DBNullConverter obj = new DBNullConverter();
            // The null check runs after the converter is created but before any column is touched,
            // so a null row throws ArgumentNullException.
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            var tempId = int.Parse(dataRow["ID"].ToString(), CultureInfo.InvariantCulture);
            // An empty value, which is also what a DBNull cell gives through ToString, leaves the
            // type as NullRollingRoad. Any other text goes to Enum.Parse, which matches member
            // names case-sensitively or accepts a numeric string, and throws ArgumentException for
            // an unknown name.
            var tempEnum = dataRow["RollingRoadEnum"].ToString();
            EnumRollingRoadType tempRollingRoadEnum = EnumRollingRoadType.NullRollingRoad;
            if (tempEnum != string.Empty)
            {
                tempRollingRoadEnum = (EnumRollingRoadType)Enum.Parse(typeof (EnumRollingRoadType), tempEnum);
            }
            myRollingRoadId = tempRollingRoadEnum;
            myRollingRoadName = dataRow["RollingRoadType"].ToString();
            myCultureCode = dataRow["ResourceID"].ToString();
            // These are unboxing casts, not conversions. The column must already hold exactly a
            // short here and an int in the casts below, so a DBNull value or a column typed as
            // long or decimal throws InvalidCastException.
            myCurrentRollingRoadTestSpeed = (short) dataRow["RoadTestSpeed"];
            myCurrentRollingRoadKFactor = (int)dataRow["KFactor"];
            myCurrentRollingRoadMultiplicationFactor = (int) dataRow["MultiFactor"];
            myCurrentRollingRoadMaxLError = (int)dataRow["MaxLError"];
            myCurrentRollingRoadNumLMeasures = (int)dataRow["NumLMeasures"];
            myCurrentRollingRoadMaxDiscardPercentage = (int)dataRow["MaxDiscard"];
            myCurrentRollingRoadLFactAutoCorrThresh = (int)dataRow["LFactAutoCorrThresh"];
            myCurrentRollingRoadAutoCorrFact = Convert.ToDouble(dataRow["AutoCorrFact"].ToString());
            myCurrentRollingRoadGlobalFactor = (int)dataRow["GlobalFact"];
            myCurrentRollingRoadLinearFactor = Convert.ToDouble(dataRow["LinearFact"].ToString());
            // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case and
            // surrounding white space; a DBNull cell turns into an empty string and throws
            // FormatException.
            myCurrentRollingRoadRegisterSpeedSetting = Convert.ToBoolean(dataRow["RegisterSpeed"].ToString());
            // This is the only column read through DBNullConverter.DBToType rather than through a
            // cast or a parse.
            myCurrentRollingRoadIxladexCorrectionFactorEnabled = obj.DBToType<bool>(dataRow["EnableCorrectionFactor"]);
        }

        public EnumRollingRoadType RollingRoadTypeId
        {
            get
            {
                return myRollingRoadId;
            }
        }

        public string RollingRoadName
        {
            get { return myRollingRoadName; }
        }

        public short CurrentRollingRoadTestSpeed
        {
            get { return myCurrentRollingRoadTestSpeed; }
        }

        public int CurrentRollingRoadKFactor
        {
            get { return myCurrentRollingRoadKFactor; }
        }

        public int CurrentRollingRoadMultiplicationFactor
        {
            get { return myCurrentRollingRoadMultiplicationFactor; }
        }

        public int CurrentRollingRoadMaxLError
        {
            get { return myCurrentRollingRoadMaxLError; }
        }

        public int CurrentRollingRoadNumLMeasures
        {
            get { return myCurrentRollingRoadNumLMeasures; }
        }

        public int CurrentRollingRoadMaxDiscardPercentage
        {
            get { return myCurrentRollingRoadMaxDiscardPercentage; }
        }

        public int CurrentRollingRoadLFactAutoCorrThresh
        {
            get { return myCurrentRollingRoadLFactAutoCorrThresh; }
        }

        public double CurrentRollingRoadAutoCorrFact
        {
            get { return myCurrentRollingRoadAutoCorrFact; }
        }

        public int CurrentRollingRoadGlobalFactor
        {
            get { return myCurrentRollingRoadGlobalFactor; }
        }

        public double CurrentRollingRoadLinearFactor
        {
            get { return myCurrentRollingRoadLinearFactor; }
        }

        public bool CurrentRollingRoadRegisterSpeedSetting
        {
            get { return myCurrentRollingRoadRegisterSpeedSetting; }
        }

        public bool CurrentRollingRoadIxladexCorrectionFactorEnabled
        {
            get { return myCurrentRollingRoadIxladexCorrectionFactorEnabled; }
        }
    }
}
