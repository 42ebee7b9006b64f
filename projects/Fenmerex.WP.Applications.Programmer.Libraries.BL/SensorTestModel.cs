/*
 * Exposes only a fixed title string; this model has no other state or behaviour.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class SensorTestModel: ISensorTestModel
    {
        public string Title
        {
            get
            {
                return "Sensor Test Model";
            }
        }
    }
}
