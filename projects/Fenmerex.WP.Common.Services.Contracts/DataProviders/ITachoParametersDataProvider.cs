using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;

using System.Collections.Generic;

using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders
{
    /// <summary>
    /// Serialises parameter sets to and from the database, keyed by model, version and ECU serial
    /// number.
    /// </summary>
    public interface ITachoParametersDataProvider
    {
        #region PROPERTIES

        /// <summary>
        /// Settable, so the row parsing and access parsing can be replaced or injected.
        /// </summary>
        ITachoParameterHelpers TachoParamHelpers { get; set; }

        #endregion

        /// <summary>
        /// Serializes the collection of tacho parameters and stores them in the database
        /// provided. <para>To validate the parameters and check their length and format
        /// pass a list to an IParameterValidationProvider lets call it pvp and do pvp.isValid()
        /// on it. if (pvpIsValid == true) the call this method</para>
        /// </summary>
        /// <param name="tachoModelId">Tacho model Id of the tachograph that holds the parameters</param>
        /// <param name="tachoVersionId">Tacho version Id of the tachograph that holds the parameters set</param>
        /// <param name="tachoEcuSerialNumber">Serial Number of tachograph within the set being held</param>
        /// <param name="tachoParams">The actual collection tacho parameters</param>
        /// <param name="writeSwapParametersOnly">Flag for parameter copy/clone that is being used as part of tacho swap operation when true. 
        /// If true then ignore TS flag value and copy across the corresponding TS version of the parameter if one exists. If false revert
        /// to using standard parameters, and ignore TS parameters.</param>
        void WriteParameterSetDataToDb(
            EnumSupportedTachographModel tachoModelId,
            ushort tachoVersionId,
            string tachoEcuSerialNumber,
            IList<ITachoParameter> tachoParams,
            bool writeSwapParametersOnly = false);

        /// <summary>
        /// Queries the database for the parameters associated with the identity
        /// of the connected tachograph, deserializes and creates a collection of
        /// tacho parameters - see: ITachoParameter
        /// </summary>
        /// <param name="connectedTacho">Object describing the tach</param>
        /// <returns>Returns the list of strongly typed tacho parameters read from
        /// the database with their respective values set.</returns>
        IList<ITachoParameter> ReadParameterSetFromDb(ITachographInformation connectedTacho, bool readSwapParametersOnly = false);

        /// <summary>
        /// Fills tachoParams in place as if they had been read over K-Line, without any tachograph
        /// communication.
        /// </summary>
        void GetStubbedKlineParamRead(ushort tachoVersionId, string ecuSerialNumber, ref IList<ITachoParameter> tachoParams);
    }
}
