// Declared in no part: the device serial number in the database (SerialNumberDataProvider, part 131, stored encrypted
// with the ProductValidationLibrary's SerialNumberDecryption, part 164) and in the interface board.
// The board is asked with its status message, as 203's IBDataProvider asks it for the firmware version (sub-command
// 0x01, reply 0x01 + text). No part names the serial-number sub-commands: 0x02 (read, reply 0x02 + ten characters) and
// 0x03 (write, 0x03 + ten characters, acknowledged with the same message) are this project's own.
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Models
{
    public class SerialNumberModel : CommsDisposableObject, ISerialNumberModel
    {
        private const byte ReadSerialNumber = 0x02;
        private const byte WriteSerialNumber = 0x03;

        private readonly ISerialNumberDataProvider dataProvider;
        private readonly SerialNumberDecryption encryption = new SerialNumberDecryption();
        private IInterfaceComms comms;

        public SerialNumberModel(ISerialNumberDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
        }

        /// <summary>The stored number in clear; empty when none is stored or it does not decrypt.</summary>
        public string GetSerialNumberFromDb()
        {
            string stored = dataProvider.GetSerialNumberFromDb();
            try
            {
                return string.IsNullOrEmpty(stored) ? string.Empty : encryption.SerialDecrypt(stored) ?? string.Empty;
            }
            catch (CryptographicException)
            {
                return string.Empty;
            }
        }

        /// <summary>"N/A" when the board does not answer.</summary>
        public string GetSerialNumberFromIfBoard()
        {
            byte[] reply = Exchange(new[] { ReadSerialNumber });
            return reply == null || reply.Length < 2 || reply[0] != ReadSerialNumber ? "N/A" : Encoding.ASCII.GetString(reply, 1, reply.Length - 1);
        }

        public Task UpdateSerialNumberInDb(string serialNumber)
        {
            return Task.Run(() =>
            {
                if (dataProvider.UpdateSerialNumberInDb(encryption.SerialEncrypt(serialNumber)) < 1)
                {
                    throw new SyleliaException("The serial number was not stored", EnumErrorCode.SqlExecutionError);
                }
            });
        }

        public Task UpdateSerialNumberInIfBoard(string serialNumber)
        {
            return Task.Run(() =>
            {
                byte[] reply = Exchange(new[] { WriteSerialNumber }.Concat(Encoding.ASCII.GetBytes(serialNumber)).ToArray());
                if (reply == null || reply[0] != WriteSerialNumber)
                {
                    throw new SyleliaCommunicationException("The interface board did not take the serial number", EnumErrorCode.IFBoardCommsError, new SyleliaAppExtendedExceptionInfo());
                }
            });
        }

        public void ReleaseComPort()
        {
            if (comms != null)
            {
                CommsAllocationManager.ReleaseComPort(this);
                comms = null;
            }
        }

        /// <summary>The board's reply, or null when none came.</summary>
        private byte[] Exchange(byte[] request)
        {
            comms = comms ?? CommsAllocationManager.RequestComPort(this);
            comms.ReceivedMessageType = MessageTypes.None;
            comms.SendMessage(MessageTypes.IBIfStatus, request.Length, request);
            comms.WaitForResponse(MessageTypes.IBIfStatus, 1000);
            return comms.TimeoutState ? null : comms.ReceivedData;
        }
    }
}
