using System.Diagnostics;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Resources.Properties;
using System;
using Fenmerex.WP.Common.Services.Contracts.ComPort;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    /// <summary>
    /// This class uses the IFBoardComms library to implement IDeviceInformationCommsDataProvider.
    /// </summary>
    public class DeviceInformationCommsDataProvider : IDeviceInformationCommsDataProvider
    {
        #region Types

        /// <summary>
        /// Enumerates the IBSTATUS bit fields.
        /// </summary>
        private enum IBStatus : byte
        {
            /// <summary>
            /// The firmware version request.
            /// </summary>
            Swver = 0x01,

            /// <summary>
            /// The firmware checksum request.
            /// </summary>
            Chksum = 0x02
        }

        #endregion Types

        #region private data items

        private IInterfaceComms interfaceComms = null;

        #endregion private data items

        #region public methods

        /// <summary>
        /// This will fetch all of the communications device information
        /// </summary>
        /// <returns>The object populated with the firmware version and checksum.</returns>
        public IDeviceInformationComms ReturnDeviceInformationComms()
        {
            var allocationManager = IoC.Get<IAllocationManager>();

            // The port is released only if both reads return normally; those reads catch their own
            // exceptions, so normally the release is reached.
            this.interfaceComms = allocationManager.RequestComPort(this);

            var result = new DeviceInformationComms
                {
                    ProductRevision = this.GetFirmwareVersion(),
                    SwChecksum = this.GetChecksum()
                };

            allocationManager.ReleaseComPort(this);
            return result;
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Gets the firmware product version.
        /// </summary>
        /// <returns>The firmware product version string.</returns>
        private string GetFirmwareVersion()
        {
            byte[] responseBuffer = this.GetIBStatus(IBStatus.Swver);

            if (responseBuffer == null)
            {
                return Resources.Properties.WPResources.ERROR;
            }

            // Reply format: byte 0 echoes the function code (1), and every following byte is one
            // ASCII character of the version string.
            if (responseBuffer.Length > 1)
            {
                if (responseBuffer[0] == 1)
                {
                    // For example, the reply 01 'V' '1' gives "V1".
                    var character = new char[responseBuffer.Length - 1];
                    for (var count = 0; count < responseBuffer.Length - 1; count++)
                    {
                        character[count] = (char)responseBuffer[count + 1];
                    }
                    return new string(character);
                }
                return Resources.Properties.WPResources.ERROR;
            }
            return Resources.Properties.WPResources.ERROR;
        }

        /// <summary>
        /// Gets the update checksum.
        /// </summary>
        /// <returns>The update checksum as a hex string</returns>
        private string GetChecksum()
        {
            byte[] responseBuffer = this.GetIBStatus(IBStatus.Chksum);

            if (responseBuffer == null)
            {
                return Resources.Properties.WPResources.ERROR;
            }

            // The checksum reply is 3 bytes: the function echo 2, then two bytes shown as
            // hyphenated hex, for example 02 12 AB gives "12-AB".
            if (responseBuffer.Length == 3)
            {
                // A correctly sized reply with the wrong echo gives the Invalid text rather than
                // the error text.
                return responseBuffer[0] == 2 ? BitConverter.ToString(responseBuffer, 1) : Resources.Properties.WPResources.WPInvalid;
            }
            return Resources.Properties.WPResources.ERROR;
        }

        /// <summary>        
        /// Sends a MessageTypes.GetIBStatus transfert and waits for a repsonse
        /// </summary>
        /// <param name="function">The request function identifier</param>
        /// <returns>The request response</returns>
        private byte[] GetIBStatus(IBStatus function)
        {
            // Returns null on a timeout or an exception, and otherwise the raw received data.
            byte[] bufferBack = null;

            try
            {
                this.interfaceComms.SendMessage(MessageTypes.GetIBStatus, 1, new[] { (byte)function });
                this.interfaceComms.ReceivedMessageType = MessageTypes.EmptyMessage;
                // The status read waits only 1 second, far shorter than the table and maintenance
                // exchanges.
                this.interfaceComms.WaitForResponse(MessageTypes.GetIBStatus, 1000);
                if (this.interfaceComms.TimeoutState == false)
                {
                    bufferBack = this.interfaceComms.ReceivedData;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("GetIBStatus():Exception Occurred = {0}", ex.Message));
            }

            return bufferBack;
        }

        #endregion private methods

        #region interface implementation

        //Dispose Object
        public void Dispose()
        {
        }

        #endregion interface Implementation
    }
}
