using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders
{
    /// <summary>
    /// This interface is paired with the ITachoInformation which provides access to the identity, mark
    /// firmware verion ECU-ID etc of the connected tacho - to enable this provider to perform it's read
    /// of the data from the connected tachograph.
    /// </summary>
    public interface ITachoInformationKLineProvider
    {
        #region Methods

        /// <summary>
        /// Returns information for the given name id. Error on the result marks it as invalid for
        /// display.
        /// </summary>
        ITachographInformation ReturnTachographInformation(string tachoNameId);
        #endregion
    }
}
