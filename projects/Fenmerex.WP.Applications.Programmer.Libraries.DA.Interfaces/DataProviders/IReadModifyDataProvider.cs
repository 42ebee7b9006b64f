/*
 * Read-modify access for one tachograph type. It fetches all parameters or one ReadModify, saves
 * one, all, or a list, reads and writes single RDIs as bytes, and stops comms or tester present.
 * Comms state travels as an IReadModifyComms that the two stop calls take and return.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// True, False and NotApplicable take the implicit values 0, 1 and 2, so the explicit values
    /// from CommsFail = 3 to 29 follow on with no duplicates. A new member placed before CommsFail
    /// would take 3 and share it with CommsFail.
    /// </summary>
    public enum EnumReadModifyDataProviderSaveSingleParameterResult
    {
        True,
        False,
        NotApplicable,
        CommsFail = 3,
        CommsFailure = 4,
        CommsSuccess = 5,
        Error = 6,
        ErrorOccured = 7,
        FAILURE_OPERATION = 8,
        Fail = 9,
        FailWithNoDetails = 10,
        Failant = 11,
        Failed = 12,
        Failure = 13,
        NoError = 14,
        NotSupported = 15,
        NothingChanged = 16,
        OK = 17,
        ParameterSavedSuccess = 18,
        ParameterWasNotDirty = 19,
        SUCCESS = 20,
        SaveCommunicationExceptionOccurred = 21,
        SaveFailed = 22,
        SaveSucceeded = 23,
        Succeeded = 24,
        Success = 25,
        SuccessNoReset = 26,
        Successful = 27,
        Unsuccessful = 28,
        WriteMessageReceiveRetryInstructionTimeout = 29,
    }

    public interface IReadModifyDataProvider
    {
        ITachoType TachoType { get; }

        bool CommsOpen { get; set; }
        /// <summary>
        /// IReadModifyComms has its own CommsOpen, so CommsOpen here and CommsState.CommsOpen are
        /// two separate flags that this contract does not link.
        /// </summary>
        IReadModifyComms CommsState { get; set; }

        int IndexOfLastEditedSubParameter { get; set; }

        List<ReadModify> GetAllReadModifyParameters();

        ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType);

        EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type);

        bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams);

        IReadModifyComms StopCommsResources(IReadModifyComms commsState);

        IReadModifyComms StopTesterPresent(IReadModifyComms commsState);
        bool SaveReadModifyParams(List<ReadModify> readModifyParams);
        /// <summary>
        /// When a caller omits secure, that call site passes false.
        /// </summary>
        byte[] GetSingleRDI(IReadModifyComms commsState, ushort rdi, bool secure = false);
        void SetSingleRDI(IReadModifyComms commsState, ushort rdi, byte[] value);
    }
}
