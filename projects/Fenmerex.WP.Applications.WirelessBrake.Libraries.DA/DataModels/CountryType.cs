using System;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using System.Data;
using System.Globalization;

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.DataModels
{
    /// <summary>
    /// Structure Type for Country
    /// </summary>
    public class CountryType : ICountryType
    {
        /// <summary>
        /// Country Identifier
        /// </summary>
        EnumSupportedCountry myCountryId;

        /// <summary>
        /// Alpha Reference Tag
        /// </summary>
        string myAlphaRefTag;

        /// <summary>
        /// Description
        /// </summary>
        string myDescription;

        /// <summary>
        /// Is Supported
        /// </summary>
        bool myIsSupported;

        /// <summary>
        /// Standard Constructor
        /// </summary>
        /// <param name="dataRow">
        /// The data structure with all the variables.
        /// </param>
        public CountryType(DataRow dataRow)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            int tmpCountryId;
            // The column is read through its string form and parsed with the invariant culture, so
            // a null column value or non-numeric text throws here.
            tmpCountryId = Int32.Parse(dataRow["CountryId"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            // The cast does no range check; an identifier that has no matching enum member is kept
            // as a bare number.
            this.myCountryId = (EnumSupportedCountry)tmpCountryId;
            
            this.myAlphaRefTag = dataRow["AlphaRefTag"].ToString();
            this.myDescription = dataRow["CountryDesc"].ToString();
            // Boolean.Parse accepts only "True" or "False" in any letter case, so a database bit
            // column read as text works, but a NULL or "1" throws FormatException.
            this.myIsSupported = Boolean.Parse(dataRow["IsSupported"].ToString());
        }

        /// <summary>
        /// Countries Identifier
        /// </summary>
        public EnumSupportedCountry CountryId { get { return this.myCountryId; } }

        /// <summary>
        /// Countries AlphaRefTag
        /// </summary>
        public string AlphaRefTag { get { return this.myAlphaRefTag; } }

        /// <summary>
        /// Countries Description
        /// </summary>
        public string Description { get { return this.myDescription; } }

        /// <summary>
        /// Is Supported
        /// </summary>
        public bool IsSupported { get { return this.myIsSupported; } }
    }
}
