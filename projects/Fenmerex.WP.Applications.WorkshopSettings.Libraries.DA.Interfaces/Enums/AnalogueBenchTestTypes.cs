// Declared in no part. Values follow CustomBenchTestModel.SaveSelectedBenchTestType (057), which stores
// Convert.ToInt16(isCustomEnabled): 0 = standard steps, 1 = custom steps; BenchTestSettingsDataProvider (137) compares
// the stored id with Custom.
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums
{
    public enum AnalogueBenchTestTypes : short
    {
        Standard = 0,
        Custom = 1
    }
}
