using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces
{
    /// <summary>
    /// The model shared by the swap wizard pages.
    /// </summary>
    public interface ITachoSwapModel
    {
        ITachoSwapProvider Swap { get; }

        string ConnectedTachoName { get; set; }

        EnumSupportedTachographModel SourceTachoType { get; set; }

        /// <summary>The parameters the last write did not set on the tachograph, each with its reason.</summary>
        IList<(ITachoParameter Value, Exception Key)> Faults { get; set; }

        bool ReadTachoParameters();

        void Reset();
    }
}
