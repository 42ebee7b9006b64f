#pragma warning disable

using System;
using System.Configuration;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Kline.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.Enum;

namespace Kline.Parameters.Additional
{
    /// <summary>
    /// Each read method talks to one tachograph model, picked by exact string or enum match, and
    /// returns its value with an error code; a model without that RDI gets CLASS_DATA_NOT_AVAILABLE
    /// and the default value.
    /// </summary>
    public class FormatDisplayGNSSParameters : Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.FormatDisplayParameters
    {
        /// <summary>
        /// Index of the first payload byte in a received frame; the bytes before it are header,
        /// service and RDI echo.
        /// </summary>
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Shared across calls and overwritten by each read, so one instance should not serve
        /// concurrent calls.
        /// </summary>
        private responseMesssage initResponse = new responseMesssage();

        /// <summary>
        ///     This function sends RDI 0xFDB1 (0xFD0A on QUARIREX) to the tacho and parses the response for
        ///     latitude and longitude - the response is decomposed of 4 bytes for
        ///     latitude and 4 bytes for longitude. These bytes are to be put together
        ///     and the method forms a decimal from the two ints.
        /// </summary>
        public Tuple<GNSSInfoParameter, EnumErrorCode> FormatGNSSInfo(IInterfaceComms boardComms, string tacho)
        {
            // Zero means no error; any tacho string other than the two handled here gets
            // CLASS_DATA_NOT_AVAILABLE with lat and lon at 0.
            EnumErrorCode error = 0;
            var param = new GNSSInfoParameter();
            uint lat = 0;
            uint lon = 0;
            ushort hdop = 0;
            ushort speed = 0;


            // SE5000 payload order is longitude, latitude, HDOP, speed, all big-endian from byte
            // 7.
            if (tacho == "SE5000_Connekt")
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.GNSS_LOCATION_RDI);

                #region Debug data override

                var i = 0;
                foreach (var a in initResponse.receivedData)
                {
                    Trace.WriteLine("receivedData[" + i++ + "] = " + a);
                }
                // When the gnssdebug app setting is exactly "true", the received bytes are
                // replaced by a fixed frame after being traced, so the parse below runs on those
                // bytes whatever the tacho sent.
                if (ConfigurationManager.AppSettings["gnssdebug"] == "true")
                {
                    initResponse.receivedData = new byte[]
                    {
                           0x80, 0xF0, 0xEE, 0x0F, 0x62, 0xFD, 0xB1, 0x7B, 0x69, 0x11, 0x86, 0x9E, 0xD7, 0x25, 0xB0,
                           0x00, 0x0A, 0x00, 0x13, 0x5F, 0xD3
                    };
                }
                #endregion Debug data override          

