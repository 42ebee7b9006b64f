/*
 * Drives a CAN logging session over an interface port that the constructor requests from the comms
 * allocation manager. RequestCanLoggingData tries three CAN mode settings in turn: normal
 * extended, then fast base, then fast extended. It stops at the first setting under which a CAN
 * message arrives, and leaves that speed and frame type in a shared data object. GetLoggingData is
 * called afterwards to add the received bytes to that same object and return it. Power enable,
 * power disable and disposal each send a one-byte TOGGLE_I3 message and then wait for an
 * acknowledgement.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.Canbus;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class CanLoggingProvider : CommsDisposableObject, ICanLoggingProvider
    {
        #region Member variables    
        /// <summary>
        /// One instance is shared by both public methods. RequestCanLoggingData writes the speed
        /// and frame type of each setting it tries, and GetLoggingData adds the received bytes.
        /// Every successful GetLoggingData call returns this same object.
        /// </summary>
        private readonly TachoCanBusData _data = new TachoCanBusData();
        private IInterfaceComms interfaceComms;
        /// <summary>
        /// Holds the encoded settings for the latest CAN mode message; the initial one-byte array
        /// is replaced before it is first sent.
        /// </summary>
        private byte[] _txData = new byte[1];
        #endregion
        
        #region Properties

        // Constructors
        public CanLoggingProvider()
        {
            // The port is requested with this instance passed as owner and is held in a field for
            // the object's lifetime; the power and dispose methods check it for null before use.
            interfaceComms = CommsAllocationManager.RequestComPort(this);                        
        }
        

        /// <summary>
        /// Copied from the port's timeout state on each GetLoggingData call, so it reflects only
        /// the most recent read.
        /// </summary>
        public bool TimeoutState { get; set; }
        #endregion

        /// <summary>
        /// Each attempt writes _data before sending, so on a normal return _data describes the last
        /// setting tried. Cancellation causes a silent early return. The method throws when the
        /// second or third setting is not acknowledged, or when no setting yields a CAN message.
        /// </summary>
        public void RequestCanLoggingData( System.Threading.CancellationTokenSource cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            //CAN setup
            CANBusSetup _canBusSetup = new CANBusSetup();
            CANBusSetup.CanbusSettingsMessage settingsMessage = default(CANBusSetup.CanbusSettingsMessage);

            // force fast and normal speeds, with and without extended frames

            // see if it works in normal speed
            _data.CanBusSpeed = false;
            // First attempt: normal speed with extended identifiers, encoded as mode 1, id length
            // 1, baud 0.
            _data.CanBusMessageType = EnumCanBusMessageType.Extended;
            settingsMessage.mode = 1;
            settingsMessage.messageIdLength = 1;
            settingsMessage.baudRate = 0;
            _txData = _canBusSetup.ConvertFromCanData(settingsMessage);

            Trace.WriteLine("CANBus Datatest::Set to normal mode to rx tco1, timedate and hi res distance messages");

            // The received type is reset before the short wait and again after sending. The
            // comparison below can then only match a type recorded after the second reset.
            interfaceComms.ReceivedMessageType = MessageTypes.NotSet;
            interfaceComms.Wait(50);
            interfaceComms.SendMessage(MessageTypes.TX_CAN_MODE, 27, _txData);
            interfaceComms.ReceivedMessageType = MessageTypes.NotSet;
            interfaceComms.WaitForResponse(MessageTypes.RX_ACKNACK, 2500);
            // A CAN frame is awaited only after an acknowledgement. For this first setting a
            // missing acknowledgement does not throw, unlike the two later settings; what happens
            // next depends on the port's TimeoutState.
            if ((MessageTypes) interfaceComms.ReceivedMessageType == MessageTypes.RX_ACKNACK)
            {
                interfaceComms.ReceivedMessageType = MessageTypes.NotSet;
                interfaceComms.WaitForResponse(MessageTypes.RX_CAN_MESSAGE, 2500);
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // TimeoutState false means the last wait ended with a message. This setting is kept
            // and _data stays at normal speed with extended frames.
            if (!interfaceComms.TimeoutState)
            {
                return;
            }
            
            // Second attempt: fast speed with base identifiers, encoded as id length 0, baud 1.
            _data.CanBusSpeed = true;
            _data.CanBusMessageType = EnumCanBusMessageType.Base;
            
            settingsMessage.mode = 1;
            settingsMessage.messageIdLength = 0;
            settingsMessage.baudRate = 1;
            _txData = _canBusSetup.ConvertFromCanData(settingsMessage);

            Trace.WriteLine("CANBus Datatest::Set to Fast mode to rx tco1, timedate and hi res distance messages");
            
            interfaceComms.ReceivedMessageType = MessageTypes.NotSet;
            interfaceComms.Wait(50);
            interfaceComms.SendMessage(MessageTypes.TX_CAN_MODE, 27, _txData);
            interfaceComms.ReceivedMessageType = MessageTypes.NotSet;
            interfaceComms.WaitForResponse(MessageTypes.RX_ACKNACK, 2500);
            if ((MessageTypes) interfaceComms.ReceivedMessageType == MessageTypes.RX_ACKNACK)
            {
                interfaceComms.ReceivedMessageType = MessageTypes.NotSet;
                interfaceComms.WaitForResponse(MessageTypes.RX_CAN_MESSAGE, 2500);
            }
            else
            {
                // From the second setting onward, a missing acknowledgement is an error instead of
                // a reason to try the next setting.
                throw new SyleliaCommunicationException(
                    "Timed out waiting for acknowledgement to CAN setting message",
                    EnumErrorCode.Unknown, new SyleliaAppExtendedExceptionInfo());
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (!interfaceComms.TimeoutState)
            {
                return;
            }

            // Third and last attempt: fast speed with extended identifiers, encoded as id length
            // 1, baud 1.
            _data.CanBusSpeed = true;
            _data.CanBusMessageType = EnumCanBusMessageType.Extended;
           
            settingsMessage.mode = 1;
            settingsMessage.messageIdLength = 1;
            settingsMessage.baudRate = 1;
            _txData = _canBusSetup.ConvertFromCanData(settingsMessage);

            Trace.WriteLine("CANBus Datatest::Set to Fast Extended mode to rx tco1, timedate and hi res distance messages");
            
            interfaceComms.ReceivedMessageType = MessageTypes.NotSet;
            interfaceComms.Wait(50);
            interfaceComms.SendMessage(MessageTypes.TX_CAN_MODE, 27, _txData);
            interfaceComms.ReceivedMessageType = MessageTypes.NotSet;
            interfaceComms.WaitForResponse(MessageTypes.RX_ACKNACK, 2500);
            if ((MessageTypes) interfaceComms.ReceivedMessageType == MessageTypes.RX_ACKNACK)
            {
                interfaceComms.ReceivedMessageType = MessageTypes.NotSet;
                interfaceComms.WaitForResponse(MessageTypes.RX_CAN_MESSAGE, 2500);
            }
            else
            {
                throw new SyleliaCommunicationException(
                    "Timed out waiting for acknowledgement to CAN setting message",
                    EnumErrorCode.Unknown, new SyleliaAppExtendedExceptionInfo());
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (!interfaceComms.TimeoutState)
            {
                return;
            }

            // Reached only when all three settings timed out waiting for a CAN message and no
            // cancellation was seen.
            throw new SyleliaCommunicationException(
                "Timed out waiting for CAN message", EnumErrorCode.Unknown, new SyleliaAppExtendedExceptionInfo());
        }

        /// <summary>
        /// Collects the frame received after the preceding RequestCanLoggingData call. It returns
        /// null if cancellation was requested before reading or after a timeout. A timeout without
        /// cancellation throws.
        /// </summary>
        public ITachoCanBusData GetLoggingData(System.Threading.CancellationTokenSource cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            var tachoCanMessages = new System.Collections.Generic.List<byte[]>();
            
                TimeoutState = interfaceComms.TimeoutState;
                if (!interfaceComms.TimeoutState)
                {
                    var temp = interfaceComms.ReceivedData;
                    interfaceComms.ClearReceivedData();
                    // The new list holds just this one frame and replaces any list left in _data
                    // by an earlier call.
                    tachoCanMessages.Add(temp);
                    _data.ReceivedData = tachoCanMessages;
                    return _data;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }
                throw new SyleliaCommunicationException(
                    "CAN Comms Timeout",
                    EnumErrorCode.Unknown, new SyleliaAppExtendedExceptionInfo());
            
        }



        /// <summary>
        /// Sets the CAN bus power enable.
        /// </summary>
        public void CanBusPowerEnable()
        {
            Trace.WriteLine("CanBusTestDataProvider - CanBusPowerEnable()");

            if (interfaceComms != null)
            {

                byte[] txdata = new byte[1];
                txdata[0] = 0;
                // Enable sends 0 and disable sends 1 in the same TOGGLE_I3 message; the result of
                // the acknowledgement wait is not checked in either method.
                interfaceComms.SendMessage(MessageTypes.TOGGLE_I3, 1, txdata);
                interfaceComms.WaitForResponse(MessageTypes.RX_ACKNACK, 2500);
            }
        }

        /// <summary>
        /// Sets the CAN bus power disable.
        /// </summary>
        public void CanBusPowerDisable()
        {
            Trace.WriteLine("CanBusTestDataProvider - CanBusPowerDisable()");

            if (interfaceComms != null)
            {
                byte[] txdata = new byte[1];
                txdata[0] = 1;
                interfaceComms.SendMessage(MessageTypes.TOGGLE_I3, 1, txdata);
                interfaceComms.WaitForResponse(MessageTypes.RX_ACKNACK, 2500);
            }
        }


        /// <summary>
        /// Disposes of managed objects.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            // Sends the same TOGGLE_I3 byte as CanBusPowerDisable, and does so before the base
            // disposal below runs.
            if (interfaceComms != null)
            {
                byte[] txdata = new byte[1];
                txdata[0] = 1;
                Trace.WriteLine("CanBusTestDataProvider - DisposeOfManagedObjects - CanBusPowerDisable()");

                interfaceComms.SendMessage(MessageTypes.TOGGLE_I3, 1, txdata);
                interfaceComms.WaitForResponse(MessageTypes.RX_ACKNACK, 2500);
            }


            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Method to clean up unmanaged objects.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            // Free unmanaged objects 

            base.DisposeOfUnmanagedObjects();
        }
    }
}
