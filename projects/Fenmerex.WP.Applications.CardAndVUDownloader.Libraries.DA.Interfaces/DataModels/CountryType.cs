using System;
using System.Data;
using System.Globalization;

using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataModels
{
    /// <summary>
    /// Holds one country row read from the database. All fields are set once in the constructor and
    /// only exposed through read-only properties.
    /// </summary>
    public class CountryType
    {
        #region Private Variables
        // The CountryType information.
        private EnumSupportedCountry myCountryId;
        private string myAlphaRefTag = string.Empty;
        private string myDescription = string.Empty;
        private bool myIsSupported = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Parameterized Constructor that builds the CountryType data
        /// </summary>
        /// <param name="dataRow">Data row that contains the data to load the CountryType structure data.</param>
        public CountryType(DataRow dataRow)
        {

            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            // The column is read through its string form and parsed with the invariant culture, so
            // any value that is not a plain integer throws FormatException. The integer is cast to
            // the enum unchecked, so an id with no matching member still loads.
            int myCountryIdAsInt = int.Parse(dataRow["CountryId"].ToString(), CultureInfo.InvariantCulture);
            myCountryId = (EnumSupportedCountry)myCountryIdAsInt;
            myAlphaRefTag = dataRow["AlphaRefTag"].ToString();
            myDescription = dataRow["CountryDesc"].ToString();
            // bool.Parse accepts only "True" or "False", in any case and with surrounding white
            // space. A null column becomes an empty string and throws FormatException.
            myIsSupported = bool.Parse(dataRow["IsSupported"].ToString());
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// This function returns the CountryId value for the current CountryType.
        /// </summary>
        public EnumSupportedCountry CountryId
        {
            get { return myCountryId; }
        }

        /// <summary>
        /// This function returns the AlphaRefTag value for the current CountryType.
        /// </summary>
        public string AlphaRefTag
        {
            get { return myAlphaRefTag; }
        }

        /// <summary>
        /// This function returns the Description value for the current CountryType.
        /// </summary>
        public string Description
        {
            get { return myDescription; }
        }

        /// <summary>
        /// This function returns the IsSupported value for the current CountryType.
        /// </summary>
        public bool IsSupported
        {
            get { return myIsSupported; }
        }
        #endregion
    }
}
