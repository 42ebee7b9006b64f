using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders
{
    /// <summary>
    /// Moves typed parameters between the connected tachograph and memory.
    /// </summary>
    public interface ITachoParametersKLineProvider
    {
        /// <summary>
        /// UpdateTachoInformation populates the information identifying the connected tachograph - This includes
        /// the tachograph name id, ECU serial number, ECU-ID etc.
        /// </summary>
        void UpdateTachoInformation(string tachoName, ITachographInformation tachographInformation);

        /// <summary>
        /// To test eeprom write/read detection of faulty tacho.
        /// </summary>
        void ReadParametersFromTacho(ref IList<ITachoParameter> parameters, ITachographInformation connectedTacho);

        /// <summary>
        /// Raw write parameters to tacho.  Returns any paramters not updated and reasons.
        /// sourceTachoVersionId is passed to determine whether or not to treat missing data pointers in the tacho parameters passed in
        /// to use tooth pattern data from other tacho versions in the case of quarirex dtco 1.3 so that an incompatible mismatch is not falsely
        /// determined because of this.
        /// </summary>
        IList<(ITachoParameter parameter, Exception ex)> WriteParametersToTacho(
            LookUpTachoVersionId sourceTachoVersionId,
            IList<ITachoParameter> parameters,
            ITachographInformation connectedTacho);
    }
}
