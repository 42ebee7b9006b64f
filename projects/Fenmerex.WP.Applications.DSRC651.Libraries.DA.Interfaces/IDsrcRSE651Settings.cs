namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces
{
    using System;

    /// <summary>Addresses of the RSE651 DSRC server and its web service (implemented by DsrcRSE651Settings).</summary>
    public interface IDsrcRSE651Settings
    {
        string DsrcServerUrl { get; set; }
        int DsrcServerPort { get; set; }
        string WebServiceUrl { get; set; }
        int WebServicePort { get; set; }
    }
}
