/*
 * Declares nine getters, one per parameter group, each returning a list of ReadModify entries.
 * None takes an argument, so the implementer decides where the values come from.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.DTO;
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    /// <summary>
    /// Each method returns the parameters of one group for display.
    /// </summary>
    public interface ITachoParametersProvider
    {
        List<ReadModify> GetCalibrationParameters();
        List<ReadModify> GetTachoSealsParameters();
        List<ReadModify> GetCanParameters();
        List<ReadModify> GetDriverPrefParameters();
        List<ReadModify> GetRemoteDownloadParameters();
        List<ReadModify> GetIlluminationParameters();
        List<ReadModify> GetGNSSParameters();
        List<ReadModify> GetAdditionalTachoParameters();
        /// <summary>
        /// Main and additional tacho parameters are separate groups, so a caller that needs both
        /// makes two calls.
        /// </summary>
        List<ReadModify> GetMainTachoParameters();
    }
}
