// The second halves of the partial classes DigitalBenchTestType and TyreCorrectionFactor (part 137), which lack the
// RetrieveResourceId that IIndividualSetting (called by the update view models) needs. DigitalBenchTestType names
// the existing WPResources key; the tyre correction factor has none, so it gives "NoResource" like IxladexLinearFactor.
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public partial class DigitalBenchTestType
    {
        public string RetrieveResourceId()
        {
            return "WPDigitalBenchTestType";
        }
    }

    public partial class TyreCorrectionFactor
    {
        public string RetrieveResourceId()
        {
            return "NoResource";
        }
    }
}
