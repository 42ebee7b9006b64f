using System;
using System.Data;
#if NET
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataModels;
#else
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataModels;
#endif

#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataModels
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataModels
#endif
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
