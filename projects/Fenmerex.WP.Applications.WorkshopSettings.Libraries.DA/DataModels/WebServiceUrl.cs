/*
 * Holds the web service URL setting as a string and sends it to the database as NVarChar text
 * under the Url update type, which the port setting also uses. Both validation methods compare
 * against MaximumLength, so the typing limit and the save limit stay the same.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using System.Data;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
	public class WebServiceUrl : IWebServiceUrl
	{
		private string myFieldValue;
		private WorkshopSettingsUpdateTypeEnum myType;

		public WebServiceUrl()
           
		{
			SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Url;
		}
		#region IWebServiceUrl Members

		/// <summary>
		/// Allows 1 to 500 characters; the text is not checked as an address format.
		/// </summary>
		public bool ValidatePropertyForSave()
		{
            // The null test runs first, so a null value returns false instead of throwing; an
            // empty string fails the Length > 0 check.
            return (FieldValue != null && FieldValue.Length <= MaximumLength&&FieldValue.Length>0);
        }

		/// <summary>
		/// Typing stops once 500 characters are reached, matching the save limit.
		/// </summary>
		public bool ValidatePropertyForAdd(string character)
		{
			// FieldValue must not be null here. At 499 characters one more is accepted, which
			// brings the value to exactly 500.
			return (FieldValue.Length < MaximumLength);
		}

		public string FieldValue { get { return myFieldValue; } set { myFieldValue = value; } }

		public SyleliaSqlParameter ReturnDatabaseParameter()
		{
			return new SyleliaSqlParameter("webServiceUrl", SqlDbType.NVarChar,FieldValue, ParameterDirection.Input);
		}
        public string RetrieveResourceId()
        {
            return "WebServiceUrl";
        }
        public int MaximumLength
        {
            // Changing this value moves both the typing limit and the save limit together.
            get { return 500; }
        }

		public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
		{
			get
			{
				return myType;
			}
			private set
			{
				myType = value;
			}
		}

		#endregion
	}
}
