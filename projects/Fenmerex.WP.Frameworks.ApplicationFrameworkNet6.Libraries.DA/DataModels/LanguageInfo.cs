using System;
using System.Data;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataModels;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataModels
{
    /// <summary>
    /// The current language, read from a row of usp_CurrentLangage_Select.
    /// </summary>
    public sealed class LanguageInfo : ILanguageInfo
    {
        public LanguageInfo(DataRow dataRow)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            CultureCode = dataRow["CultureCode"].ToString();
        }

        public string CultureCode { get; private set; }
    }
}
