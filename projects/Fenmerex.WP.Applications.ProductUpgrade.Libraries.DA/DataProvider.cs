// Declared in no part: written from its caller (DetectUsbViewModel.Populate, part 100), which shows
// "<WPVersion>: <build>" and compares its last dotted numbers with an installer's version.
using System.Diagnostics;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA
{
    public class DataProvider : IProductUpgradeDataProvider
    {
        /// <summary>
        /// The file version of the installed platform ("2.4.0.76"), which every one of its assemblies carries.
        /// </summary>
        public string GetSoftwareBuild()
        {
            return FileVersionInfo.GetVersionInfo(typeof(DataProvider).Assembly.Location).FileVersion;
        }
    }
}
