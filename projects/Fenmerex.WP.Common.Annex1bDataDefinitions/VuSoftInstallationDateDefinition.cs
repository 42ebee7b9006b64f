/*
 * Holds a software installation time as a MimicType of TimeRealDefinition. The default is a newly
 * created TimeRealDefinition.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuSoftInstallationDateDefinition : BaseClasses.MimicType<TimeRealDefinition>
    {
        public VuSoftInstallationDateDefinition()
        {
            Value = new TimeRealDefinition();
        }

        public VuSoftInstallationDateDefinition(TimeRealDefinition initVal)
        {
            Value = initVal;
        }
    }
}
