/*
 * Runs a CAN bus check over an interface board link. The constructor takes a comms object from
 * CommsAllocationManager. RequestCanBusData then sends up to three CAN port settings, each a
 * different speed and identifier length, and GetCanBusData packs the link's last received bytes
 * into one shared TachoCanBusData. RequestCanBusData must run first, because only it records which
 * speed and message type were in use. It stops at the first setting after which the link's
 * TimeoutState is false. Power on and power off are separate commands, and disposal sends the
 * power-off command before the base class releases its resources.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.Canbus;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class CanBusTestDataProvider : CommsDisposableObject, ICanBusTestDataProvider
    {
        /// <summary>
        /// One instance serves the object's whole lifetime. RequestCanBusData writes speed and
        /// message type into it, and GetCanBusData adds the received bytes and returns this same
        /// object, so a later call changes what earlier callers already hold.
        /// </summary>
        private readonly TachoCanBusData _data = new TachoCanBusData();
        
        /// <summary>
        /// Holds the encoded port settings of the latest configuration block; the one-byte starting
        /// value is replaced before any send in RequestCanBusData.
        /// </summary>
        private byte[] _txData = { 0x00  };

        private IInterfaceComms interfaceComms;

        public CanBusTestDataProvider()
        {
            // Passes this instance to the allocation manager. The power methods and disposal check
            // the result for null before sending, while RequestCanBusData and GetCanBusData use it
            // directly.
            interfaceComms = CommsAllocationManager.RequestComPort(this);
        }

        private bool gb;
        /// <summary>
        /// Set only by GetCanBusData, which copies the link's flag here; RequestCanBusData does not
        /// update it.
        /// </summary>
        public bool TimeoutState { get => gb; set => gb = value; }

        /// <summary>
        /// Tries slow 29-bit, then fast 11-bit, then fast 29-bit settings, and returns after the
        /// first block that leaves the link's TimeoutState false. It also returns quietly when the
        /// token is cancelled at a checkpoint. For example, if only the fast 11-bit setting brings
        /// traffic, the first block falls through, the second returns, and _data is left with
        /// CanBusSpeed true and message type Normal. If all three blocks end with TimeoutState
        /// true, it throws.
        /// </summary>
        public void RequestCanBusData(CancellationTokenSource cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return;

            // One settings object serves all three blocks. Each block assigns mode, identifier
            // length, baud rate and every byte of all six filters, so no value carries over from a
            // previous block.
            CANBusSetup canbusSetup = new CANBusSetup();
            
            CANBusSetup.CanbusSettingsMessage setting = new CANBusSetup.CanbusSettingsMessage();

            #region Normal Mode settings
            
            // Recorded before sending, so that if this block is the one that returns, _data
            // already describes the setting in use.
            _data.CanBusSpeed = false;
            _data.CanBusMessageType = EnumCanBusMessageType.Extended;
            
            setting.mode = 2;     // 2:Set to  Configuration Mode
            setting.messageIdLength = 1;     // Set to 29bit identifier ( Extended ), 1:Extended, 0:Standard 
            setting.baudRate = 0;     // Slow = 125kb
            setting.filter0.rxfnsidh = 0x67;
            setting.filter0.rxfnsidl = 0xEA;
            setting.filter0.rxfneid8 = 0x6C;
            setting.filter0.rxfneid0 = 0xEE;
            setting.filter1.rxfnsidh = 0xc7;
            setting.filter1.rxfnsidl = 0xEA;
            setting.filter1.rxfneid8 = 0xE6;
            setting.filter1.rxfneid0 = 0xEE;
            setting.filter2.rxfnsidh = 0xc7;
            setting.filter2.rxfnsidl = 0xEA;
            setting.filter2.rxfneid8 = 0xc1;
            setting.filter2.rxfneid0 = 0xEE;

            // Filters 3 to 5 are zeroed in every block; only filters 0 to 2 differ between
            // settings.
            setting.filter3.rxfnsidh = 0x00;
            setting.filter3.rxfnsidl = 0x00;
            setting.filter3.rxfneid8 = 0x00;
            setting.filter3.rxfneid0 = 0x00;
            setting.filter4.rxfnsidh = 0x00;
            setting.filter4.rxfnsidl = 0x00;
            setting.filter4.rxfneid8 = 0x00;
            setting.filter4.rxfneid0 = 0x00;
            setting.filter5.rxfnsidh = 0x00;
            setting.filter5.rxfnsidl = 0x00;
            setting.filter5.rxfneid8 = 0x00;
            setting.filter5.rxfneid0 = 0x00;
            
            // Encodes the settings into the payload sent below with CanBusPortSettingsRequest.
            _txData = canbusSetup.ConvertFromCanData(setting);

            System.Diagnostics.Trace.WriteLine("CANBus Datatest::Set to normal mode to rx tco1, timedate and hi res distance messages");

            // Reset before the exchange, because success is judged by reading ReceivedMessageType
            // after WaitForResponse; a type left over from an earlier exchange would otherwise
            // look like an acknowledgement.
            interfaceComms.ReceivedMessageType = MessageTypes.Idle;
           
            interfaceComms.Wait(50);
        
            interfaceComms.SendMessage(MessageTypes.CanBusPortSettingsRequest, 0x1B, _txData);

            // Reset once more after the send, so the comparison below only sees a type set during
            // the wait that follows.
            interfaceComms.ReceivedMessageType = MessageTypes.Idle;

            // Waits up to 2.5 seconds for the acknowledgement. Only if ReceivedMessageType then
            // shows it arrived does the code wait a further 2.5 seconds for CAN traffic passed to
            // the host.
            interfaceComms.WaitForResponse(MessageTypes.BootloaderResetNextMode, 2500);

            // In this first block a missing acknowledgement does not throw; control falls through
            // to the checks below, so the fast settings are still tried.
            if (interfaceComms.ReceivedMessageType == MessageTypes.BootloaderResetNextMode)
            {
                interfaceComms.ReceivedMessageType = MessageTypes.Idle;

                interfaceComms.WaitForResponse(MessageTypes.CanBusMessageToHost, 2500);
            }

           

            // A cancelled token ends the method without an exception and before any further
            // setting is sent.
            if (cancellationToken.IsCancellationRequested)
                return;
            // A false TimeoutState here ends the search with _data set to slow speed and Extended
            // messages.
            if (!interfaceComms.TimeoutState)
                return;
            

            #endregion

            #region Fast Mode Settings
            
            // Second attempt at the fast rate with 11-bit identifiers; in filters 0 to 2 only the
            // rxfnsidh byte is non-zero.
            _data.CanBusSpeed = true;
            _data.CanBusMessageType = EnumCanBusMessageType.Normal;

            setting.mode = 2;     // 2:Set to  Configuration Mode
            setting.messageIdLength = 0;     // Set to 11bit identifier ( Standard ), 1:Extended, 0:Standard 
            setting.baudRate = 1;     // Fast = 250kb
            setting.filter0.rxfnsidh = 0x76;
            setting.filter0.rxfnsidl = 0x00;
            setting.filter0.rxfneid8 = 0x00;
            setting.filter0.rxfneid0 = 0x00;
            setting.filter1.rxfnsidh = 0xB6;
            setting.filter1.rxfnsidl = 0x00;
            setting.filter1.rxfneid8 = 0x00;
            setting.filter1.rxfneid0 = 0x00;
            setting.filter2.rxfnsidh = 0x96;
            setting.filter2.rxfnsidl = 0x00;
            setting.filter2.rxfneid8 = 0x00;
            setting.filter2.rxfneid0 = 0x00;

            setting.filter3.rxfnsidh = 0x00;
            setting.filter3.rxfnsidl = 0x00;
            setting.filter3.rxfneid8 = 0x00;
            setting.filter3.rxfneid0 = 0x00;
            setting.filter4.rxfnsidh = 0x00;
            setting.filter4.rxfnsidl = 0x00;
            setting.filter4.rxfneid8 = 0x00;
            setting.filter4.rxfneid0 = 0x00;
            setting.filter5.rxfnsidh = 0x00;
            setting.filter5.rxfnsidl = 0x00;
            setting.filter5.rxfneid8 = 0x00;
            setting.filter5.rxfneid0 = 0x00;

            _txData = canbusSetup.ConvertFromCanData(setting);

            System.Diagnostics.Trace.WriteLine("CANBus Datatest::Set to Fast mode to rx tco1, timedate and hi res distance messages");
            
            interfaceComms.ReceivedMessageType = MessageTypes.Idle;
          
            interfaceComms.Wait(50);
           
            interfaceComms.SendMessage(MessageTypes.CanBusPortSettingsRequest, 0x1B, _txData);

            interfaceComms.ReceivedMessageType = MessageTypes.Idle;

            interfaceComms.WaitForResponse(MessageTypes.BootloaderResetNextMode, 2500);

            if (interfaceComms.ReceivedMessageType == MessageTypes.BootloaderResetNextMode)
            {
                interfaceComms.ReceivedMessageType = MessageTypes.Idle;

                interfaceComms.WaitForResponse(MessageTypes.CanBusMessageToHost, 2500);
            }
            else
            {
                // From this block on, a missing acknowledgement throws instead of falling through,
                // so a board that stops answering setting messages ends the test.
                throw new SyleliaCommunicationException("Timed out waiting for acknowledgement to CAN setting message", EnumErrorCode.commandFailed, new SyleliaAppExtendedExceptionInfo());
            }
           
            if (cancellationToken.IsCancellationRequested)
                return;
            // A false TimeoutState here returns with _data set to fast speed and Normal messages.
            if (!interfaceComms.TimeoutState)
                return;
            

            #endregion

            #region Fast Extended Settings

            // Third attempt: the same filter bytes as the slow block, now at the fast rate.
            _data.CanBusSpeed = true;
            _data.CanBusMessageType = EnumCanBusMessageType.Extended;

            setting.mode = 2;     // 2:Set to  Configuration Mode
            setting.messageIdLength = 1;     // Set to 29bit identifier ( Extended ), 1:Extended, 0:Standard 
            setting.baudRate = 1;     // Fast = 250kb
            setting.filter0.rxfnsidh = 0x67;
            setting.filter0.rxfnsidl = 0xEA;
            setting.filter0.rxfneid8 = 0x6C;
            setting.filter0.rxfneid0 = 0xEE;
            setting.filter1.rxfnsidh = 0xc7;
            setting.filter1.rxfnsidl = 0xEA;
            setting.filter1.rxfneid8 = 0xE6;
            setting.filter1.rxfneid0 = 0xEE;
            setting.filter2.rxfnsidh = 0xc7;
            setting.filter2.rxfnsidl = 0xEA;
            setting.filter2.rxfneid8 = 0xc1;
            setting.filter2.rxfneid0 = 0xEE;

            setting.filter3.rxfnsidh = 0x00;
            setting.filter3.rxfnsidl = 0x00;
            setting.filter3.rxfneid8 = 0x00;
            setting.filter3.rxfneid0 = 0x00;
            setting.filter4.rxfnsidh = 0x00;
            setting.filter4.rxfnsidl = 0x00;
            setting.filter4.rxfneid8 = 0x00;
            setting.filter4.rxfneid0 = 0x00;
            setting.filter5.rxfnsidh = 0x00;
            setting.filter5.rxfnsidl = 0x00;
            setting.filter5.rxfneid8 = 0x00;
            setting.filter5.rxfneid0 = 0x00;

            _txData = canbusSetup.ConvertFromCanData(setting);

            System.Diagnostics.Trace.WriteLine("CANBus Datatest::Set to Fast Extended mode to rx tco1, timedate and hi res distance messages");

            interfaceComms.ReceivedMessageType = MessageTypes.Idle;

            interfaceComms.Wait(50);
           
            interfaceComms.SendMessage(MessageTypes.CanBusPortSettingsRequest, 0x1B, _txData);

            interfaceComms.ReceivedMessageType = MessageTypes.Idle;

            interfaceComms.WaitForResponse(MessageTypes.BootloaderResetNextMode, 2500);

            if (interfaceComms.ReceivedMessageType == MessageTypes.BootloaderResetNextMode)
            {
                interfaceComms.ReceivedMessageType = MessageTypes.Idle;

                interfaceComms.WaitForResponse(MessageTypes.CanBusMessageToHost, 2500);
            }
            else
            {
                throw new SyleliaCommunicationException("Timed out waiting for acknowledgement to CAN setting message", EnumErrorCode.commandFailed, new SyleliaAppExtendedExceptionInfo());
            }


            if (cancellationToken.IsCancellationRequested)
                return;
            // If TimeoutState is still true after this last block, control reaches the final throw
            // below.
            if (!interfaceComms.TimeoutState)
                return;


            #endregion

            // ok we timed out last time lets throw our exception
            throw new SyleliaCommunicationException("Timed out waiting for CAN message", EnumErrorCode.commandFailed, new SyleliaAppExtendedExceptionInfo());



        }

        /// <summary>
        /// Returns null when the token is cancelled, whether that is seen on entry or after a
        /// timeout. When the link's TimeoutState is false, it returns the shared _data holding the
        /// link's last received buffer. Otherwise it throws.
        /// </summary>
        public ITachoCanBusData GetCanBusData(CancellationTokenSource cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return null;

            List<byte[]> byteArrayList = new List<byte[]>();

            // Copied before branching, so callers can read the outcome from TimeoutState even
            // after this method throws.
            TimeoutState = interfaceComms.TimeoutState;

            if (!interfaceComms.TimeoutState)
            {
                // A new list is built on each call, so ReceivedData always holds exactly one
                // buffer, the latest one.
                byte[] buffer = interfaceComms.ReceivedData;
                byteArrayList.Add(buffer);
                _data.ReceivedData = byteArrayList;

                return _data;
            }
            else
            {
                if (cancellationToken.IsCancellationRequested)
                    return null;

                throw new SyleliaCommunicationException("CAN Comms Timeout", EnumErrorCode.commandFailed, new SyleliaAppExtendedExceptionInfo());
            } 
        }

        /// <summary>
        /// Discrete command to enable power to the CAN interface in the interface board
        /// </summary>
        public void CanBusPowerEnable()
        {
            System.Diagnostics.Trace.WriteLine("CanBusTestDataProvider - CanBusPowerEnable()");

            if (interfaceComms != null)
            {
                // The payload byte sets the power state: 0x00 here, and 0x01 in CanBusPowerDisable
                // and in disposal. The result of the wait is not checked, so a missing reply only
                // delays the call by up to 2.5 seconds.
                byte[] txData = {0x00};
                interfaceComms.SendMessage(MessageTypes.CanBusCombinedPowerControl, 0x01, txData);
                interfaceComms.WaitForResponse(MessageTypes.BootloaderResetNextMode, 2500);         // wait for response, but timeout after 2.5 sec.
            }
        }

        /// <summary>
        /// Discrete command to disable power to the CAN interface in the interface board
        /// </summary>
        public void CanBusPowerDisable()
        {
            System.Diagnostics.Trace.WriteLine("CanBusTestDataProvider - CanBusPowerDisable()");

            if (interfaceComms != null)
            {
                // Same command and length as CanBusPowerEnable; only the payload byte differs.
                byte[] txData = {0x01};
                interfaceComms.SendMessage(MessageTypes.CanBusCombinedPowerControl, 0x01, txData);
                interfaceComms.WaitForResponse(MessageTypes.BootloaderResetNextMode, 2500);         // wait for response, but timeout after 2.5 sec.
            }
        }

        /// <summary>
        /// Sends the same power-off message as CanBusPowerDisable before the base class disposes of
        /// managed objects, so disposal can take up to 2.5 seconds longer when the board does not
        /// reply.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            if (interfaceComms != null)
            {
                byte[] txData = { 0x01 };
                System.Diagnostics.Trace.WriteLine("CanBusTestDataProvider - DisposeOfManagedObjects - CanBusPowerDisable()");
                interfaceComms.SendMessage(MessageTypes.CanBusCombinedPowerControl, 0x01, txData);
                interfaceComms.WaitForResponse(MessageTypes.BootloaderResetNextMode, 2500);         // wait for response, but timeout after 2.5 sec.
            }

            base.DisposeOfManagedObjects();
        }


        /// <summary>
        /// Adds nothing to the base behaviour; it only passes the call on.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {

            base.DisposeOfUnmanagedObjects();
        }
    }
}
