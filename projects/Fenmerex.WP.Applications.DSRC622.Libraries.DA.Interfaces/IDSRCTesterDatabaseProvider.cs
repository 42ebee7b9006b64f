namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces
{
    using System;

    /// <summary>Logs the DSRC tester in the workshop database (implemented by DSRCTesterDatabaseProvider).</summary>
    public interface IDSRCTesterDatabaseProvider
    {
        void LogDSRCTester(string serialNumber);
    }
}
