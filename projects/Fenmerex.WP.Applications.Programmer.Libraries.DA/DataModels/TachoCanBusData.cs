/*
 * Carries CAN bus data received from a tachograph as a list of byte arrays, tagged with a speed
 * flag and with message and data type enums.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    public class TachoCanBusData : ITachoCanBusData
    {
        #region Interface of ITachoCanBusData

        public bool CanBusSpeed { get; set; }
        public EnumCanBusMessageType CanBusMessageType { get; set; }
        public EnumCanBusDataType DataType { get; set; }
        public List<byte[]> ReceivedData { get; set; }
        #endregion
    }
}
