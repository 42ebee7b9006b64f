using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders
{
    /// <summary>
    /// ITachoParametersKLineProvider (part 206) returns the parameters not written with their reasons; part 051's
    /// WriteParametersToTacho is the older void form that reports a failed write by throwing and tolerates the
    /// refusals of parameters the unit does not take (HandleParamWriteException). This hands on to it and returns
    /// the tolerated refusals; a failure propagates as the old method raises it.
    /// </summary>
    public partial class TachoParametersKLineProvider
    {
        private readonly List<(ITachoParameter parameter, Exception ex)> refusedParameters = new List<(ITachoParameter parameter, Exception ex)>();

        IList<(ITachoParameter parameter, Exception ex)> ITachoParametersKLineProvider.WriteParametersToTacho(
            LookUpTachoVersionId sourceTachoVersionId,
            IList<ITachoParameter> parameters,
            ITachographInformation connectedTacho)
        {
            refusedParameters.Clear();
            WriteParametersToTacho(sourceTachoVersionId, parameters, connectedTacho);
            return new List<(ITachoParameter parameter, Exception ex)>(refusedParameters);
        }
    }
}
