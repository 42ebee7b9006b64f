/*
 * Decodes one buffer of received bytes into CAN messages. Only the first array of ReceivedData is
 * read, holding back-to-back records of four header bytes, a length byte and that many data bytes.
 * Cancellation is checked once before decoding, and a buffer under five bytes yields an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Caliburn.Micro;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class CanLoggingParser
    {
        public static List<TachoCanLogData> Parse(ITachoCanBusData recData, CancellationTokenSource cancellationToken)
        {
            List<TachoCanLogData> messages = new List<TachoCanLogData>();
            if (cancellationToken.IsCancellationRequested)
                return messages;

            byte[][] bytes_rec = recData.ReceivedData.ToArray();
            int i = 0;

            if (bytes_rec[0].Length < 5)
                return messages;

            while (i < bytes_rec[0].Length)
            {
                TachoCanLogData t = new TachoCanLogData();
                t.DLC = bytes_rec[0][i + 4] < 8 ? (byte)bytes_rec[0][i + 4] : (byte)8;
                // Bit 0x08 of the second byte selects a 29-bit identifier over all four header
                // bytes, e.g. FF EB FF FF gives 0x1FFFFFFF; otherwise an 11-bit one, e.g. 12 40
                // gives 0x92.
                if ((bytes_rec[0][i + 1] & 0x08) != 0)
                {
                    t.Identifier = (UInt32)bytes_rec[0][i] << 21;
                    t.Identifier += (UInt32)(bytes_rec[0][i + 1] & 0xE0) << 13;
                    t.Identifier += (UInt32)(bytes_rec[0][i + 1] & 0x03) << 16;
                    t.Identifier += (UInt32)bytes_rec[0][i + 2] << 8;
                    t.Identifier += (UInt32)bytes_rec[0][i + 3];
                }
                else
                {
                    t.Identifier += (UInt32)(bytes_rec[0][i + 1] & 0xE0) >> 5;
                    t.Identifier += (UInt32)bytes_rec[0][i] << 3;
                }
                for (byte b = 0; b < t.DLC; b++)
                {
                    t.Data[b] = bytes_rec[0][i + 5 + b];
                }
                // Steps by the capped length, so a length byte above 8 still advances only 13
                // bytes.
                i = i + t.DLC + 5;
                messages.Add(t);
            }

            return messages;
        }

    }
}
