/*
 * Turns a standard or extended RTM message into an IDecryptedRtmData.
 */
namespace Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models
{
    using System;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages;

    /// <summary>Decrypts and checks RTM data (implemented by ValidateRtmData).</summary>
    public interface IValidateRtmData
    {
        IDecryptedRtmData ProcessRtmTransaction(IRtmModel rtmModel);
        /// <summary>
        /// IRtmExtendedModel derives from IRtmModel, so an extended message also fits
        /// ProcessRtmTransaction.
        /// </summary>
        IDecryptedRtmData ProcessRtmExtendedTransaction(IRtmExtendedModel rtmExtendedModel);
    }
}
