/*
 * Read-only country record built once from a database row. The constructor copies and converts
 * four columns, and each getter only returns its stored value, so an instance never changes after
 * construction.
 */
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using System;
using System.Data;
using System.Globalization;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels
{
    public class CountryType : ICountryType
    {
        #region Fields
        private readonly EnumSupportedCountry myCountryId = default(EnumSupportedCountry);
        private readonly string myAlphaRefTag = string.Empty;
        private readonly string myDescription = string.Empty;
        private readonly bool myIsSupported;
        #endregion

        #region Constructors

        public CountryType(DataRow dataRow)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }
            // The text is parsed with the invariant culture and cast to the enum without a range
            // check, so a number with no matching member still becomes an EnumSupportedCountry.
            // Non-numeric text throws FormatException, and so does DBNull, because ToString turns
            // it into an empty string.
            myCountryId = (EnumSupportedCountry)int.Parse(dataRow["CountryId"].ToString(), CultureInfo.InvariantCulture);
            myAlphaRefTag = dataRow["AlphaRefTag"].ToString();
            myDescription = dataRow["CountryDesc"].ToString();
            // bool.Parse accepts only "True" or "False" in any letter case. Any other text,
            // including the empty string from DBNull, throws FormatException.
            myIsSupported = bool.Parse(dataRow["IsSupported"].ToString());
        }

        #endregion

        #region Properties
        public EnumSupportedCountry CountryId
        {
            get
            {
                return myCountryId;
            }
        }

        public string AlphaRefTag
        {
            get
            {
                return myAlphaRefTag;
            }
        }

        public string Description
        {
            get
            {
                return myDescription;
            }
        }

        public bool IsSupported
        {
            get
            {
                return myIsSupported;
            }
        }
        #endregion
    }
}
