using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataModels
{
    /// <summary>
    /// A target tacho version with the source versions that can supply its settings.
    /// </summary>
    public interface ITachoVersionSwapInformation
    {
        ushort TachoVersionId { get; set; }

        ushort CurrentDownloadId { get; set; }

        string CurrentDownloadEcuSerialNo { get; set; }

        IList<ITachographInformation> SupportedSourceTachoVersions { get; set; }
    }
}
