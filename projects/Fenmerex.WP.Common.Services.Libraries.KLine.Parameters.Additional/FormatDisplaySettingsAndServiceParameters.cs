/*
 * Reads single configuration values from a tachograph over K-line and returns each one as a Tuple
 * of the value and an EnumErrorCode. A public method chooses a request by comparing the tacho
 * string and sends it through the shared _klineRoutine. When the reply status is true, the method
 * copies bytes at fixed offsets out of receivedData. When it is false, the method passes the reply
 * to DetermineKlineResponseError instead. Some values are converted on the way (BCD digits,
 * big-endian ushorts, ASCII text or date strings built by DateTimeConversion), while others are
 * copied raw into the parameter classes. Every request writes theResponse, and the CHANO read
 * chains a scaling request and then a data request through it.
 */
using System;
using System.Text;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using System.Diagnostics;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Reads display settings and service parameters from a tachograph over K-line. Each method
    /// returns the value with an error code, and the code stays at its zero default on success. A
    /// tacho string the method does not list leaves the value at its default and sets SoftwareError
    /// without sending anything. Digital units use the KlineDigitalRDITypes requests, while the
    /// 2400/2200/1324/1391 units use the KlineRDITypes requests, which also take the tacho name.
    /// </summary>
    public class FormatDisplaySettingsAndServiceParameters
    {
        #region fields

        /// <summary>
        /// Data offsets are indexes into receivedData, past the response header bytes. Analogue and
        /// digital responses start their data at different positions, so a value must be read with
        /// the offset of the request type that produced it.
        /// </summary>
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6; //first byte of data for rdi analogue data with 8 bit protocol
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7; //first byte of data for rdi analogue data with 9 bit protocol
        /// <summary>
        /// Every digital read in this class indexes from here, and multi-byte values run forward
        /// from it. For example, a two-byte value sits at indexes 7 and 8 and an eight-byte block
        /// at 7 through 14, so the reply must reach the last index the method reads.
        /// </summary>
        private const byte DIGITAL_FIRST_DATA_BYTE = 7; //first byte of data for rdi digital data
        /// <summary>
        /// Byte count copied into IgnitionActivityParameters.IgnitionActivity, from
        /// DIGITAL_FIRST_DATA_BYTE through DIGITAL_FIRST_DATA_BYTE + 7.
        /// </summary>
        private const byte NUMBER_OF_PROTOCOL_BYTES = 8; //number of bytes to allow proper data extraction
        /// <summary>
        /// Also used as the byte count for the speed mean filter block, not only for CHANO.
        /// </summary>
        private const byte QUARIREX_CHANO_EXPECTED_BYTES = 16; //CHANO

        /// <summary>
        /// Each instance builds its own routines object and sends every exchange through it:
        /// ReadData, ReadScalingData and DetermineKlineResponseError. The error translation
        /// therefore always receives the reply that the same object just produced.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Every read overwrites this shared field, so it only ever holds the response of the last
        /// call on this instance. Each method reads from it straight after its own ReadData and
        /// before making any other call.
        /// </summary>
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();

        #endregion
    #region GetData

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FromatStartEndShiftSuggest(IInterfaceComms boardComms,
                                                                          string tacho)
        {
            // These defaults are what the caller receives when the read fails or the model is not
            // listed, so the error code has to be checked before the value is used.
            byte theReturnData = (byte)0x00;
            // NoError is replaced only on a failure path. A successful read that returns 0x00
            // therefore gives (0, NoError), and the caller tells it apart from a failed read only
            // by the code.
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // No model check is made here, so any tacho string sends the request. The tacho
            // argument is not used.
            theResponse = _klineRoutine.ReadData(boardComms,
                                                    KlineMessage.KlineDigitalRDITypes.TEV_TRIP_START_END_SHIFT_SUGGEST_EEP);

            // Status alone chooses between taking the payload and translating the failure. The two
            // branches exclude each other, so a read value and a failure code are never both set.
            if (theResponse.status == true)
            {
                // The single byte at index 7 is the whole value. The header bytes before it are
                // not examined by this method.
                theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
            }
            else
            {
                // Every DetermineKlineResponseError call in this class passes true as the second
                // argument. Its result replaces NoError while the data byte stays at 0.
                theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            // A new Tuple is built on each call, and the byte is a value type, so later calls on
            // this instance cannot alter what the caller already holds.
            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatBorderCrossingDriverAssistance(IInterfaceComms boardComms,
                                                                               string tacho)
        {
            // Zero is the value returned with any failure code.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // No model check is made here either, and the tacho argument is not used.
            theResponse = _klineRoutine.ReadData(boardComms,
                                                    KlineMessage.KlineDigitalRDITypes.TEV_TRIP_BORDER_CROSSING_DRIVER_ASSISTANCE_EEP);

            // This follows the same pattern as the shift suggestion read: one digital request, and
            // on success one byte at index 7.
            if (theResponse.status == true)
            {
                // The border crossing byte is returned as it arrives, with no range check, so any
                // value from 0 to 255 reaches the caller.
                theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
            }
            else
            {
                // On failure the caller gets 0 together with the translated code, never a partial
                // value.
                theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatAutoCountrySelection(IInterfaceComms boardComms,
                                                                     string tacho)
        {
            // Both defaults stand if the read fails.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // Auto country selection is read through the world timezone parameter. There is no
            // model check.
            theResponse = _klineRoutine.ReadData(boardComms,
                                                    KlineMessage.KlineDigitalRDITypes.TEV_TRIP_WORLD_TIMEZONE_EEP);

            // No tacho filter comes before this read, so the check on status is the only decision
            // the method makes.
            if (theResponse.status == true)
            {
                // The raw byte from the world timezone reply is returned unchanged.
                theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
            }
            else
            {
                // The translated failure code is returned with the value 0.
                theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatAutoDaylightSaving(IInterfaceComms boardComms,
                                                                   string tacho)
        {
            // The value stays 0 both for an unlisted model and for a failed read, so only the code
            // separates the two outcomes.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // SE5000 models and Efkon/Intellic_1C read the same setting through different
            // requests, but both take the byte at index 7.
            if ((tacho == "SE5000") ||
                (tacho == "SE5000_Connekt"))
            {
                // This branch uses the TEV_TRIP request, while the Efkon branch below uses a
                // QUARIREX_TRIP request for the same setting.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.TEV_TRIP_AUTO_DAYLIGHT_SAVING_EEP);

                // Each model branch has its own status check, so the failure code always belongs
                // to the request that branch sent.
                if (theResponse.status == true)
                {
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else if ((tacho == "Efkon") ||
                     (tacho == "Intellic_1C"))
            {
                // This is a different enum member from the first branch, so a string must be
                // listed in the branch whose request the unit answers.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                     KlineMessage.KlineDigitalRDITypes.QUARIREX_TRIP_AUTO_DAYLIGHT_SAVING_EEP);

                if (theResponse.status == true)
                {
                    // The offset is the same as in the first branch even though the request
                    // differs.
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // The failure is translated the same way as in the first branch.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Every other string ends here, including null, an empty string or a different
                // letter case, because == on strings is an ordinal, case-sensitive comparison.
                // Nothing is sent, so theResponse keeps the reply from whatever call came before.
                theReturnCode = EnumErrorCode.SoftwareError;                                           //17 PR10308
            }

            // The caller receives (0, SoftwareError) for an unlisted model, and no bus traffic
            // takes place.
            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatActivityChangeAtKeyOnOff(IInterfaceComms boardComms,
                                                                         string tacho)
        {
            // The byte is 0 unless a listed model answers with a true status.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // Only the two SE5000 strings are accepted. A 1381 or Efkon unit gets SoftwareError
            // from this method.
            if ((tacho == "SE5000") ||
                (tacho == "SE5000_Connekt"))
            {
                // The request asks for the data-printing-on-key setting, and its first data byte
                // is the value.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.TEV_TRIP_PRINT_ACH_DATA_ON_KEY_EEP);

                if (theResponse.status == true)
                {
                    // The byte is returned without interpretation, so the caller maps its meaning.
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // A failed read returns the translated code with a value of 0.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // An unlisted model leaves theResponse untouched and sends nothing.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            // The Tuple pairs the raw byte with the code.
            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<IgnitionActivityParameters, EnumErrorCode> FormatActivityAtIgnitionOnOff(IInterfaceComms boardComms,
                                                                                              string tacho)
        {
            // This array is never filled or returned, because the data goes into
            // ignitionActivityParameters.
            byte[] theReturnData = new byte[NUMBER_OF_PROTOCOL_BYTES];
            // The code stays NoError only when a listed model answers with a true status.
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;
            // This object is returned on every path, so on failure the caller still gets an
            // instance with its default contents and must check the code first.
            IgnitionActivityParameters ignitionActivityParameters = new IgnitionActivityParameters();
            // The converter is created for each call. It is used only once the activity bytes have
            // been copied in.
            DateTimeConversion.DateTimeConversion dtConvert = new DateTimeConversion.DateTimeConversion();
            // This value is replaced by DateFromSeconds on success. On the other paths it is never
            // read.
            DateTimeConversion.DateTimeConversion.TimeStruct ignitionDate = new DateTimeConversion.DateTimeConversion.TimeStruct();

            // Both the SE5000 and the 1381 families use the same request for this parameter.
            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt") || (tacho == "1381") || (tacho == "1381_1C"))
            {
                // All four listed strings share one request, so a change to the reply layout
                // affects all of them at once.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.TEV_TRIP_IGNITION_ON_CURRENT_ACTIVITY);

                if (theResponse.status == true)
                {
                    // Copies the eight bytes at receivedData[7..14] in order.
                    // IgnitionActivityParameters derives TimeOfChangeSeconds from them, so the
                    // copy must finish before the date conversion.
                    for (byte dataIndex = 0; dataIndex < NUMBER_OF_PROTOCOL_BYTES; dataIndex++)
                    {
                        // receivedData is indexed from 7 to 14 inclusive, so a successful reply
                        // needs at least 15 bytes for this copy to complete.
                        ignitionActivityParameters.IgnitionActivity[dataIndex] =
                                            theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + dataIndex];
                    }

                    // Seconds are turned into a day/month/year struct and formatted as
                    // "dd.MM.yyyy". Days and months are padded to two digits and the year is not
                    // padded, so day 5 of month 3 in 2014 gives "05.03.2014".
                    ignitionDate = dtConvert.DateFromSeconds(ignitionActivityParameters.TimeOfChangeSeconds);

                    // TimeOfChange is assigned only here. On failure or for an unlisted model it
                    // keeps whatever IgnitionActivityParameters sets it to.
                    ignitionActivityParameters.TimeOfChange = Convert.ToString(ignitionDate.days).PadLeft(2, '0') + "." +
                                                              Convert.ToString(ignitionDate.months).PadLeft(2, '0') + "." +
                                                              Convert.ToString(ignitionDate.years);
                }
                else
                {
                    // A failed read skips both the copy and the date conversion, so
                    // IgnitionActivity and TimeOfChange remain at their defaults.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // SoftwareError is set without any exchange for models outside the two families.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            // The filled parameter object is returned, not the local byte array.
            return new Tuple<IgnitionActivityParameters, EnumErrorCode>(ignitionActivityParameters, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<string, EnumErrorCode> FormatDefaultLanguage(IInterfaceComms boardComms,
                                                                  string tacho)
        {
            // A successful decode always gives exactly two characters, because ASCII maps each
            // byte to one char (0x00 becomes '\0'). An empty string therefore only comes back with
            // a non-zero code.
            string theReturnData = string.Empty;
            // The code changes only on a failed read or an unlisted model.
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;
            // The buffer has a fixed size of two because exactly two language bytes are read.
            byte[] data = new byte[2];
            // A new ASCIIEncoding is created for each call and decodes only the two bytes in data.
            ASCIIEncoding theEncoder = new ASCIIEncoding();

            // Only the two SE5000 strings reach the language request.
            if ((tacho == "SE5000") ||
                (tacho == "SE5000_Connekt"))
            {
                // The language setting is read with a single digital request.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.TEV_TRIP_PRINT_DEFAULT_LANGUAGE_EEP);

                if (theResponse.status == true)
                {
                    // The two bytes are decoded as ASCII into a two-character language string.
                    // ASCIIEncoding turns bytes above 0x7F into '?'.
                    data[0] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                    // The second language byte is at index 8, so the reply must reach index 8.
                    data[1] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1];
                    // GetString decodes the whole two-byte buffer, and the bytes are read in the
                    // order they sit in the reply.
                    theReturnData = theEncoder.GetString(data);
                }
                else
                {
                    // A failed read leaves theReturnData empty and data unread.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // An unlisted model gets SoftwareError and an empty string.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            // The string and the code are returned together.
            return new Tuple<string, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatServiceDelay(IInterfaceComms boardComms,
                                                             string tacho)
        {
            // The delay byte defaults to 0 for every failure outcome.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // The analogue branch is tested first, and the digital list below cannot contain these
            // four strings, so at most one branch runs.
            if ((tacho == "2400") ||
                (tacho == "2200") ||                                                                 //1C14.1097.CI
                (tacho == "1324") ||                                                                 //1C14.1097.CI
                (tacho == "1391"))                                                                   //1C14.1097.CI
            {
                // The analogue overload also takes the tacho string, together with the request
                // type and a flag that is true here.
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                     KlineMessage.KlineRDITypes.DISPLAY_SERVICE_DELAY, true);

                // The index used depends on the model again once the read has succeeded.
                if (theResponse.status == true)
                {
                    // The 2400/2200 units return the value at index 6, while 1324/1391 return it
                    // one byte earlier, at index 5.
                    if ((tacho == "2400") || (tacho == "2200"))                                      //1C14.1097.CI
                    {
                        // For the first pair the delay is read at index 6.
                        theReturnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];          //1C14.1097.CI
                    }
                    else                                                                             //1C14.1097.CI
                    {
                        // For the second pair the delay is read one byte earlier than for the
                        // first pair.
                        theReturnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE - 1];      //1C14.1097.CI
                    }
                }
                else
                {
                    // The translated failure applies to all four analogue models alike.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else if ((tacho == "SE5000") ||
                     (tacho == "SE5000_Connekt") ||
                     (tacho == "1381") ||
                     (tacho == "Intellic_1C") ||                                                 //1C14.1097.CI
                     (tacho == "1381_1C") ||                                                     //1C14.1097.CI
                     (tacho == "Smartach") ||                                                    //1C14.1097.CI
                     (tacho == "Efkon"))                                                         //52SS-4214  //1C14.1097.CI
            {
                // Every digital model in this branch reads the same SERVICE_DELAY_EEP request and
                // takes one byte at index 7.
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SERVICE_DELAY_EEP);

                if (theResponse.status == true)
                {
                    // The digital models all share offset 7, unlike the analogue pair split above.
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // A failed digital read is translated the same way as a failed analogue one.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Strings in neither list end here, including any that other methods here do
                // accept, such as a name spelled in another case.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            // One byte and its code are returned whichever branch ran.
            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<string, EnumErrorCode> FormatEcuInstallationDate(IInterfaceComms boardComms,
                                                                      string tacho,
                                                                      string tachoVersion,
                                                                      bool isDC)
        {
            // An empty string goes back with every non-zero code, because a date string is only
            // built after a successful read.
            string theReturnData = string.Empty;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;
            // The converter supplies all three date formatters used below: BCD, ASCII and
            // time/date.
            DateTimeConversion.DateTimeConversion dtConvert = new DateTimeConversion.DateTimeConversion();

            // The array is sized in each branch (3, 6 or 8) to match the input each
            // DateTimeConversion formatter expects.
            byte[] theArray;

            if ((tacho == "2400") ||
                (tacho == "2200") ||                                                                 //1C14.1097.CI
                (tacho == "1324") ||                                                                 //1C14.1097.CI
                (tacho == "1391"))                                                                   //1C14.1097.CI
            {
                // The last argument is false here, while every other analogue read in this class
                // passes true.
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                     KlineMessage.KlineRDITypes.ECU_INSTALLATION_DATE, false);

                // The inner tests choose the byte layout only after the reply has arrived, so one
                // request serves all four analogue models.
                if (theResponse.status == true)
                {
                    // The first pair has a version-dependent layout, while the second pair always
                    // uses BCD.
                    if ((tacho == "2400") || (tacho == "2200"))                                      //1C14.1097.CI
                    {
                        // The 3-byte BCD form is used only when the version sorts after "23" as a
                        // string and isDC is true. Otherwise the 6-byte ASCII form is read. The
                        // single & evaluates both sides, which makes no difference for these plain
                        // comparisons.
                        if (tachoVersion.CompareTo("23") == 1 & isDC == true)
                        {
                            // For example, version "3" sorts after "23" because '3' is greater
                            // than '2', so it takes this branch, while "100" sorts before "23" and
                            // goes to the ASCII path. tachoVersion must not be null on this path,
                            // or CompareTo throws NullReferenceException.
                            theArray = new byte[3];

                            // This copies indexes 7, 8 and 9 in order.
                            for (byte dataIndex = 0; dataIndex < 3; dataIndex++)
                            {
                                // On the 2400/2200 path the date bytes are taken from
                                // DIGITAL_FIRST_DATA_BYTE, which is 7, even though this is an
                                // analogue request.
                                theArray[dataIndex] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + (int)dataIndex];
                            }

                            // The three bytes are passed to the BCD formatter without any change.
                            theReturnData = dtConvert.getDateStringFromBCD(theArray);
                        }
                        else
                        {
                            // The older or non-DC layout holds six ASCII bytes.
                            theArray = new byte[6];

                            // This copies indexes 7 through 12, so the reply must reach index 12.
                            for (byte dataIndex = 0; dataIndex < 6; dataIndex++)
                            {
                                theArray[dataIndex] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + (int)dataIndex];
                            }

                            // The ASCII formatter turns the six characters into the date string.
                            theReturnData = dtConvert.getDateStringFromASCII(theArray);
                        }
                    }
                    else
                    {
                        // The second analogue pair always has a three-byte BCD date, whatever the
                        // version.
                        theArray = new byte[3];

                        for (byte dataIndex = 0; dataIndex < 3; dataIndex++)
                        {
                            // For 1324/1391 the BCD date starts at ANALOGUE_FIRST_DATA_BYTE, which
                            // is 6, so bytes 6..8 are converted.
                            theArray[dataIndex] = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + (int)dataIndex];
                        }

                        // This uses the same BCD formatter as the newer first-pair layout, but the
                        // bytes come from indexes 6 through 8.
                        theReturnData = dtConvert.getDateStringFromBCD(theArray);
                    }
                }
                else
                {
                    // A failed read leaves the date empty for every analogue model.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else if ((tacho == "SE5000") ||
                     (tacho == "SE5000_Connekt") ||
                     (tacho == "1381") ||
                     (tacho == "Intellic_1C") ||                                                     //1C14.1097.CI
                     (tacho == "1381_1C") ||                                                         //1C14.1097.CI
                     (tacho == "Smartach") ||                                                        //1C14.1097.CI
                     (tacho == "Efkon"))                                                             //52SS-4214  //1C14.1097.CI

            {
                // One request covers every digital model in this list, and the layout is chosen
                // afterwards by the tacho string.
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.INSTALLATION_DATE_EEP);

                if (theResponse.status == true)
                {
                    // The date layout differs by model: SE5000 units give 6 ASCII bytes, Smartach
                    // gives 8 bytes in time/date form, and the remaining digital models give 3 BCD
                    // bytes. All of them start at DIGITAL_FIRST_DATA_BYTE.
                    if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
                    {
                        // The SE5000 strings take the six-byte ASCII layout.
                        theArray = new byte[6];

                        for (byte dataIndex = 0; dataIndex < 6; dataIndex++)
                        {
                            // This reads indexes 7 through 12, the same span as the analogue ASCII
                            // path.
                            theArray[dataIndex] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + (int)dataIndex];
                        }

                        // The same ASCII formatter as the analogue branch produces the string.
                        theReturnData = dtConvert.getDateStringFromASCII(theArray);
                    }
                    else if (tacho == "Smartach")                                                    //1C14.1097.CI
                    {                                                                                //1C14.1097.CI
                        // The Smartach date block is eight bytes long, the longest layout in this
                        // method.
                        theArray = new byte[8];                                                      //1C14.1097.CI

                        for (byte dataIndex = 0; dataIndex < 8; dataIndex++)                         //1C14.1097.CI
                        {                                                                            //1C14.1097.CI
                            // This reads indexes 7 through 14, so the reply must reach index 14.
                            theArray[dataIndex] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + (int)dataIndex]; //1C14.1097.CI
                        }                                                                            //1C14.1097.CI

                        // The time/date formatter is used only for this model.
                        theReturnData = dtConvert.getDateStringFromTimeDate(theArray);               //1C14.1097.CI
                    }                                                                                //1C14.1097.CI
                    else
                    {
                        // 1381, 1381_1C, Intellic_1C and Efkon fall through to the three-byte BCD
                        // layout.
                        theArray = new byte[3];

                        for (byte dataIndex = 0; dataIndex < 3; dataIndex++)
                        {
                            theArray[dataIndex] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + (int)dataIndex];
                        }

                        // The same BCD formatter is used as on the analogue paths.
                        theReturnData = dtConvert.getDateStringFromBCD(theArray);
                    }
                }
                else
                {
                    // A failed digital read returns an empty date with the translated code.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // An unlisted model gets SoftwareError before any request is sent.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            // The date string is empty unless a formatter ran.
            return new Tuple<string, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatPreNextCalibDateWarning(IInterfaceComms boardComms,
                                                                        string tacho)
        {
            // The warning byte stays 0 unless the read succeeds.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // Only the SE5000 strings accept this parameter.
            if ((tacho == "SE5000") ||
                (tacho == "SE5000_Connekt"))
            {
                // The on/off state of the next calibration warning is read with a single digital
                // request.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.NEXT_CALIBRATION_WARNING_ON_OFF_EEP);

                if (theResponse.status == true)
                {
                    // The raw byte is returned, and its meaning as on or off is left to the
                    // caller.
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // On failure the translated code comes back with a value of 0.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // No exchange takes place for any other model.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatPreOverspeedWarning(IInterfaceComms boardComms,
                                                                    string tacho)
        {
            // The pre-notice byte defaults to 0.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // Only the two SE5000 strings reach the request.
            if ((tacho == "SE5000") ||
                (tacho == "SE5000_Connekt"))
            {
                // This read asks for the overspeed warning pre-notice setting.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.OVERSPEED_WARNING_PRE_NOTICE_EEP);

                if (theResponse.status == true)
                {
                    // One byte at index 7 is returned untouched.
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // A failed read is translated like the reads above.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Other models get SoftwareError without sending anything.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatDDSFormat(IInterfaceComms boardComms,
                                                                    string tacho)
        {
            // The format byte is 0 unless the read succeeds.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // The DDS format read is limited to the SE5000 strings.
            if ((tacho == "SE5000") ||
                (tacho == "SE5000_Connekt"))
            {
                // A single digital request fetches the format byte.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.TEV_TRIP_DDS_FORMAT_EEP);

                if (theResponse.status == true)
                {
                    // The value is taken from the first data byte.
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // The value stays 0 when the read fails.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Any other string is rejected before the bus is used.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<SpeedMeanFilterParameters, EnumErrorCode> FormatSpeedMeanFilterParameters(IInterfaceComms boardComms,
            string tacho)
        {
            // The code is set to a failure only when the read fails or the model is unlisted.
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;
            // This object is returned even on failure, with SMFP left at the defaults set by
            // SpeedMeanFilterParameters.
            SpeedMeanFilterParameters theReturnData = new SpeedMeanFilterParameters();

            // Only the two SE5000 strings read the filter block.
            if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                // One request returns the whole 16-byte filter block.
                theResponse = _klineRoutine.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.SMFP);

                if (theResponse.status == true)
                {
                    // Copies 16 bytes starting at index 7 into SMFP. The reply must hold at least
                    // 23 bytes, or the indexing throws.
                    for (byte dataIndex = 0; dataIndex < QUARIREX_CHANO_EXPECTED_BYTES; dataIndex++)
                    {
                        // The loop writes SMFP indexes 0 to 15, so SMFP must hold at least 16
                        // entries.
                        theReturnData.SMFP[dataIndex] = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + dataIndex];
                    }
                }
                else
                {
                    // A failure leaves SMFP unfilled and returns the translated code.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Unlisted models get the empty parameter object with SoftwareError.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<SpeedMeanFilterParameters, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<ushort, EnumErrorCode> FormatOutOfScopeWarning(IInterfaceComms boardComms,
                                                                    string tacho)
        {
            // The threshold defaults to 0, which is also the result of a successful read of two
            // zero bytes.
            ushort theReturnData = (ushort)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // Only the two 1381 strings accept this threshold read.
            if ((tacho == "1381") || (tacho == "1381_1C"))
            {
                // The reply carries a two-byte threshold.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.TEV_OUT_OF_SCOPE_WARNING_THRESHOLD_EEP);

                if (theResponse.status == true)
                {
                    // The value is big-endian across two bytes: the high byte at index 7 and the
                    // low byte at index 8. For example, 0x01 0x2C gives 256 + 44 = 300. The & 0xFF
                    // does not change a byte value.
                    theReturnData = (ushort)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE] << 8);
                    // The += works in int and narrows back to ushort. The largest sum is 0xFF00 +
                    // 0xFF = 65535, so nothing is lost.
                    theReturnData += (ushort)(theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + 1] & 0xFF);
                }
                else
                {
                    // A failed read returns 0 with the translated code.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Other models get SoftwareError and no request is sent.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<ushort, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatSpeedWarning(IInterfaceComms boardComms,
                                                             string tacho)
        {
            // The warning byte is 0 unless a 1381 unit answers.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // This read is limited to the two 1381 strings, like the threshold read above.
            if ((tacho == "1381") || (tacho == "1381_1C"))
            {
                // The speed warning setting is read with a QUARIREX_TRIP request.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.QUARIREX_TRIP_SPEED_WARNING_EEP);

                if (theResponse.status == true)
                {
                    // The first data byte is returned as it is.
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // The failure is translated and the byte stays 0.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Unlisted models are rejected without an exchange.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatDriverCardDownloadReminder(IInterfaceComms boardComms,
                                                                           string tacho)
        {
            // The reminder byte defaults to 0.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // Only the 1381 strings read the reminder setting.
            if ((tacho == "1381") || (tacho == "1381_1C"))
            {
                // One request returns the reminder setting.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.QUARIREX_TRIP_DOWNLOAD_ALERT_REMINDER_EEP);

                if (theResponse.status == true)
                {
                    // The byte at index 7 is the setting.
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // A failed read gives 0 with the translated code.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Any other model gets SoftwareError.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<WarningExpiryDateParameters, EnumErrorCode> FormatWarningExpiryDate(IInterfaceComms boardComms,
                                                                                         string tacho)
        {
            // This object is returned on every path, so WarningExpiryDate holds reply bytes only
            // when the code is NoError.
            WarningExpiryDateParameters theReturnData = new WarningExpiryDateParameters();
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // The expiry date read is limited to the 1381 strings.
            if ((tacho == "1381") || (tacho == "1381_1C"))
            {
                // The expiry date comes from the TEV_TRIP_CONTROL_TIME_EEP request.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.TEV_TRIP_CONTROL_TIME_EEP);

                if (theResponse.status == true)
                {
                    // Five bytes from index 7 form the warning expiry date, and they are stored
                    // raw without any conversion.
                    for (byte dataIndex = 0; dataIndex < 5; dataIndex++)
                    {
                        // The loop fills WarningExpiryDate[0..4] from receivedData[7..11], so the
                        // reply must reach index 11.
                        theReturnData.WarningExpiryDate[dataIndex] =
                                                        theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + dataIndex];
                    }
                }
                else
                {
                    // A failure leaves WarningExpiryDate unfilled.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Unlisted models receive the default object with SoftwareError.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<WarningExpiryDateParameters, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatRpmDisplay(IInterfaceComms boardComms,
                                                           string tacho)
        {
            // The RPM display byte defaults to 0.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // Like the next few reads, this one is limited to the 2400/2200 analogue units. The
            // single byte is taken at index 6, which is ANALOGUE_FIRST_DATA_BYTE.
            if ((tacho == "2400") ||  (tacho == "2200"))                                                                 //1C14.1097.CI
            {
                // The analogue overload receives the tacho string and the flag true, as in the
                // other analogue reads except the installation date.
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                     KlineMessage.KlineRDITypes.ENGINE_RPM_DISPLAY, true);

                if (theResponse.status == true)
                {
                    // The display byte is returned without change.
                    theReturnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE]; //1C14.1097.CI
                }
                else
                {
                    // On failure the byte stays 0 and the code is translated.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Models other than 2400/2200 are rejected, including 1324 and 1391, which the
                // service delay read does accept.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatOdoLeadingZeros(IInterfaceComms boardComms,
                                                                string tacho)
        {
            // The leading-zeros byte defaults to 0.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // The same 2400/2200 restriction applies as for the RPM display read.
            if ((tacho == "2400") || (tacho == "2200"))                                                                       //1C14.1097.CI
            {
                // The request asks the analogue unit for its odometer leading-zero setting.
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                     KlineMessage.KlineRDITypes.ODOMETER_LEADING_ZEROS_DISPLAY, true);

                if (theResponse.status == true)
                {
                    // The first analogue data byte at index 6 holds the setting.
                    theReturnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];      //1C14.1097.CI
                }
                else
                {
                    // A failed read returns 0 with the translated code.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Other strings are rejected without an exchange.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatOverspeedFlash(IInterfaceComms boardComms,
                                                               string tacho)
        {
            // The flash setting defaults to 0.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // The overspeed flash read is limited to 2400/2200.
            if ((tacho == "2400") || (tacho == "2200"))                                                                    //1C14.1097.CI
            {
                // The setting comes from the analogue visual overspeed warning request.
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                     KlineMessage.KlineRDITypes.OVERSPEED_WARNING_VISUAL_DISPLAY, true);

                if (theResponse.status == true)
                {
                    // The single byte at index 6 is returned.
                    theReturnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];  //1C14.1097.CI
                }
                else
                {
                    // On failure the value stays 0.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Unlisted models get SoftwareError.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatCustomerType(IInterfaceComms boardComms,
                                                             string tacho)
        {
            // The customer type defaults to 0.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // The customer type is read only for 2400/2200.
            if ((tacho == "2400") || (tacho == "2200"))                                                                       //1C14.1097.CI
            {
                // One analogue request returns the customer type.
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                     KlineMessage.KlineRDITypes.CUSTOMER_TYPE, true);

                if (theResponse.status == true)
                {
                    // The raw byte is handed back, and mapping it to a type is left to the caller.
                    theReturnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];      //1C14.1097.CI
                }
                else
                {
                    // A failure returns 0 with the translated code.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Every other string is rejected before sending.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatDualAxle(IInterfaceComms boardComms,
                                                         string tacho)
        {
            // The dual-axle flag defaults to 0.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // The dual-axle read is limited to 2400/2200.
            if ((tacho == "2400") || (tacho == "2200"))                                                                       //1C14.1097.CI
            {
                // This read fetches the dual-axle setting itself, while FormatDualAxleRatio reads
                // the ratio separately.
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                     KlineMessage.KlineRDITypes.DUAL_AXLE, true);

                if (theResponse.status == true)
                {
                    // Index 6 holds the setting byte.
                    theReturnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];      //1C14.1097.CI
                }
                else
                {
                    // A failed read leaves 0 and returns the translated code.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Other models get SoftwareError and no request is sent.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<ushort, EnumErrorCode> FormatDualAxleRatio(IInterfaceComms boardComms,
                                                                string tacho)
        {
            // The ratio defaults to 0.
            ushort theReturnData = (ushort)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // The ratio read is limited to the same two models as the dual-axle flag.
            if ((tacho == "2400") || (tacho == "2200"))                                                                      //1C14.1097.CI
            {
                // A separate request from the one used for the flag returns the two-byte ratio.
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                     KlineMessage.KlineRDITypes.DUAL_AXLE_RATIO, true);

                if (theResponse.status == true)
                {
                    // The indexes are written as literals rather than offset constants. Byte 6 is
                    // the high byte and byte 7 the low byte, so 0x03 0xE8 gives 1000.
                    theReturnData = (ushort)(theResponse.receivedData[6] << 8);
                    // As with the threshold read, the sum tops out at 65535, so the compound +=
                    // narrowing back to ushort loses nothing.
                    theReturnData += (ushort)(theResponse.receivedData[7] & 0xFF);
                }
                else
                {
                    // On failure the ratio stays 0.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Unlisted models get SoftwareError.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<ushort, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatCrewAutoDuty(IInterfaceComms boardComms,
                                                             string tacho)
        {
            // The auto-duty byte defaults to 0.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // Crew auto-duty is read only for 2400/2200.
            if ((tacho == "2400") || (tacho == "2200"))                                                                       //1C14.1097.CI
            {
                // The crew auto-duty exit setting is requested from the analogue unit.
                theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                     KlineMessage.KlineRDITypes.CREW_AUTO_DUTY_EXIT, true);

                if (theResponse.status == true)
                {
                    // The byte at index 6 is returned unchanged.
                    theReturnData = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];      //1C14.1097.CI
                }
                else
                {
                    // A failed read is translated and the value stays 0.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Other strings are rejected without an exchange.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<string, EnumErrorCode> FormatSevenDayEjectPIN(IInterfaceComms boardComms,
                                                                   string tacho,
                                                                   string tachoVersion)
        {
            // The PIN string is empty unless decoding ran.
            string theReturnData = string.Empty;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // This buffer holds exactly the two BCD bytes that are decoded below.
            byte[] data = new byte[2];

            if ((tacho == "2400") || (tacho == "2200"))                                                                        //1C14.1097.CI
            {
                // This is a string comparison against "23", not a numeric one. Versions that sort
                // after "23" use the SEVEN_DAYS_EJECT_KEY request, and all others use
                // SEVEN_DAYS_PIN_V1. Both replies are decoded the same way.
                if (tachoVersion.CompareTo("23") == 1)
                {
                    // The newer versions read the eject key request.
                    theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                         KlineMessage.KlineRDITypes.SEVEN_DAYS_EJECT_KEY, true);
                }
                else
                {
                    // The other versions read the V1 PIN request, and theResponse is set in both
                    // branches before the shared status check.
                    theResponse = _klineRoutine.ReadData(boardComms, tacho,
                                                         KlineMessage.KlineRDITypes.SEVEN_DAYS_PIN_V1, true);

                }

                // One status check serves whichever of the two requests was sent.
                if (theResponse.status == true)
                {
                    // Each byte holds two BCD digits. For example, 0x12 0x34 decodes to 12 and 34,
                    // and the result is "1234". Each pair is padded to two characters, so the
                    // result is always four characters for valid BCD.
                    data[0] = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE];              //1C14.1097.CI
                    // The second BCD byte is at index 7, so the reply must reach index 7.
                    data[1] = theResponse.receivedData[ANALOGUE_FIRST_DATA_BYTE + 1];          //1C14.1097.CI
                    // Index 0 holds the decoded first pair and index 1 the second pair.
                    byte[] decodedData = { 0, 0 };
                    // The low nibble gives the units and the high nibble times 10 gives the tens:
                    // 0x34 gives 4 + 3*10 = 34.
                    decodedData[1] = (byte)(data[1] & 0x0f);
                    // A nibble above 9 is not rejected. For example, 0xFF gives 15 + 15*10 = 165,
                    // which still fits in a byte and would print as three characters.
                    decodedData[1] = (byte)(decodedData[1] + ((data[1] >> 4) * 10));
                    decodedData[0] = (byte)(data[0] & 0x0f);
                    // The first byte is decoded the same way as the second. 0x12 gives 2 + 1*10 =
                    // 12.
                    decodedData[0] = (byte)(decodedData[0] + ((data[0] >> 4) * 10));

                    // The first pair is placed first, so byte 6 supplies the leading two digits.
                    // For example, 0x05 gives "05".
                    theReturnData = decodedData[0].ToString().PadLeft(2, '0');
                    theReturnData += decodedData[1].ToString().PadLeft(2, '0');
                }
                else
                {
                    // A failed read of either request returns an empty PIN with the translated
                    // code.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Models other than 2400/2200 get SoftwareError.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<string, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatNoIgnitionWarning(IInterfaceComms boardComms,
                                                                  string tacho)
        {
            // The warning byte defaults to 0.
            byte theReturnData = (byte)0x00;
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // This parameter exists only for the Connekt variant, so plain SE5000 gets
            // SoftwareError.
            if (tacho == "SE5000_Connekt")
            {
                // The ignition-off warning setting is read with the Connekt-specific request.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.TEV_TRIP_CONNEKT_IGNITION_OFF_WARNING_EEP);

                if (theResponse.status == true)
                {
                    // The first data byte is returned unchanged.
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // The byte stays 0 on failure.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Every other string, including plain SE5000, ends here without a request.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<IgnitionVoltageParameters, EnumErrorCode> FormatKL15levels(IInterfaceComms boardComms,
                                                                                string tacho)
        {
            // This object is returned on every path, so IgnitionVoltage holds reply bytes only
            // when the code is NoError.
            IgnitionVoltageParameters theReturnData = new IgnitionVoltageParameters();
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;

            // The KL15 level read is limited to the Connekt variant, like the warning read above.
            if (tacho == "SE5000_Connekt")
            {
                // One request returns both ignition level bytes.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.TEV_TRIP_CONNEKT_IGNITION_LEVEL_EEP);

                if (theResponse.status == true)
                {
                    // Two raw bytes from index 7 are stored as the ignition voltage levels,
                    // without scaling.
                    for (byte dataIndex = 0; dataIndex < 2; dataIndex++)
                    {
                        // The loop fills IgnitionVoltage[0] and [1] from receivedData[7] and [8].
                        theReturnData.IgnitionVoltage[dataIndex] =
                                                        theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE + dataIndex];
                    }
                }
                else
                {
                    // On failure the voltage bytes stay at their defaults.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Unlisted models receive the default object with SoftwareError.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<IgnitionVoltageParameters, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<QuarirexChanoNumber, EnumErrorCode> FormatChanoNumber(IInterfaceComms boardComms,
                                                                      string tacho)
        {
            // This string is never assigned a read value. The CHANO bytes are returned in
            // returnClass.
            string theReturnData = string.Empty;
            // The code leaves NoError on any of four failure paths: scaling read failed, wrong
            // scaling byte, data read failed or wrong reply length.
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;
            // This object is returned on every path, so ChanoNumber holds reply bytes only when
            // the code is NoError.
            QuarirexChanoNumber returnClass = new QuarirexChanoNumber();
            
            // Only "1381" is accepted here, not "1381_1C". Both read failures are reported as
            // QuarirexReadChanoInvalidResponse instead of going through DetermineKlineResponseError.
            if (tacho == "1381")
            {
                // The scaling request goes out first and uses the same parameter as the data read
                // that follows. Its reply goes into theResponse, which the data read later
                // overwrites.
                theResponse = _klineRoutine.ReadScalingData(boardComms,
                                               KlineMessage.KlineDigitalRDITypes.QUARIREX_TRIP_WHEEL_CIRCUMFERANCE_EEPROM_DATA);

                // If the scaling read fails, the data read is never sent.
                if (theResponse.status == true)
                {
                    // Byte 3 of the scaling response must be 0x05 before the value is read. Any
                    // other value is reported as QuarirexReadChanoInvalidResponse, and the data read is
                    // not attempted.
                    if (theResponse.receivedData[3] == 0x05)
                    {
                        // go read the data
                        theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.QUARIREX_TRIP_WHEEL_CIRCUMFERANCE_EEPROM_DATA);

                        // theResponse now holds the data reply, so the scaling reply is no longer
                        // available past this point.
                        if (theResponse.status == true)
                        {
                            // A 24-byte reply is 7 header bytes, 16 CHANO bytes and 1 trailing
                            // byte. Any other length is rejected rather than partly copied, so
                            // ChanoNumber is only filled from a complete reply.
                            if (theResponse.receivedData.Length == 24)
                            {
                                // Copies receivedData[7..22] into ChanoNumber. Offset 7 matches
                                // DIGITAL_FIRST_DATA_BYTE, and 16 matches
                                // QUARIREX_CHANO_EXPECTED_BYTES.
                                System.Array.Copy(theResponse.receivedData, 7, returnClass.ChanoNumber, 0, 16);
                            }
                            else
                            {
                                // A wrong length is reported without copying anything, so
                                // ChanoNumber keeps its defaults.
                                theReturnCode = EnumErrorCode.QuarirexReadChanoInvalidResponse;
                            }
                        }
                        else
                        {
                            // Unlike a failed scaling read, a failed data read is translated by
                            // DetermineKlineResponseError.
                            theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                        }                                            
                    }
                    else
                    {
                        // The text names the parameter that this request addresses.
                        Trace.WriteLine("Scaling Byte indicates parameter 0xFD20 is not the correct length for CHANO number");
                        // A wrong scaling byte stops the method before any data request is sent.
                        theReturnCode = EnumErrorCode.QuarirexReadChanoInvalidResponse;
                    }
                }
                else
                {
                    // A failed scaling read is logged and mapped to the CHANO code instead of
                    // being translated.
                    Trace.WriteLine("Unable to read scaling data");
                    theReturnCode = EnumErrorCode.QuarirexReadChanoInvalidResponse;
                }
            }

            else
            {
                // Every string except "1381" ends here, including "1381_1C".
                theReturnCode = EnumErrorCode.SoftwareError;                                           //PR10330
            }

            // The CHANO object is returned together with whichever code was set.
            return new Tuple<QuarirexChanoNumber, EnumErrorCode>(returnClass, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatCentralizedLanguage(IInterfaceComms boardComms,
                                                                    string tacho)
        {
            // The code stays NoError only if the Connekt read succeeds.
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;
            // The value defaults to 0 for every failure.
            byte theReturnData = 0;

            // This is limited to the Connekt variant, and it reads the UI on/off parameter.
            if (tacho == "SE5000_Connekt")
            {
                // The UI on/off request supplies the centralised language value.
                theResponse = _klineRoutine.ReadData(boardComms,
                                                        KlineMessage.KlineDigitalRDITypes.TEV_TRIP_CONNEKT_UI_ON_OFF_EEP);

                if (theResponse.status == true)
                {
                    // The single byte at index 7 is returned.
                    theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // A failed read leaves the value at 0 and translates the code.
                    theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
                }
            }
            else
            {
                // Every other model, including plain SE5000, ends here without an exchange.
                theReturnCode = EnumErrorCode.SoftwareError;                                            //17 PR10308
            }

            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        //------------------------------------------------------------

        public Tuple<byte, EnumErrorCode> FormatSleepActivation(IInterfaceComms boardComms,
                                                                string tacho)
        {
            // The code changes only if the read fails, because no model test can reject the call.
            EnumErrorCode theReturnCode = EnumErrorCode.NoError;
            // The activation byte defaults to 0.
            byte theReturnData = 0;

            // No model check is made, so the request goes out for any tacho string.
            theResponse = _klineRoutine.ReadData(boardComms,
                                                    KlineMessage.KlineDigitalRDITypes.SLEEP_ACTIVATION);

            // The status check decides the outcome for every tacho string, since no string is
            // filtered out beforehand.
            if (theResponse.status == true)
            {
                // The sleep activation byte at index 7 is returned unchanged.
                theReturnData = theResponse.receivedData[DIGITAL_FIRST_DATA_BYTE];
            }
            else
            {
                // A failed read gives 0 with the translated code.
                theReturnCode = _klineRoutine.DetermineKlineResponseError(theResponse, true);
            }

            // The last method follows the same return shape as the other single-byte reads.
            return new Tuple<byte, EnumErrorCode>(theReturnData, theReturnCode);
        }

        #endregion GetData
    }
}
