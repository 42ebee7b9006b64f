using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Save result; NotApplicable is a third outcome, apart from True and False.
    /// </summary>
    public enum EnumReadModifyDataProviderSaveSingleParameterResult
    {
        True,
        False,
        NotApplicable
    }

    /// <summary>
    /// Reads and writes tacho parameters over an open comms session.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public interface IReadModifyDataProvider
    {
        ITachoType TachoType { get; }

        bool CommsOpen { get; set; }
        /// <summary>
        /// Comms state passed into and returned by the stop methods, so callers keep the returned
        /// value.
        /// </summary>
        IReadModifyComms CommsState { get; set; }

        /// <summary>
        /// Index of the sub-parameter that was edited last.
        /// </summary>
        int IndexOfLastEditedSubParameter { get; set; }

        List<ReadModify> GetAllReadModifyParameters();

        ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType);

        /// <summary>
        /// Saves only the parameter of the given type out of the supplied list.
        /// </summary>
        EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type);

        bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams);

        IReadModifyComms StopCommsResources(IReadModifyComms commsState);

        IReadModifyComms StopTesterPresent(IReadModifyComms commsState);
        bool SaveReadModifyParams(List<ReadModify> readModifyParams);
        /// <summary>
        /// Reads one parameter by its numeric id; secure is false by default.
        /// </summary>
        byte[] GetSingleRDI(IReadModifyComms commsState, ushort rdi, bool secure = false);
        void SetSingleRDI(IReadModifyComms commsState, ushort rdi, byte[] value);
    }
}
