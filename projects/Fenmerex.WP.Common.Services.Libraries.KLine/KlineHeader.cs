/*
 * Builds and checks the address header of K-line frames passed between a programmer address and a
 * tachograph address. FormatHeader and AltFormatHeader write fixed address bytes into an array the
 * caller supplies and return that same array. HeaderDecode checks a received frame's first three
 * bytes, copies the frame into a responseMesssage, and marks it as a matching reply (status), a
 * negative reply (nack with errorCode) or neither.
 */
using System;

namespace Fenmerex.WP.Common.Services.Libraries.KLine
{
    public class KlineHeader
    {
        #region Constant data

        const byte PHYSICAL_ADDRESS = 0x80;
        const byte FUNCTION_ADDRESS = 0xc0;
        const byte KLINE_TACH_ADDRESS = 0xee;
        const byte KLINE_PROG_ADDRESS = 0xf0;
        const byte KLINE_CLUSTER_ADDRESS = 0x17;

        public struct responseMesssage
        {
            public bool status;
            public bool nack;
            public int errorCode;
            public byte[] receivedData;
            public tachographDetails tachoDetails;
            public byte requestMessage;

            /// <summary>
            /// A struct constructor must assign every field, so each field of tachoDetails is set
            /// one by one; receivedData is sized to the frame length so HeaderDecode can copy the
            /// whole frame into it.
            /// </summary>
            public responseMesssage(int msgLength)
            {
                this.receivedData = new byte[msgLength];
                this.status = false;
                this.errorCode = 0;
                this.nack = false;
                this.requestMessage = 0;

                this.tachoDetails.Model = EnumDetectedTachographModel.NONE;
                this.tachoDetails.rtcFitted = false;
                this.tachoDetails.versionNumber = string.Empty;
                this.tachoDetails.customerType = 0;
                this.tachoDetails.softwareBuldVersion = 0;
            }

            public enum EnumDetectedTachographModel : byte
            {
                NONE,
                SRE2400,
                MTCO1324,
                SE5000,
                EFKON,
                SMARTACH,
                MTCO1381,
                ANALOGUE_ROUND,
                SRE2200,
                SE5000_Connekt,
                MTCO1381_1C,
                INTELLIC_1C,
                MTCO1391
            }

            public struct tachographDetails
            {
                public EnumDetectedTachographModel Model;    // Detected tachograph model!
                public string versionNumber;
                public bool rtcFitted;          // used to detect whether a tachograph has RTC fitted. Useful when user prompted to set RTC (if not fitted!).
                public byte customerType;       // (MTCO) Type of active download PIN (WorkShop/CTC)
                public byte softwareBuldVersion;      // (MTCO) Version of the Software from Sw-Id
            }
        }
        #endregion

        #region Define data
        // Define the physical frame header
        public byte[] AltFormatHeader(byte[] header)
        {
            // Only the first three bytes are written, so the array needs at least 3 elements; any
            // later bytes are left as the caller set them.
            header[0] = PHYSICAL_ADDRESS;
            header[1] = KLINE_TACH_ADDRESS;
            header[2] = KLINE_PROG_ADDRESS;

            return header;
        }

        public byte[] FormatHeader(byte[] header)
        {
            header[0] = PHYSICAL_ADDRESS;
            header[1] = KLINE_TACH_ADDRESS;
            header[2] = KLINE_PROG_ADDRESS;
            // Same as AltFormatHeader plus a fourth byte, so the array needs at least 4 elements.
            header[3] = 0x02;
            return header;
        }

        public responseMesssage HeaderDecode(byte[] header, byte responseId)
        {
            bool nakHeader = false; // Default header is addressed
            responseMesssage msg = new responseMesssage(header.Length);
            msg.status = false;
            msg.requestMessage = responseId;

            // Check that the physical frame request is correct
            byte status = (byte)(header[0] & PHYSICAL_ADDRESS);
            // The top bit of byte 0 must be set; otherwise the result keeps status and nack false
            // and receivedData all zeros.
            if (status == PHYSICAL_ADDRESS)
            {
                // Any other bits set in byte 0 move the service byte from index 4 to 3 and the
                // error byte from 6 to 5; for example 0x83 reads header[3], while exactly 0x80
                // reads header[4].
                if (header[0] > 0x80)
                    nakHeader = true; // Unaddressed header.

                // Check the origin of the response message
                status = header[1];
                // The reply's addresses are the reverse of what FormatHeader writes: the
                // programmer address comes first, then the tachograph address.
                if (status == KLINE_PROG_ADDRESS)
                {
                    status = header[2];
                    if (status == KLINE_TACH_ADDRESS)
                    {
                        // The frame is copied once both addresses match, even if the service byte
                        // turns out to be neither 0x7f nor responseId.
                        Array.Copy(header, 0, msg.receivedData, 0, header.Length);
                        // Check whether header is a NAK code
                        if (nakHeader)
                            status = header[3];
                        else
                            status = header[4];
                        // The frame must be long enough for the indexes read here: at least 6
                        // bytes on the 0x83-style path and 7 on the 0x80 path when a NAK is
                        // present.
                        if (status == 0x7f) // NAK
                        {
                            if (nakHeader)
                                msg.errorCode = header[5];
                            else
                                msg.errorCode = header[6];

                            msg.nack = true;
                        }
                        else if (status == responseId)
                        {
                            msg.status = true;
                            msg.errorCode = 0;
                        }
                    }
                }
            }
            return msg;
        }
        #endregion
    }
}
