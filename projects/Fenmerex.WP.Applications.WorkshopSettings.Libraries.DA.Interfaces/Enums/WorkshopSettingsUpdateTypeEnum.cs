// Declared in no part: written from its users. Each setting data model (137) names how it is edited (KeyedIn, Int,
// Url, ...), while CompanyDetailsUpdateModel (057) routes a setting to its stored procedure by four names only
// (CompanyDetailsUpdate, WorkshopSettings, DSRCSettings, anything else = rolling-road calibration) and
// NumberUpdateViewModel (083) ends a nested sub-wizard for RollingRoadCalibration. The names are therefore grouped
// by the page (and stored procedure) their settings belong to, as the view models that create them show:
// CompanyDetailsViewModel (name, country, e-mail, fax, telephone, postcode), Settings1/2 (station, seal, dates,
// maintenance, fixed distance, tyre factor, bench test), Settings3 (DSRC server, web service) and
// CalibrationSettingsViewModel (K factor, L factor limits, auto correction, Ixladex factors).
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums
{
    public enum WorkshopSettingsUpdateTypeEnum
    {
        CompanyDetailsUpdate,
        CompanyDetails = CompanyDetailsUpdate,
        Database = CompanyDetailsUpdate,
        StringValue = CompanyDetailsUpdate,
        StationSettings = CompanyDetailsUpdate,

        WorkshopSettings,
        DefaultScreen = WorkshopSettings,
        KeyedIn = WorkshopSettings,
        Int = WorkshopSettings,
        Device = WorkshopSettings,

        DSRCSettings,
        Dsrc = DSRCSettings,
        Url = DSRCSettings,

        RollingRoadCalibration,
        RollingRoad = RollingRoadCalibration,
        Ixladex = RollingRoadCalibration,
        System = RollingRoadCalibration,

        Replace
    }
}
