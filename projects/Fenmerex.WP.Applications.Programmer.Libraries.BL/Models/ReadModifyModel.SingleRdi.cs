using System;
using System.Configuration;
using System.Text;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// The expert (open choice) read/modify that IReadModifyModel declares for its PIN and RDI pages (part 172) and
    /// part 001 lacks: the PIN and the write log are the database's (RDIWriteDataProvider, usp_PinNumber_Select and
    /// usp_RDIWriteLogs_Insert), the RDI is read and written through the current group's provider.
    /// </summary>
    public partial class ReadModifyModel
    {
        private IReadModifyDataProvider SingleRdiProvider => _groups[_currentGroupIndex].DataProvider;

        public bool ValidatePIN(string pin) => pin == RdiWrites().ReturnExpertParametersPinNumber();

        public byte[] GetSingleRDI(ushort rdi) => SingleRdiProvider.GetSingleRDI(_commsState, rdi);

        public void SetSingleRDI(ushort rdi, byte[] value, byte[] oldValue)
        {
            SingleRdiProvider.SetSingleRDI(_commsState, rdi, value);

            var vin = GetSingleRDI(_tachoType.IsDigital ? (ushort)KlineDigitalRDITypes.digital_RDI_VIN : (ushort)KlineRDITypes.analogue_RDI_VIN);
            var softwareVersion = GetSingleRDI(_tachoType.IsDigital ? (ushort)KlineDigitalRDITypes.digital_SSECUSWVN : (ushort)KlineRDITypes.analogue_SSECUSWVN);
            RdiWrites().InsertRDIWriteLog(new RDIWrite
            {
                RDI = rdi.ToString("X4"),
                SoftwareVersion = Encoding.ASCII.GetString(softwareVersion).Trim(),
                VIN = Encoding.ASCII.GetString(vin).Trim(),
                From = BitConverter.ToString(oldValue).Replace("-", string.Empty),
                To = BitConverter.ToString(value).Replace("-", string.Empty),
            });
        }

        private static IRDIWriteDataProvider RdiWrites()
            => new RDIWriteDataProvider(ConfigurationManager.AppSettings["ServerName"], ConfigurationManager.AppSettings["DatabaseName"]);
    }
}
