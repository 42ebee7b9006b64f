/*
 * Models the fax-number setting as text built one keystroke at a time, checked per character on
 * add and as a whole on save, then sent as the NVarChar parameter faxNumber. Its update route is
 * fixed to Database by the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class FaxNumber:IFaxNumber
    {
        string _fieldValue;
        private WorkshopSettingsUpdateTypeEnum _settingsUpdateType;

        public FaxNumber()
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.Database;
        }

        public bool ValidatePropertyForSave()
        {
            // Checks length only, from 1 to 20 characters; the character filter lives in
            // ValidatePropertyForAdd.
            return FieldValue != null && (FieldValue.Length <= MaximumLength && FieldValue.Length > 0);

        }

        public bool ValidatePropertyForAdd(string character)
        {
            var isValid = false;
            var number = 0;


            // The length test runs first, so once 20 characters are held every character is
            // refused, even a digit.
            if (FieldValue.Length < MaximumLength)
            {
                // Any text that int.TryParse accepts counts as valid, so "7" passes; otherwise the
                // character must be exactly "(", ")" or "+". For example, "-" fails both tests and
                // is refused.
                if (int.TryParse(character, out number))
                    isValid = true;
                else
                {
                    var listOfAllowedCharacters = new List<string>(3)
                        {
                            "(",
                            ")",
                            "+"
                        };

                    if (listOfAllowedCharacters.Any(s => s == character))
                        isValid = true;
                }
            }

            return isValid;
        }


        public string FieldValue
        {
            get { return _fieldValue; }
            set { _fieldValue = value; }
        }


        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            return new SyleliaSqlParameter("faxNumber", System.Data.SqlDbType.NVarChar, FieldValue, System.Data.ParameterDirection.Input);
        }


        public WorkshopSettingsUpdateTypeEnum SettingsUpdateType
        {
            get { return _settingsUpdateType; }
            private set { _settingsUpdateType = value; }
        }


        public string RetrieveResourceId()
        {
            return "FaxNumber";
        }

        public int MaximumLength
        {
            get { return 20; }
        }
    }
}
