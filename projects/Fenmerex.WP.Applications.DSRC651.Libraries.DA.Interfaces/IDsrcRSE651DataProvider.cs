namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces
{
    using System;

    /// <summary>Reads the DSRC settings from the workshop database (implemented by DsrcRSE651DataProvider).</summary>
    public interface IDsrcRSE651DataProvider
    {
        IDsrcRSE651Settings GetDsrcSettings();
    }
}
