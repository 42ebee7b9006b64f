namespace Fenmerex.WP.Applications.Taximeter.Libraries.DA.DataModels
{
    using System;
    using System.Data;
    using System.Globalization;

    using Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// Defines information associated with the current rolling road type.
    /// </summary>
	public class RollingRoadDetails : IRollingRoadDetails
	{
		#region Fields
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
		#endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RollingRoadDetails" /> class.
        /// </summary>
        /// <param name="dataRow">The data row from which to initialize.</param>
        public RollingRoadDetails(DataRow dataRow)
		{
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            // The ID column is parsed but never stored; a non-numeric or DBNull value still throws
            // a FormatException here and aborts construction.
            int rollingRoadTypeId = int.Parse(dataRow["ID"].ToString(), CultureInfo.InvariantCulture);
            string rollingRoadEnumAsString = dataRow["RollingRoadEnum"].ToString();

            // default to other
            EnumRollingRoadType rollingRoadType = EnumRollingRoadType.ROLLING_ROAD_GENERIC;

            // fallback in case of DBNull etc.
            if (rollingRoadEnumAsString != string.Empty)
            {
                // Enum.Parse is case-sensitive and throws ArgumentException when the text names no
                // member of EnumRollingRoadType, so only an empty value falls back to
                // ROLLING_ROAD_GENERIC.
                rollingRoadType = (EnumRollingRoadType)Enum.Parse(typeof(EnumRollingRoadType), rollingRoadEnumAsString);
            }
            
            // The parsed enum, not the numeric ID column, becomes the rolling road identifier.
            this.myRollingRoadId = rollingRoadType;
			this.myRollingRoadName = dataRow["RollingRoadType"].ToString();
			// ResourceID is kept as the culture code but has no public accessor on this class.
			this.myCultureCode = dataRow["ResourceID"].ToString();
            // Direct unboxing casts need the column types to match exactly: RoadTestSpeed must
            // come back as a smallint and the following columns as int, or an InvalidCastException
            // is thrown; DBNull also fails here.
            this.myCurrentRollingRoadTestSpeed = (short)dataRow["RoadTestSpeed"];
            this.myCurrentRollingRoadKFactor = (int)dataRow["KFactor"];
            this.myCurrentRollingRoadMultiplicationFactor = (int)dataRow["MultiFactor"];
            this.myCurrentRollingRoadMaxLError = (int)dataRow["MaxLError"];
            this.myCurrentRollingRoadNumLMeasures = (int)dataRow["NumLMeasures"];
            this.myCurrentRollingRoadMaxDiscardPercentage = (int)dataRow["MaxDiscard"];
            this.myCurrentRollingRoadLFactAutoCorrThresh = (int)dataRow["LFactAutoCorrThresh"];
            this.myCurrentRollingRoadAutoCorrFact = Convert.ToDouble(dataRow["AutoCorrFact"].ToString());
		}
		#endregion



		#region Properties
		/// <summary>
		/// Gets RollingRoadTypeId.
		/// </summary>
		public EnumRollingRoadType RollingRoadTypeId
        {
            get { return this.myRollingRoadId; }
        }

		/// <summary>
		/// Gets RollingRoadName.
		/// </summary>
		public string RollingRoadName
        {
            get { return this.myRollingRoadName; }
        }

        /// <summary>
        /// Gets the current rolling road test speed.
        /// </summary>
        public short CurrentRollingRoadTestSpeed
        {
            get { return this.myCurrentRollingRoadTestSpeed; }
        }

        /// <summary>
        /// Gets the current rolling road k  factor
        /// </summary>
        public int CurrentRollingRoadKFactor
        {
            get { return this.myCurrentRollingRoadKFactor; }
        }

        /// <summary>
        /// Gets the current rolling road multiplication factor.
        /// </summary>
        public int CurrentRollingRoadMultiplicationFactor
        {
            get { return this.myCurrentRollingRoadMultiplicationFactor; }
        }

        /// <summary>
        /// Gets the mxiumum rolling road l error.
        /// </summary>
        public int CurrentRollingRoadMaxLError
        {
            get { return this.myCurrentRollingRoadMaxLError; }
        }

        /// <summary>
        /// Gets the current rolling road num l measures value.
        /// </summary>
        public int CurrentRollingRoadNumLMeasures
        {
            get { return this.myCurrentRollingRoadNumLMeasures; }
        }

        /// <summary>
        /// Gets the current rolling road maximum discard percentage.
        /// </summary>
        public int CurrentRollingRoadMaxDiscardPercentage
        {
            get { return this.myCurrentRollingRoadMaxDiscardPercentage; }
        }

        /// <summary>
        /// Gets the current rolling road l fact auto corr thresh.
        /// </summary>
        public int CurrentRollingRoadLFactAutoCorrThresh
        {
            get { return this.myCurrentRollingRoadLFactAutoCorrThresh; }
        }

        /// <summary>
        /// Gets the current rolling road auto corr factor.
        /// </summary>
        public double CurrentRollingRoadAutoCorrFact
        {
            get { return this.myCurrentRollingRoadAutoCorrFact; }
        }
		#endregion
	}
}
