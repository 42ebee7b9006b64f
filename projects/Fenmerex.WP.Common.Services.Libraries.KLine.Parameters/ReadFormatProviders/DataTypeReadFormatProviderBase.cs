using System;
using System.Diagnostics;
using System.Linq;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders
{
    /// <summary>
    /// Base type for all DataType<see cref="EnumDataType"/> derived response from Tachograph.
    /// .
    /// Convert the received data into raw string, byte, array type for further processing
    /// to /from human readable format for further processing.
    /// </summary>
    public abstract class DataTypeReadFormatProviderBase<T> : IReadDataTypeFormatProviderBase<T>
    {
        /// <summary>
        /// Created by this class and never replaced after construction.
        /// </summary>
        protected IKLineMessageRoutines KLine { get; private set; }

        public IFormatUtils Utils { get; set; }

        public IFormatConfig Config { get; set; }

        /// <summary>
        /// Config is stored without a null check; every formatting call reads it, so a null config
        /// fails at the first Format call rather than here.
        /// </summary>
        public DataTypeReadFormatProviderBase(IFormatConfig config)
        {
            Utils = new FormatUtils();

            Config = config;
            KLine = new KLineMessageRoutines();
        }

        /// <summary>
        /// Return formatted data of format type T
        /// </summary>
        public virtual T Format(byte[] receivedData)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Return formatted data of type object
        /// </summary>
        public virtual object GetDbFormattedValue(object value)
        {
            throw new NotSupportedException();
        }


        #region Helpers

        /// <summary>
        /// Get data packet from the received response packet
        /// </summary>
        private void ExtractDataPacket(ref byte[] receivedData)
        {
            // ParamDataStartByte counts from 1, so one is taken off for a zero-based skip; a short
            // RDI reply starts one byte earlier. Example: start byte 5 gives skip 4, or 3 for a
            // short RDI.
            int startByte = Config.ParamDataStartByte-1;
            if (Config.IsShortRdi) startByte--;

            // Skip and Take stop at the end of the array, so a short reply yields fewer than Size
            // bytes instead of throwing.
            var data = receivedData
                .Skip(startByte)
                .Take((int)Config.Size)
                .Select(x => x);

            receivedData = data.ToArray();
            Trace.WriteLine("[ExtractDataPacket]Extracted packet length=" + receivedData.Length);
        }

        /// <summary>
        /// Returns data in human readable<see cref="DataTypeReadFormatProviderBase{T}"/> format 
        /// </summary>
        public virtual string GetDisplayFormat(T value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Cuts out the data bytes first, then reverses them, so the reversal applies to the
        /// parameter bytes only and not to the reply header.
        /// </summary>
        public void DoPreFormatting(ref byte[] receivedData)
        {
            ExtractDataPacket(ref receivedData);

            // RDIs 11 and 252 on the QuarirexMk3 model are never reversed, even when the config marks
            // the packet as reversed.
            if (!(((uint)Config.Rdi == 11 || (uint)Config.Rdi == 252)
                && Config.TachoId == EnumSupportedTachographModel.QuarirexMk3))
            {
                if (Config.IsReversedDataPacket)
                {
                    receivedData = receivedData.Reverse().ToArray();
                }
            }
        }

        #endregion
    }
}
