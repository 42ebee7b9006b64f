/*
 * Gets serial data from a tachograph through an interface board port claimed in the constructor.
 * RequestSerialData sends a data request, waits for an acknowledgment and then for the data
 * message itself. GetSerialData then classifies the port's ReceivedData by its length. Both
 * methods share the port's ReceivedMessageType, TimeoutState and ReceivedData, so a request must
 * come before each read. Disposal sends the request message again with a false flag and waits for
 * an acknowledgment before base cleanup.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Threading;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class SerialTestDataProviderStub : CommsDisposableObject, ISerialTestDataProvider
    {
        #region Fields

        private IInterfaceComms interfaceComms;
        /// <summary>
        /// The same instance is returned by every GetSerialData call. DataType and ReceivedData are
        /// overwritten each time, but an unsupported length leaves ReceivedData holding the
        /// previous list.
        /// </summary>
        private readonly TachoSerialData _data = new TachoSerialData();
        /// <summary>
        /// Copied from the port's timeout flag on each GetSerialData call.
        /// </summary>
        private bool _timeoutState;
        #endregion Fields

        #region Constructors

        public SerialTestDataProviderStub()
        {
            interfaceComms = CommsAllocationManager.RequestComPort(this);
        }

        #endregion Constructors

        #region Properties

        public bool TimeoutState
        {
            get { return _timeoutState; }
            set { _timeoutState = value; }
        }

        #endregion Properties

        #region ISerialDataProvider Methods

        public void RequestSerialData(CancellationTokenSource cancellationToken)
        {
            // A cancellation seen before anything is sent returns quietly, without an exception.
            if (cancellationToken.IsCancellationRequested)
                return;

            // Resetting to Null before each wait stops a message type left over from an earlier
            // exchange from passing the acknowledgment check.
            interfaceComms.ReceivedMessageType = MessageTypes.Null;
            interfaceComms.Wait(50);

            // first request the data be presented.
            interfaceComms.SendMessage(MessageTypes.RequestDataTacho, 1, true);

            interfaceComms.ReceivedMessageType = MessageTypes.Null;

            // then wait for an acknowledgement
            interfaceComms.WaitForResponse(MessageTypes.Acknowledgment, 2500);

            // If no acknowledgment arrives within 2500 ms, a write timeout is thrown. Cancellation
            // is not checked at this point, so a cancelled call can still throw here.
            if (interfaceComms.ReceivedMessageType == MessageTypes.Acknowledgment)
            {

                // then check it has loaded and send to the screen to check
                interfaceComms.ReceivedMessageType = MessageTypes.Null;
                interfaceComms.Wait(50);
                // This second wait is for the data message itself. Its outcome is judged below
                // through the port's TimeoutState.
                interfaceComms.WaitForResponse(MessageTypes.RequestDataTacho, 2500);   
            }
            else
            {
                throw new SyleliaCommunicationException("SerialTestDataProvider::Comms Timeout",
                                                      EnumErrorCode.CommsWriteTimeout);
            }
            // A cancellation seen after the waits returns before the timeout check, so a timed-out
            // but cancelled request does not throw.
            if (cancellationToken.IsCancellationRequested)
                return;

            if (interfaceComms.TimeoutState)
                throw new SyleliaCommunicationException("SerialTestDataProvider::Comms Timeout", EnumErrorCode.CommsReadTimeout);
        }

        public ITachoSerialData GetSerialData(CancellationTokenSource cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return null;

            var dataList = new List<byte[]>();

            TimeoutState = interfaceComms.TimeoutState;

            // Check for Timeout
            if (!interfaceComms.TimeoutState)
            {
                // Get the received data
                var receivedData = interfaceComms.ReceivedData;

                // The data type follows from the byte count: 16 is Short, 45 to 48 is Medium, 25
                // is Calibration and 12 is the legacy leg length status. For example, a 46-byte
                // reply becomes Medium, with a one-element list. Any other length is Unsupported.
                switch (receivedData.Length)
                {
                    case 16:
                        _data.DataType = EnumSerialDataType.Short;
                        dataList.Add(receivedData);
                        _data.ReceivedData = dataList;
                        break;
                    case 45:
                    case 46:
                    case 47:
                    case 48:
                        _data.DataType = EnumSerialDataType.Medium;
                        dataList.Add(receivedData);
                        _data.ReceivedData = dataList;
                        break;

                    case 25:
                        _data.DataType = EnumSerialDataType.Calibration;
                        dataList.Add(receivedData);
                        _data.ReceivedData = dataList;
                        break;
                    case 12:
                        _data.DataType = EnumSerialDataType.TachoStatusLegLengthLegacyMode;
                        dataList.Add(receivedData);
                        _data.ReceivedData = dataList;
                        break;
                    default:
                        _data.DataType = EnumSerialDataType.Unsupported;
                        break;
                }

                return _data;
            }

            // On timeout, cancellation turns the result into null; otherwise a read timeout
            // exception is thrown.
            if (cancellationToken.IsCancellationRequested)
                return null;

            throw new SyleliaCommunicationException(EnumErrorCode.CommsReadTimeout);
        }

        /// <summary>
        /// Builds a fixed one-array TachoSerialData typed Short without touching the port.
        /// </summary>
        private ITachoSerialData GetTestData()
        {
            var dataList = new List<byte[]>
                                   {
                                       new byte[]
                                           {
                                               0x19, 0x00, 0xFF, 0x00, 0x00,
                                               0x00, 0x00, 0x00, 0x00, 0x00,
                                               0xFF, 0xFF, 0xFF, 0x00, 0xC0,
                                               0x00, 0x00, 0x57, 0x70, 0x15,
                                               0x06, 0x02, 0x05, 0x22, 0x20
                                           },

                                   };
            var data = new TachoSerialData
                           {
                               DataType = EnumSerialDataType.Short,
                               ReceivedData = dataList
                           };
            return data;
        }


        public void CloseInterfaceComms()
        { 
            
        }

        #endregion ISerialDataProvider Methods

        #region CommsDisposableObject Methods
        /// <summary>
        /// Method is overriden to allow managed objects to be cleaned up.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            // Disposal sends RequestDataTacho with a false flag and waits up to 2500 ms for an
            // acknowledgment. The wait's result is not checked, so base cleanup runs either way.
            if (interfaceComms != null)
            {
                interfaceComms.ReceivedMessageType = MessageTypes.Null;
                interfaceComms.Wait(50);

                interfaceComms.SendMessage(MessageTypes.RequestDataTacho, 1, false);
                interfaceComms.WaitForResponse(MessageTypes.Acknowledgment, 2500);
                
            }
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            // Call base.
            base.DisposeOfUnmanagedObjects();
        }

        #endregion CommsDisposableObject Methods
    }
}
