// Declared in no part: written from its implementers (the setting data models of part 137) and its callers
// (CompanyDetailsUpdateModel 057, FieldToEdit and the update view models 083, the data providers' Update* methods 137).
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels
{
    /// <summary>
    /// One editable workshop setting: its text value, how it is updated and the SQL parameter it is saved with.
    /// </summary>
    public interface IIndividualSetting
    {
        string FieldValue { get; set; }
        WorkshopSettingsUpdateTypeEnum SettingsUpdateType { get; }
        int MaximumLength { get; }
        string RetrieveResourceId();
        SyleliaSqlParameter ReturnDatabaseParameter();
    }
}
