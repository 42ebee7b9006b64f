/*
 * Models the web-service port setting as text of exactly four characters holding a positive
 * number. The value is sent to the database as an Int parameter named webServicePort, and the
 * update type is fixed to Url in the constructor.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using System.Data;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
	public class WebServicePort : IWebServicePort
	{
		private string myFieldValue;
		private WorkshopSettingsUpdateTypeEnum myType;

		public WebServicePort()
          
		{
			SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Url;
		}
		#region IWebServicePort Members

		public bool ValidatePropertyForSave()
		{
			int port;
			// The length must equal 4, not merely stay within it, so '80' fails while '0080' and
			// '8080' pass. '-123' is four characters and parses, but the port < 1 test refuses it.
			return (FieldValue != null && FieldValue.Length==MaximumLength && int.TryParse(FieldValue, out port) && !(port < 1));
		}

		public bool ValidatePropertyForAdd(string character)
		{
			return (FieldValue.Length < MaximumLength);
		}

		public string FieldValue { get { return myFieldValue; } set { myFieldValue = value; } }

		public SyleliaSqlParameter ReturnDatabaseParameter()
		{
			return new SyleliaSqlParameter("webServicePort", SqlDbType.Int, int.Parse(FieldValue), ParameterDirection.Input);
		}  

		public string RetrieveResourceId()
		{
			return "WebServicePort";
		}
        public int MaximumLength
        {
            get { return 4; }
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
