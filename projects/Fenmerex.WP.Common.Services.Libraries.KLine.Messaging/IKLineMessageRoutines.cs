using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using System;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using Timer = System.Timers.Timer;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Messaging
{
    using System;
    using System.Windows;

    /// <summary>
    /// Contract for a K-line tachograph session: start and stop in several states, security unlock,
    /// reads, writes, routines, resets, DTC handling and tester present control.
    /// </summary>
    public interface IKLineMessageRoutines
    {
        /// <summary>
        /// Initialises communications with the device.
        /// </summary>
        KlineHeader.responseMesssage InitiateComms(IInterfaceComms theBoardComms, KlineMessage.KlineIoControlTypes ioControlType);

        /// <summary>
        /// Unit level emergency stop flag.  Used by the DSU major process to verify whether the main process should pass.
        /// </summary>
        bool EmergencyStop { get; set; }

        /// <summary>
        /// DSU specific compile switch boolean. Used to tell the resource stop commands to skip over certain resource implementations.
        /// </summary>
        bool IsInitialised { get; }

        /// <summary>
        /// Used to stop resources in any state.
        /// </summary>
        KlineHeader.responseMesssage StopCommsResources(IInterfaceComms theBoardComms, string tacho);

        /// <summary>
        /// Used to stop resources while in the programming state.
        /// </summary>
        KlineHeader.responseMesssage StopCommsResourcesFromProgrammingState(IInterfaceComms theBoardComms, string tacho);

        /// <summary>
        /// Used to stop reading KLine data.  
        /// </summary>
        KlineHeader.responseMesssage StopCommsResourcesFromReadState(IInterfaceComms theBoardComms, string tacho, bool closeIoControl = true);

        /// <summary>
        /// Used to stop resources during a send operation
        /// </summary>
        KlineHeader.responseMesssage StopCommsResourcesFromWriteState(IInterfaceComms theBoardComms, string tacho);
        /// <summary>
        /// Initiates communication Via the KLine. Sets the baud rate etc for start and mode based on the received tacho type.
        /// </summary>
        /// <param name="timeout"> Timeout to determine the port availability.</param>
        KlineHeader.responseMesssage StartKlineComms(IInterfaceComms theBoardComms, int timeout = 6000);
        /// <summary>
        /// Initiates communication to certain secured tachographs. Some start options avaliable to certainGen2 are to be ignored for this type.
        /// </summary>
        KlineHeader.responseMesssage FastStartKlineComms(IInterfaceComms boardComms, int timeout = 6000);

        /// <summary>
        /// Starts a Kline digital or analog tacho session.
        /// </summary>
        KlineHeader.responseMesssage StartKlineSession(IInterfaceComms theBoardComms, byte sessionType, bool isDigital = true);

        /// <summary>
        /// Ends the K-line communication started by StartKlineComms.
        /// </summary>
        KlineHeader.responseMesssage StopKlineComms(IInterfaceComms theBoardComms);

        /// <summary>
        /// Ends communication opened by FastStartKlineComms.
        /// </summary>
        KlineHeader.responseMesssage FastStopKlineComms(IInterfaceComms boardComms);

        /// <summary>
        /// Initiates kline com to a either analog or digital tacho and takes the data locked tacho through the security process.
        /// </summary> 
        KlineHeader.responseMesssage SecurityProcess(IInterfaceComms theBoardComms, string tachoType, string pinCode = "");

        /// <summary>
        /// Works out which Gen2 Type to use for security authentication and engages the diagnostic security access IOCTL to unlock the digital tacho.
        /// </summary>
        KlineHeader.responseMesssage TachoDigitalSecurityAccess(IInterfaceComms theBoardComms, string pincode, string tachoType);
        /// <summary>
        /// Takes SE5000 CS tacho into secured mode.
        /// </summary>
        KlineHeader.responseMesssage TachoDigitalSE5000CSSecurityAccess(IInterfaceComms theBoardComms);

        /// <summary>
        /// Takes an 1381 2400 into secured mode, chooses between a write key, RDI S50234, or a pin code
        /// </summary>
        KlineHeader.responseMesssage TachoDigital1381SecurityAccess(IInterfaceComms theBoardComms);

        /// <summary>
        /// Takes 2400 into secured mode, chooses between a write key, RDI S50234, or a pin code
        /// </summary>
        KlineHeader.responseMesssage Tacho2400SecurityAccess(IInterfaceComms theBoardComms, byte securitylevel);

        /// <summary>
        /// Controls the KLine message to send data via the KLine to do an IO control and get back a response back.
        /// </summary>
        KlineHeader.responseMesssage IoControl(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineIoControlTypes ioControlType);

        /// <summary>
        /// Used to control a Kline message request.
        /// </summary>
        KlineHeader.responseMesssage RoutineControl(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineRoutineControlTypes routineControlType);

        /// <summary>
        /// Used to control a Kline message request.
        /// </summary>
        KlineHeader.responseMesssage RoutineControl(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineRoutineControlTypes routineControlType, CancellationToken token);

        /// <summary>
        /// Used to control a Kline message request.
        /// </summary>
        KlineHeader.responseMesssage RoutineControl(IInterfaceComms boardComms, KlineMessage.KlineRoutineControlTypes routineControlType, ushort routineIdentifier, byte[] optionRecord = null);

        /// <summary>
        /// Used to control a Kline message request.
        /// </summary>
        KlineHeader.responseMesssage PairSensorDigital(IInterfaceComms theBoardComms, KlineMessage.KlineRoutineControlTypes routineControlType, CancellationToken token);

        /// <summary>
        /// Used to control a Kline message request.
        /// </summary>
        KlineHeader.responseMesssage RoutineControlMTCO(IInterfaceComms theBoardComms, KlineMessage.KlineRoutineControlTypes routineControlType, CancellationToken token);


        /// <summary>
        /// Runs a routine control request for the 2400 unit.
        /// </summary>
        KlineHeader.responseMesssage RoutineControl2400(IInterfaceComms theBoardComms, KlineMessage.KlineRoutineControlTypes routineControlType);
        /// <summary>
        /// Sends the data given in the array to the board Comms to the specified resultant data type.
        /// </summary>
        KlineHeader.responseMesssage WriteData(IInterfaceComms theBoardComms, ushort rdiType, byte[] txdata);
        /// <summary>
        /// Will send date prepared directly to the Resource for the given ResultantDataItem
        /// </summary>
        KlineHeader.responseMesssage WriteData(IInterfaceComms theBoardComms, KlineMessage.KlineDigitalRDITypes rdiType, byte[] txdata);
        /// <summary>
        /// Sends the data given in the array to the board Comms to the specified resultant data type.
        /// </summary>
        KlineHeader.responseMesssage WriteData(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineRDITypes rdiType, byte[] txdata, bool flag);

        /// <summary>
        /// Reads the scaling data held for the given digital RDI.
        /// </summary>
        KlineHeader.responseMesssage ReadScalingData(IInterfaceComms theBoardComms, KlineMessage.KlineDigitalRDITypes rdiType);

        /// <summary>
        /// Reads the required data from the board comms for the given RDI.
        /// </summary>
        KlineHeader.responseMesssage ReadData(IInterfaceComms theBoardComms, ushort rdi);
        /// <summary>
        /// Will get the response from the resource for the given readdatabyidentifier message.
        /// </summary>
        KlineHeader.responseMesssage ReadData(IInterfaceComms theBoardComms, KlineMessage.KlineDigitalRDITypes rdiType);

        /// <summary>
        /// Used to read RDI data from Kline Connection
        /// </summary>
        KlineHeader.responseMesssage ReadData1324(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineRDITypes rdiType, bool flag);

        /// <summary>
        /// Used to read RDI data with Kline connection
        /// </summary>
        KlineHeader.responseMesssage ReadData(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineRDITypes rdiType, bool flag);

        /// <summary>
        /// This method will handle the complete IKLineFingerprint object and send to the RDIKlineCheckSum class to create a KLine CheckSum.  Once
        /// that CheckSum is generated it will be converted to a byte array that will then be passed on to a CheckSum message constructor.  That 
        /// constructor will create a message that is then passed on to the WriteData class below.
        /// </summary>
        KlineHeader.responseMesssage WriteFingerPrint(IInterfaceComms theBoardComms, string tacho, IKLineFingerprint fingerprint);

        /// <summary>
        /// Reads the software version, the RTC fitted flag and the customer type.
        /// </summary>
        Tuple<string, bool, byte, byte> ReadSwVersionRtcFittedAndCustomerType(IInterfaceComms boardComms, string tacho);

        /// <summary>
        /// Examines a 2400 response received from TachoStart for a DTID to determine if it is an analog or digital tacho.
        /// </summary>
        KlineHeader.responseMesssage DetermineTachoType(IInterfaceComms theBoardComms, ref string tacho, KlineHeader.responseMesssage startResponse);

        /// <summary>
        /// Used to read response messages being returned from the Komm resources.
        /// </summary>
        KlineHeader.responseMesssage DecodeResponseMessage(IInterfaceComms theBoardComms, KlineHeader.responseMesssage responseMessage);

        /// <summary>
        /// Used to read response messages being returned from the Komm resources.
        /// </summary>
        KlineHeader.responseMesssage DecodeResponseMessage(IInterfaceComms theBoardComms, KlineHeader.responseMesssage responseMessage, CancellationToken token);

        /// <summary>
        /// Invokes a memory reset on the target device.
        /// </summary>
        KlineHeader.responseMesssage EcuReset(IInterfaceComms theBoardComms, KlineMessage.KlineMessageTypes resetType);

        /// <summary>
        /// Used to do specific DTC messages the KLine.
        /// </summary>
        KlineHeader.responseMesssage DtcControl(IInterfaceComms theBoardComms, string tacho, KlineMessage.KlineMessageTypes dtcType, byte[] txdata);

        /// <summary>
        /// Convert the binary values in the byte array into ascii text starting at the given position.
        /// </summary>
        string ConvertToAscii(byte[] result, int startPosition);

        /// <summary>
        /// Inspects a response and raises an exception when it reports a failure; callers rely on
        /// it to turn error responses into exceptions.
        /// </summary>
        void CheckForException(KlineHeader.responseMesssage responseMessage);
        /// <summary>
        /// Determines the correct error or response message returned if a response reported a kline error message.
        /// </summary>
        EnumErrorCode DetermineKlineResponseError(KlineHeader.responseMesssage responseMessage, bool isDigital = true);

        #region TesterPresent
        /// <summary>
        /// Starts sending TesterPresents.
        /// </summary>
        bool StartTesterPresent(IInterfaceComms interfaceComms, KLineMessageRoutines.Test start);

        /// <summary>
        /// Set the TesterPresent timer Start and Stop of sending TesterPresents.
        /// </summary>
        void PauseTesterPresent();

        /// <summary>
        /// Set the TesterPresent timer Start and Stop of sending TesterPresents.
        /// </summary>
        void ResumeTesterPresent();

        /// <summary>
        /// Set the TesterPresent timer Start and Stop of sending TesterPresents.
        /// </summary>
        void StopTesterPresent();
        #endregion
    }
}
