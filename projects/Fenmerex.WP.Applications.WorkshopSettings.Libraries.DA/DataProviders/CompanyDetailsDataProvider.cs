/*
 * Reads and updates the workshop's company contact details through stored procedures on the
 * DataProviderBase connection. ReturnCompanyDetails maps exactly one result row onto a
 * CompanyDetails model, turning each column into a string; with any other row count every property
 * keeps its default. Both UpdateCompanyDetails overloads call the same update procedure: one
 * forwards a single parameter built by an IIndividualSetting, the other sends all four address
 * lines at once. ResetWorkshopLocationFlag runs a procedure with no parameters.
 */
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class CompanyDetailsDataProvider : DataProviderBase, ICompanyDetailsDataProvider
    {
        public CompanyDetailsDataProvider(string serverName, string databaseName) 
            : base(serverName, databaseName)
        {
        }

        public ICompanyDetails ReturnCompanyDetails()
        {
            var companyDetailsObject = new CompanyDetails();
            var table = GetData("usp_WorkshopCompanyDetails_Select", null);

            // A row count of zero, or of two or more, leaves the model unpopulated, so callers
            // cannot tell an empty table from a duplicated one.
            if (table.Rows.Count == 1)
            {
                // A DBNull column becomes an empty string here, because DBNull.ToString returns
                // String.Empty.
                companyDetailsObject.CompanyName = table.Rows[0]["CompanyName"] != null ? table.Rows[0]["CompanyName"].ToString() : string.Empty;
                companyDetailsObject.AddressLine1 = table.Rows[0]["AddressLine1"] != null ? table.Rows[0]["AddressLine1"].ToString() : string.Empty;
                companyDetailsObject.AddressLine2 = table.Rows[0]["AddressLine2"] != null ? table.Rows[0]["AddressLine2"].ToString() : string.Empty;
                companyDetailsObject.AddressLine3 = table.Rows[0]["AddressLine3"] != null ? table.Rows[0]["AddressLine3"].ToString() : string.Empty;
                companyDetailsObject.AddressLine4 = table.Rows[0]["AddressLine4"] != null ? table.Rows[0]["AddressLine4"].ToString() : string.Empty;
                companyDetailsObject.TelephoneNumber = table.Rows[0]["TelephoneNumber"] != null ? table.Rows[0]["TelephoneNumber"].ToString() : string.Empty;
                companyDetailsObject.Postcode = table.Rows[0]["Postcode"] != null ? table.Rows[0]["Postcode"].ToString() : string.Empty;
                companyDetailsObject.FaxNumber = table.Rows[0]["FaxNumber"] != null ? table.Rows[0]["FaxNumber"].ToString() : string.Empty;
                companyDetailsObject.EMailAddress = table.Rows[0]["EMailAddress"] != null ? table.Rows[0]["EMailAddress"].ToString() : string.Empty;
                companyDetailsObject.Country = table.Rows[0]["Country"] != null ? table.Rows[0]["Country"].ToString() : string.Empty;
            }

            return companyDetailsObject;
        }

        /// <summary>
        /// The IIndividualSetting's parameter alone decides which column is written; this method
        /// only wraps it in a one-element list.
        /// </summary>
        public bool UpdateCompanyDetails(IIndividualSetting individualSetting)
        {
            var parameterList = new List<SyleliaSqlParameter>
            {
                individualSetting.ReturnDatabaseParameter()
            };

            var returnValue = Execute("usp_WorkshopCompanyAddressDetails_Update", parameterList);

            return returnValue > 0;
        }
        /// <summary>
        /// Sends all four address lines in one call to the procedure the single-setting overload
        /// also uses, so that procedure receives either one parameter or these four, depending on
        /// the overload.
        /// </summary>
        public bool UpdateCompanyDetails(IAddressDetails addressDetails)
        {
            var parameterList = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("addressLine1", SqlDbType.NVarChar, addressDetails.AddressLine1, ParameterDirection.Input),
                new SyleliaSqlParameter("addressLine2", SqlDbType.NVarChar, addressDetails.AddressLine2, ParameterDirection.Input),
                new SyleliaSqlParameter("addressLine3", SqlDbType.NVarChar, addressDetails.AddressLine3, ParameterDirection.Input),
                new SyleliaSqlParameter("addressLine4", SqlDbType.NVarChar, addressDetails.AddressLine4, ParameterDirection.Input)
            };
            
            var returnValue = Execute("usp_WorkshopCompanyAddressDetails_Update", parameterList);

            // All four address lines sit in the single company-details row, so success is any
            // affected row, as in the single-field overload.
            return returnValue > 0;
        }

        /// <summary>
        /// Succeeds when any row is affected, as the updates above do.
        /// </summary>
        public bool ResetWorkshopLocationFlag()
        {
            // Passing null for the parameter list runs the procedure with no arguments, the same
            // way GetData is called for the selects in these providers.
            var returnValue = Execute("usp_ResetOptimoGnssLocationFlag", null);
            return returnValue > 0;
        }
    }
}
