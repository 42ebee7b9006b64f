/*
 * Turns a raw RTM transaction into an IDecryptedRtmData. There is one method for each JSON root
 * type: ObuTransRoot for standard transactions and ObuTransLongRoot for extended ones.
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

    /// <summary>Decrypts and checks RTM data through the workshop card (implemented by ValidateRtmData).</summary>
    public interface IValidateRtmData
    {
        IDecryptedRtmData ProcessRtmTransaction(ObuTransRoot obuTransRoot);
        /// <summary>
        /// Pick the method whose root type matches the transaction that produced the data. The two
        /// root types are not interchangeable here.
        /// </summary>
        IDecryptedRtmData ProcessRtmExtendedTransaction(ObuTransLongRoot obuTransLongRoot);
    }
}
