/*
 * Carries serial data received from a tachograph as a list of byte arrays tagged with a data-type
 * enum; the list is null until assigned.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    public class TachoSerialData : ITachoSerialData
    {
        #region Interface of ITachoSerialData

        public EnumSerialDataType DataType { get; set; }
        public List<byte[]> ReceivedData { get; set; }
        #endregion
    }
}
