/*
 * Two display helpers for the RSE622 pages: one converts a date string, the other calculates a
 * gauge value.
 */
namespace Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models
{
    using System;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
    using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;

    /// <summary>Display helpers for the RSE622 pages (implemented by ViewModelUtils).</summary>
    public interface IViewModelUtils
    {
        string ConvertRSE622Date(string rse622Date);
        /// <summary>
        /// Takes both the new reading and the current gauge value, so the result can depend on
        /// where the gauge stands now and not only on the new reading.
        /// </summary>
        int CalculateGaugeReading(int newValue, int currentValue);
    }
}
