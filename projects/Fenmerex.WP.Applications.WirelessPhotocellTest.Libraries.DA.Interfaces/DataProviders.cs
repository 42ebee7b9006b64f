namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.Interfaces
{
    /// <summary>The photocell test's database access (DatabaseProvider); the model keeps it and reads nothing from it.</summary>
    public interface IWirelessPhotocellTestDatabaseProvider
    {
    }
}

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>The workshop settings (SettingsDataProvider); the model keeps them and reads nothing from them.</summary>
    public interface ISettingsDataProvider
    {
    }
}
