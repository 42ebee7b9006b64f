/*
 * Models the telephone-number setting for editing and saving. ValidatePropertyForAdd judges one
 * more character against the current text, ValidatePropertyForSave judges the whole text, and
 * ReturnDatabaseParameter wraps the text as an NVarChar input parameter named telephoneNumber. The
 * update type is fixed to StringValue in the constructor, and its setter is private, so it cannot
 * change afterwards.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using System.Data;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class TelephoneNumber : ITelephoneNumber
    {
       
        private string myFieldValue; 
        private WorkshopSettingsUpdateTypeEnum myType;

        public TelephoneNumber()
           
        {
            SettingsUpdateType = WorkshopSettingsUpdateTypeEnum.StringValue;
        }
        #region ITelephoneNumber Members

        public bool ValidatePropertyForSave()
        {
            // Save checks only the length, so 1 to 20 characters pass whatever they contain;
            // character rules are applied only in ValidatePropertyForAdd.
            return (FieldValue != null && FieldValue.Length <= MaximumLength&&FieldValue.Length>0);
        }

        public bool ValidatePropertyForAdd(string character)
        {
            bool returnVal = false;
            int myResult;
            // Once the text already holds 20 characters, every character is refused. Below that,
            // anything int.TryParse accepts, or one of ( ) +, is allowed: '7' and '+' pass, while
            // 'a' and '-' fail.
            if (!(FieldValue.Length >= MaximumLength))
            {
                if (!int.TryParse(character, out myResult))
                {
                    if (character == "(" || character == ")" || character == "+")
                    {

                        returnVal = true;
                    }
                }
                else
                {
                    returnVal = true;
                }
            }
            return returnVal;
        }

        public string FieldValue { get { return myFieldValue; } set { myFieldValue = value; } }

        public SyleliaSqlParameter ReturnDatabaseParameter()
        {
            return new SyleliaSqlParameter("telephoneNumber", SqlDbType.NVarChar, FieldValue, ParameterDirection.Input);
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
        public string RetrieveResourceId()
        {
            return "TelephoneNumber";
        }
        public int MaximumLength
        {
            get { return 20; }
        }

        #endregion
    }
}
