/*
 * Pairs one tacho parameter type id with the list of parameters grouped under it.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels
{
    using System.Collections.Generic;

    using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
    using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

    /// <summary>
    ///     The Tacho parameter type set.
    /// </summary>
    public class TachoParameterTypeSet : ITachoParameterTypeSet
    {
        /// <summary>
        /// The list is stored by reference, not copied, so edits made through the caller's
        /// reference show in Parameters; only the property itself is fixed.
        /// </summary>
        public TachoParameterTypeSet(LookUpTachoParameterTypeId type, IList<ITachoParameter> parameters)
        {
            this.Type = type;
            this.Parameters = parameters;
        }

        public LookUpTachoParameterTypeId Type { get; private set; }

        public IList<ITachoParameter> Parameters { get; private set; }
    }
}
