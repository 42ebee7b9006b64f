/*
 * Reads and sets the current language and lists every supported language, mapping result rows to
 * Language models. ReturnSelectedLanguage reads only the first row of its result, while
 * ReturnSupportedLanguages passes the whole table to BuildLanguageList, which produces one model
 * per row. UpdateLanguage sends only the numeric LanguageRef, so the description, culture and
 * keyboard of its argument are not used here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class LanguageDataProvider : DataProviderBase, ILanguageDataProvider
    {
        public LanguageDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        public ILanguage ReturnSelectedLanguage()
        {
            var languageObject = new Language();
            var table = GetData("usp_CurrentLangage_Select", null);

            // With no rows, the model gets empty strings and LanguageRef 0; with several rows,
            // only the first is read.
            if (table.Rows.Count <1)
            {
                languageObject.LanguageDescription = string.Empty;
                languageObject.LanguageRef = 0;
                languageObject.Culture = string.Empty;
                languageObject.Keyboard = string.Empty;
            }
            else
            {
                languageObject.LanguageDescription = table.Rows[0]["LanguageDesc"].ToString();
                languageObject.LanguageRef = Convert.ToInt32(table.Rows[0]["LanguageId"]);
                languageObject.Culture = table.Rows[0]["CultureCode"].ToString();
                languageObject.Keyboard = table.Rows[0]["Keyboard"].ToString();
            }



            return languageObject;
        }


        public bool UpdateLanguage(ILanguage language)
        {
            var parameterList = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("LanguageRef", SqlDbType.SmallInt, language.LanguageRef, ParameterDirection.Input)
            };

            var returnValue = Execute("usp_CurrentLanguage_Update", parameterList);
            // Success here needs exactly one affected row, which is stricter than the other
            // providers' greater-than-zero test, so an update touching two rows reports false.
            return returnValue == 1;
        }

        public IList<ILanguage> ReturnSupportedLanguages()
        {
            var table = GetData("usp_SupportedLanguageAll_Select", null);
            var list = BuildLanguageList(table);

            return list;
        }

        private static IList<ILanguage> BuildLanguageList(DataTable dataTable)
        {
            var list = new List<ILanguage>();

            foreach (DataRow dataRow in dataTable.Rows)
            {
                var newObject = new Language();

                // A row that fails this check is still added, as a Language with default values,
                // so the list always has one entry per row of the table.
                if ((dataRow["LanguageDesc"] != null) && (dataRow["LanguageId"] != null))
                {
                    newObject.LanguageDescription = dataRow["LanguageDesc"].ToString();
                    newObject.LanguageRef = Convert.ToInt32(dataRow["LanguageId"]);
                    newObject.Culture = dataRow["CultureCode"].ToString();
                    newObject.Keyboard = dataRow["Keyboard"].ToString();
                }

                list.Add(newObject);
            }

            return list;
        }
    }
}
