/*
 * Reads and writes a 128-byte correction table on the device over a port borrowed from the
 * IAllocationManager. The read path requests the port and calls GetIxladexCorrectionTableDetails,
 * which sends a fixed six-byte request and copies bytes 4 to 131 of a 133-byte reply; the port is
 * released in a finally block. The write path wraps the caller's 128 bytes in a four-byte header
 * and a trailing sum byte. It passes that frame to CalibrationTableDataComms, which takes and
 * releases the port itself. A failed read gives null and a failed write gives false.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using System;
using System.Diagnostics;
using Caliburn.Micro;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class IxladexStoredCorrectionTableDataProvider : IIxladexStoredCorrectionTableDataProvider
    {
        #region private data items

        /// <summary>
        /// Assigned by RequestComPort before each exchange; GetIxladexCorrectionTableDetails relies
        /// on it already being set by its caller.
        /// </summary>
        private IInterfaceComms interfaceComms = null;

        #endregion private data items

        #region public methods

        /// <summary>
        /// This will fetch all of the device informaition
        /// </summary>
        /// <returns>The object populated with the Table details</returns>
        public IIxladexStoredCorrectionData ReturnIxladexStoredCorrectionTableData()
        {
            var allocationManager = IoC.Get<IAllocationManager>();
            var ixladexCalibration = new IxladexStoredCorrectionData();

            try
            {
                interfaceComms = allocationManager.RequestComPort(this);

                // The object created above is replaced by this call's result, which is null after
                // a timeout, a rejected reply or an exception, so callers must handle a null
                // return.
                ixladexCalibration = GetIxladexCorrectionTableDetails();
            }
            finally
            {
                allocationManager.ReleaseComPort(this);
            }
            return ixladexCalibration;

        }

        /// <summary>
        ///  Sets the Correction Table details of the device
        /// </summary>
        /// <returns>The boolean populated with the Table details</returns>
        public bool SetIxladexStoredCorrectionTableData(byte[] calibrationData)
        {
            byte index;
            // calibrationData must hold at least 128 bytes: only the first 128 are copied, and a
            // shorter array makes the loop throw before anything is sent.
            const int requiredDataSize = 133;

            var txBuffer = new byte[requiredDataSize];

            txBuffer[0] = 0x3A;
            txBuffer[1] = 0xA9;
            txBuffer[2] = 0x00;
            txBuffer[3] = 0x80;
            txBuffer[132] = 0xE3; // sum all the entries of the array data

            // index is a byte, and the bound of 128 keeps it below 255. The sum byte wraps modulo
            // 256, ending as 0xE3 plus all 128 data bytes; for data that is all 0x01 it becomes
            // 0xE3 + 0x80 = 0x63.
            for (index = 0; index < 128; index++)
            {
                // Data byte i is placed at frame position i + 4, after the four-byte header.
                txBuffer[index + 4] = calibrationData[index];
                txBuffer[132] += txBuffer[index + 4];
            }

            Trace.WriteLine("Set IxladexStoredCorrectionTableData");

            var statusSetCalibration = CalibrationTableDataComms(txBuffer);

            return statusSetCalibration;
        }

        /// <summary>
        /// sends and receives requests for Calibration table
        /// </summary>
        /// <returns>True if the device responded in time</returns>
        bool CalibrationTableDataComms(byte[] txData)
        {
            var allocationManager = IoC.Get<IAllocationManager>();

            try
            {
                interfaceComms = allocationManager.RequestComPort(this);

                Trace.WriteLine("send calibration table data message");

                interfaceComms.SendMessage(MessageTypes.SetCorrectionTableDataDetails,
                    txData.Length,
                    txData);

                interfaceComms.ReceivedMessageType = MessageTypes.EmptyMessage;

                // Only the arrival of a reply before the wait's timeout, with an argument of
                // 10000, decides the result; the reply's bytes are not inspected.
                interfaceComms.WaitForResponse(MessageTypes.SetCorrectionTableDataDetails, 10000);

                if (!interfaceComms.TimeoutState)
                {
                    return true;
                }

                return false;
            }
            catch (Exception err)
            {
                Trace.WriteLine(string.Format("CalibratioTableDataComms():Exception Occurred = {0}", err.Message));

                return false;
            }
            finally
            {
                // Runs after the returns in both try and catch, so the port is handed back on
                // every path.
                allocationManager.ReleaseComPort(this);
            }
        }


        /// <summary>
        /// Gets the current stored correction table details of the device
        /// </summary>
        /// <returns>The object populated with the Table details</returns>
        private IxladexStoredCorrectionData GetIxladexCorrectionTableDetails()
        {
            var ixladexMaintenanseDetails = new IxladexStoredCorrectionData();

            // The read request is a fixed six-byte frame that does not depend on any input.
            var txBuffer = new byte[6];

            txBuffer[0] = 0x39;
            txBuffer[1] = 0x69;
            txBuffer[2] = 0x00;
            txBuffer[3] = 0x01;
            txBuffer[4] = 0x00;
            txBuffer[5] = 0x83;

            try
            {
                interfaceComms.SendMessage(MessageTypes.GetCorrectionTableDataDetails,
                    txBuffer.Length,
                    txBuffer);

                // Reset to EmptyMessage between the send and the wait, as in the other exchanges,
                // before TimeoutState and ReceivedData are read.
                interfaceComms.ReceivedMessageType = MessageTypes.EmptyMessage;

                interfaceComms.WaitForResponse(MessageTypes.GetCorrectionTableDataDetails, 10000);

                if (!interfaceComms.TimeoutState)
                {
                    // The reply must be 133 bytes starting with 0x93, 0x96; only bytes 4 to 131
                    // are kept as the table.
                    if (interfaceComms.ReceivedData.Length == 133)
                    {
                        if (((interfaceComms.ReceivedData[0]) == 0x93) && ((interfaceComms.ReceivedData[1]) == 0x96))
                        {
                            // Array.Copy writes into the IxladexCalibrationData array that the new
                            // object already holds, so that array needs room for 128 bytes.
                            Array.Copy(interfaceComms.ReceivedData, 4, ixladexMaintenanseDetails.IxladexCalibrationData, 0, 128);
                            return ixladexMaintenanseDetails;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Trace.WriteLine(string.Format("GetIxladexCorrectionTableDetails():Exception Occurred = {0}", err.Message));
            }
            // Reached on timeout, wrong length, wrong header or an exception traced above;
            // ReturnIxladexStoredCorrectionTableData passes this null on to its caller.
            return null;
        }

        #endregion public methods
        #region interface implementation

        //Dispose Object
        public void Dispose()
        { }

        #endregion interface Implementation
    }
}
