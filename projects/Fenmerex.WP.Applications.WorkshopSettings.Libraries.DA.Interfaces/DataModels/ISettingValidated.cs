// Declared in no part: written from its implementers (the setting data models of part 137) and its caller
// (CompanyDetailsUpdateModel 057).
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels
{
    public interface ISettingValidated
    {
        bool ValidatePropertyForSave();
        bool ValidatePropertyForAdd(string character);
    }
}
