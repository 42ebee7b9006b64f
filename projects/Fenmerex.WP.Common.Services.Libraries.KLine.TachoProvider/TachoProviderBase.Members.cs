using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider
{
    /// <summary>
    /// The ITachoProviderBase members that part 051's TachoProviderBase lacks (the interface in 206 is newer),
    /// written from the interface's documentation: they hand on to the K-line provider and the data provider.
    /// </summary>
    public partial class TachoProviderBase
    {
        public void InitiateComms(bool openForWriting = false, bool tachoSwap = false)
        {
            KLine.InitiateComms(openForWriting, tachoSwap);
        }

        public void StopCommsResources()
        {
            KLine.StopCommsResources();
        }

        /// <summary>Raw read of one digital RDI; returns the data bytes after service id and identifier.</summary>
        public byte[] KLineReadByteArrayParameter(ushort rdi)
        {
            var response = KLine.Kline.ReadData(boardComms, rdi);
            KLine.Kline.CheckForException(response);
            // Reply frame: header (4), service id, identifier (2), data..., checksum.
            return response.receivedData.Skip(7).Take(response.receivedData.Length - 8).ToArray();
        }

        public void KLineWriteByteArrayParameter(ushort rdi, byte[] data)
        {
            KLine.Kline.CheckForException(KLine.Kline.WriteData(boardComms, rdi, data));
        }

        public IList<ITachoParameter> ReadParameterSetWithDataFromDB(ITachographInformation tachoInformation)
        {
            return DB.TachoParameters.ReadParameterSetFromDb(tachoInformation, false);
        }
    }
}
