/*
 * Static properties that hold a workshop setting, plus flags for whether a new language or a new
 * country is being edited.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.ViewModelHelper
{
    public static class FieldToEdit
    {
        public static IIndividualSetting WorkshopSettingProperty { get; set; }

        public static bool IsNewLanguage { get; set; }

        public static bool IsNewCountry { get; set; }
    }
}