                if (initResponse.status)
                {
                    // Big-endian: bytes 7..10 give lon = b7<<24 | b8<<16 | b9<<8 | b10. Each byte
                    // is widened before shifting so the top byte does not go through a signed int.
                    lon = (uint) (initResponse.receivedData[7] << 24) + (uint) (initResponse.receivedData[8] << 16) +
                          (uint) (initResponse.receivedData[9] << 8) + (initResponse.receivedData[10]);
                    lat = ((uint) initResponse.receivedData[11] << 24) + ((uint) initResponse.receivedData[12] << 16)
                          + ((uint) initResponse.receivedData[13] << 8) + initResponse.receivedData[14];

                    // HDOP and speed are raw 16-bit words passed on unscaled.
                    hdop = (ushort) ((initResponse.receivedData[15] << 8) + initResponse.receivedData[16]);
                    speed = (ushort) ((initResponse.receivedData[17] << 8) + initResponse.receivedData[18]);
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                }
            }
            else if (tacho == "1381_1C")
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.GNSS_LOCATION_RDI_QUARIREX);

                #region Debug data override

                var i = 0;
                foreach (var a in initResponse.receivedData)
                {
                    Trace.WriteLine("receivedData[" + i++ + "] = " + a);
                }
                if (ConfigurationManager.AppSettings["gnssdebug"] == "true")
                {
                    initResponse.receivedData = new byte[]
                    {
                           0x80, 0xF0, 0xEE, 0x11, 0x62, 0xFD, 0x0A, 0x5C, 0x85, 0x16, 0xD0, 0x9E, 0xD7, 0xF1, 0x16, 0x7B,
                           0x5E, 0x6A, 0x2A, 0x53, 0x08, 0xE3
                    };
                }
                #endregion Debug data override          

                if (initResponse.status)
                {
                    lat = ((uint)initResponse.receivedData[11] << 24) + ((uint)initResponse.receivedData[12] << 16)
                          + ((uint)initResponse.receivedData[13] << 8) + initResponse.receivedData[14];

                    lon = ((uint)initResponse.receivedData[15] << 24) + ((uint)initResponse.receivedData[16] << 16)
                          + ((uint)initResponse.receivedData[17] << 8) + initResponse.receivedData[18];

                    // QUARIREX gives no HDOP or speed, so both are reported as zero.
                    hdop = 0;
                    speed = 0;
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.CLASS_DATA_NOT_AVAILABLE; //class B RDI not available
            }

            #region Manage Response data
            // Both coordinates at all ones mark no position; the error is then set even though the
            // frame was read without a link error, and the degrees are still converted below.
            if (lat == uint.MaxValue && lon == uint.MaxValue)
            {
                // data N/A
                error = EnumErrorCode.NAK_ELSEWHERE;
            }

            // Conversion runs even after an error, so a failed read yields 0 raw, which becomes
            // -210 degrees.
            param.Latitude = FormatGNSSCoordToDegrees(lat);
            param.Longitude = FormatGNSSCoordToDegrees(lon);
            param.HDOP = hdop;
            param.VehicleGNSSBasedSpeed = speed;

            #endregion Manage Response data

            return new Tuple<GNSSInfoParameter, EnumErrorCode>(param, error);
        }

        /// <summary>
        ///     This function sends RDI 0xFDB0 to the tacho and parses the response for
        ///     All 5 GNSS setup parameters of which the response is 2 bytes for format GNSS setup.
        ///     Method of response:
        ///     Bit 7 Bit 6 Bit 5 Bit 4 Bit 3 Bit 2 Bit 1 Bit 0 Function:
        ///     0 0 0 - GPS Receiver enabled
        ///     0 0 1 - GPS SPS/GLONASS receiver enabled
        ///     0 1 0 GLONASS receiver enabled
        ///     1 0 0 GPS SPS / GLONASS receiver enabled & Letter on Map Behaviour
        ///     0 - - Do not display driver acknowledgment letter in Map
        ///     1 - - Display driver acknowledgment letter in Map
        /// </summary>
        public Tuple<byte[], EnumErrorCode> FormatGNSSSetup(IInterfaceComms boardComms, string tacho)
        {
            //RDI 0xFDB0 - only on SE5000
            var param = new byte[2];
            EnumErrorCode error = 0; //no error
            byte count = 0;
            const byte length = 2;

            // Copies exactly two payload bytes, 7 and 8; the caller writes this array back after
            // changing one byte.
            if (tacho == "SE5000_Connekt")
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.FORMAT_GNSS_SETUP);

                if (initResponse.status)
                {
                    while (count < length)
                    {
                        param[count] = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count];
                        count++;
                    }
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.CLASS_DATA_NOT_AVAILABLE; //class B RDI not available
            }

            return new Tuple<byte[], EnumErrorCode>(param, error);
        }

        /// <summary>
        ///     This function sends RDI 0xFE26 to the tacho to check the GNSS Antenna Config
        /// </summary>
        public Tuple<byte, EnumErrorCode> FormatVDOGNSSAntenna(IInterfaceComms boardComms, string tacho)
        {
            //RDI 0xFE26 - only on QUARIREX
            byte param = 0;
            EnumErrorCode error = 0; //no error

            if (tacho == "1381_1C")
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.GNSS_QUARIREX_FORMAT);

                if (initResponse.status)
                {
                    // One configuration byte, the first payload byte.
                    param = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.CLASS_DATA_NOT_AVAILABLE; //class B RDI not available
            }

            return new Tuple<byte, EnumErrorCode>(param, error);
        }

        /// <summary>
        ///     This function sends RDI 0xFDB3 to the tacho and parses the response for
        ///     the DOP data: GDOP, PDOP, TDOP, VDOP and HDOP in that order, each a
        ///     2-byte word that is scaled by 0.01.
        /// </summary>
        public Tuple<GNSSDopParameter, EnumErrorCode> FormatGNSSDop(IInterfaceComms boardComms, string tacho)
        {
            //RDI 0xFDB3 - only on SE5000
            var param = new GNSSDopParameter();
            EnumErrorCode error = 0; //no error
            byte count = 0;
            if (tacho == "SE5000_Connekt")
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.GNSS_DOP_RDI);

                if (initResponse.status)
                {
                    // Each DOP is a big-endian word times 0.01, read in the order GDOP, PDOP,
                    // TDOP, VDOP, HDOP from byte 7; e.g. 0x01 0x2C is 300, giving 3.00. The
                    // post-increment keeps the order fixed, so fields cannot be reordered on their
                    // own.
                    param.GDOP = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 8;
                    param.GDOP += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.GDOP *= 0.01M;
                    param.PDOP = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 8;
                    param.PDOP += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.PDOP *= 0.01M;
                    param.TDOP = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 8;
                    param.TDOP += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.TDOP *= 0.01M;
                    param.VDOP = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 8;
                    param.VDOP += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.VDOP *= 0.01M;
                    param.HDOP = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 8;
                    param.HDOP += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.HDOP *= 0.01M;

                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.CLASS_DATA_NOT_AVAILABLE; //class B RDI not available
            }

            return new Tuple<GNSSDopParameter, EnumErrorCode>(param, error);
        }

        /// <summary>
        ///     This function sends RDI 0xFDB5 to the tacho and parses the GNSS clock
        ///     drift parameter.
        ///     - All that is required is to read the 4 bytes that make up the clock drift
        ///     and send them on to the response printing class.
        /// </summary>
        public Tuple<uint, EnumErrorCode> FormatGnssClockDrift(IInterfaceComms boardComms, string tacho)
        {
            //RDI 0xFDB5 - only on SE5000
            uint param = 0;
            EnumErrorCode error = 0; //no error

            if (tacho == "SE5000_Connekt")
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.GNSS_CLOCK_DRIFT);

                if (initResponse.status)
                {
                    // Raw 32-bit value, big-endian from byte 7, passed on without scaling or sign
                    // handling.
                    param = (uint) initResponse.receivedData[7] << 24;
                    param += (uint) initResponse.receivedData[8] << 16;
                    param += (uint) initResponse.receivedData[9] << 8;
                    param += initResponse.receivedData[10];
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.CLASS_DATA_NOT_AVAILABLE; //class B RDI not available
            }

            return new Tuple<uint, EnumErrorCode>(param, error);
        }

        /// <summary>
        ///     This function sends RDI 0xFDB6 to the tacho and parses the response for
        ///     the Fix Type and the number of satellites.
        /// </summary>
        public Tuple<GNSSFixTypeParameter, EnumErrorCode> FormatGnssFixType(IInterfaceComms boardComms, string tacho)
        {
            //RDI 0xFDB6 - only on SE5000
            var param = new GNSSFixTypeParameter();
            EnumErrorCode error = 0; //no error
            byte count = 0;
            if (tacho == "SE5000_Connekt")
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.GNSS_FIX_RDI);

                if (initResponse.status)
                {
                    // Fix type then satellite count, one byte each.
                    param.FixType = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.NoOfSatellites = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.CLASS_DATA_NOT_AVAILABLE; //class B RDI not available
            }

            return new Tuple<GNSSFixTypeParameter, EnumErrorCode>(param, error);
        }

        /// <summary>
        ///     This function sends RDI 0xFDC7 to the tacho and parses the response for
        ///     the current GNSS state: error state, data validity, satellites in view and
        ///     used, accuracy, fix type, date/time (4 bytes), latitude (4 bytes) and
        ///     longitude (4 bytes).
        /// </summary>
        public Tuple<GNSSCurrentStateParameter, EnumErrorCode> FormatGNSSCurrentState(IInterfaceComms boardComms,
            string tacho)
        {
            //RDI 0xFDC7 - only on Intellic
            var param = new GNSSCurrentStateParameter();
            EnumErrorCode error = 0; //no error
            byte count = 0;


            if (tacho == "Intellic_1C")
            {
                initResponse = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.GNSS_CURRENT_STATE);

                if (initResponse.status)
                {
                    param.ErrorState = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.DataValid = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.SatelliteView = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.SatelliteUsed = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.Accuracy = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.FixType = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    // Date/time is kept as the raw big-endian 32-bit value.
                    param.DateTime = (uint) initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 24;
                    param.DateTime += (uint) initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 16;
                    param.DateTime += (uint) initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 8;
                    param.DateTime += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    // Latitude and longitude here are built without the uint cast, so a top byte
                    // of 0x80 or more sets the sign bit of the int shift; they are also left raw,
                    // not put through the degree conversion.
                    param.Latitude = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 24;
                    param.Latitude += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 16;
                    param.Latitude += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 8;
                    param.Latitude += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                    param.Longitude = initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 24;
                    param.Longitude += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 16;
                    param.Longitude += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++] << 8;
                    param.Longitude += initResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + count++];
                }
                else
                {
                    error = _klineRoutine.DetermineKlineResponseError(initResponse, true);
                }
            }
            else
            {
                error = EnumErrorCode.CLASS_DATA_NOT_AVAILABLE; //class B RDI not available
            }

            return new Tuple<GNSSCurrentStateParameter, EnumErrorCode>(param, error);
        }

        /// <summary>
        ///     Converts the raw GNSS coordinate, given in units of 10^-7 degree and
        ///     offset by 210 degrees, to decimal degrees.
        /// </summary>
        /// <param name="coord">The raw coordinate read from the tacho.</param>
        /// <returns>The coordinate in degrees.</returns>
        private decimal FormatGNSSCoordToDegrees(uint coord)
        {
            // Raw unit is 1e-7 degree with a +210 offset, e.g. 2,100,000,000 gives 210 - 210 = 0
            // degrees and 2,623,000,000 gives 52.3.
            decimal fCoord = coord;

            try
            {
                // Decimal multiply and subtract on a uint-range value cannot divide by zero, so
                // the catch below never runs for these steps.
                fCoord *= 0.0000001M;
                fCoord -= 210;
            }
            catch (DivideByZeroException)
            {
                fCoord = (decimal) 0.0;
            }

            return fCoord;
        }
    }
}

#pragma warning restore
