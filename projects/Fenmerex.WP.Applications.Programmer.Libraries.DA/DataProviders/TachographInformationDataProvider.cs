/*
 * Fills a TachographInformation record with identification fields read one request at a time over
 * K-line. The stored model name picks one of three sequences: a digital one shared by seven names,
 * an analogue one for 2400 and 2200, and a 1324 one that opens a session first. Each sequence
 * starts comms, then reads supplier ID, manufacturing date, serial number, hardware number and
 * version, software number and version, and system name in that order, and each read is gated on
 * the Error flag left by the steps before it. Most replies become text through ConvertToAscii from
 * a fixed byte offset, but the date and the Smartach serial are decoded here from BCD, ASCII
 * digits, a seconds count or binary.
 */
using System;
using System.Linq;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Contracts;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Kline.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.XCut.Enum;
using DateTimeConversion = Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;


namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Reads the identification block of the tachograph whose type is stored in the database, over
    /// a K-line port claimed when the provider is built. One instance serves one read, because the
    /// port is released at the end of ReturnTachographInformation.
    /// </summary>
    public class TachographInformationDataProvider : CommsDisposableObject,
        ITachographInformationDataProvider
    {
        /// <summary>
        /// Handle from CommsAllocationManager, set once in the constructor. Every K-line request in
        /// this class goes through it, and nothing here assigns it again after Dispose.
        /// </summary>
        private IInterfaceComms interfaceComms;
        /// <summary>
        /// Null until the first call to ReturnTachographInformation assigns it, so no other member
        /// should use it before that call.
        /// </summary>
        private IKLineMessageRoutines kLine;
        private DateTimeConversion.DateTimeConversion dc = new DateTimeConversion.DateTimeConversion();
        /// <summary>
        /// Loaded once in the constructor. Its TachoNameId picks the switch branch, and its
        /// CustomerType picks the date layout in the 2400 and 2200 branch.
        /// </summary>
        private readonly ITachoType _tachoType;
        /// <summary>
        /// Holds byte 7 of the FD45 reply. The value is compared only against 2, when the SE5000
        /// pair's manufacturing date is decoded.
        /// </summary>
        private byte parameterFD45 = 0;

        /// <summary>
        /// The tacho type is looked up before the port is requested, so if the database lookup
        /// throws, this object never claims a port.
        /// </summary>
        public TachographInformationDataProvider(ITachoDataProvider tachoType)
        {
            // The tacho type is fixed here, so a provider built before the stored type changes
            // keeps reading with the old model's message layout.
            _tachoType = tachoType.GetTachoTypeFromDB();
            // The port is requested with this object as owner and is given back by Dispose, which
            // runs at the end of ReturnTachographInformation.
            interfaceComms = CommsAllocationManager.RequestComPort(this);
        }

        /// <summary>
        /// Returns whatever fields were read before the first failure, with Error set if any step
        /// failed. An unlisted type name falls to the default case and returns an empty result with
        /// Error false, so callers cannot tell it apart from a success by Error alone.
        /// </summary>
        public ITachographInformation ReturnTachographInformation()
        {
            // This record is the only result. The method raises no exception of its own for a
            // failed read, so failures show up only through Error.
            var tachoInformation = new TachographInformation();
            // A fresh routine object is made on each call, so no message state carries over from
            // an earlier read.
            kLine = new KLineMessageRoutines();
            
            // The switch below matches this name exactly and is case-sensitive, so a name that
            // differs only in case or spacing reaches the default case.
            var klineName = _tachoType.TachoNameId;

            // Cleared here and then set true by the first failing step. Nothing later in the
            // method sets it back to false.
            tachoInformation.Error = false;
            // Marks entry in the trace output, so that the FAILED TO READ lines that follow can be
            // tied to this call.
            Trace.WriteLine("[TachographInformationDataProvider][ReturnTachographInformation]");
            // Reused for every request in the chosen branch. Each assignment overwrites the
            // earlier reply, so the status that is tested always belongs to the latest request.
            KlineHeader.responseMesssage response;

            // One branch runs per call, and each ends at the shared Dispose after the switch. No
            // branch returns early.
            switch (klineName)
            {
                case "SE5000":
                case "SE5000_Connekt":
				case "1381":
                case "1381_1C":
                case "Smartach":
                case "Efkon":
                case "Intellic_1C":
                    // The same digital read sequence serves all these models. Only the field
                    // offsets and the date and serial encodings differ, and those are chosen by
                    // name further down.
                    response = kLine.StartKlineComms(interfaceComms, 6000);
                    // If start-up fails, every read is skipped and the record keeps only Error set
                    // true, with no field assigned.
                    if (response.status)
                    {
                        // FD45 selects which ECU date layout the SE5000 family uses. It is read
                        // before the date, and a failed FD45 read is not fatal, so parameterFD45
                        // keeps its previous value, which starts at 0 and selects the ASCII
                        // layout.
                        if (klineName == "SE5000" || klineName == "SE5000_Connekt")
                        {
                            response = kLine.ReadData(interfaceComms, KlineMessage.KlineDigitalRDITypes.parameterFD45);

                            if (response.status)
                            {
                                // Only byte 7 of the FD45 reply is kept. The rest of that reply is
                                // ignored.
                                parameterFD45 = response.receivedData[7];
                            }
                        }
                        // This supplier ID read is not gated on Error, because nothing earlier in
                        // this branch can set Error once comms have started. The FD45 read does
                        // not touch the flag.
                        response = kLine.ReadData(interfaceComms, KlineMessage.KlineDigitalRDITypes.digital_SSID);

                        if (response.status)
                        {
                            // The 1381 models answer with the identifier starting one byte later
                            // than the other digital models, at offset 8 instead of 7.
                            if (klineName == "1381" || klineName == "1381_1C")
                            {
                                tachoInformation.SystemSupplierIdentifier = kLine.ConvertToAscii(response.receivedData, 8);
                            }
                            else 
                            {
                                tachoInformation.SystemSupplierIdentifier = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                        }
                        else
                        {
                            // The failure is traced and flagged, but the branch runs on. Each
                            // later step checks Error and does nothing.
                            Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][digital_SSID]");
                            tachoInformation.Error = true;
                        }
                        // Each later read runs only if every earlier one succeeded. The first
                        // failure skips the rest and also skips StopKlineComms.
                        if (!tachoInformation.Error)
                        {                           
                            // How the date reply is decoded depends on the model name and, for the
                            // SE5000 pair, on parameterFD45.
                            response = kLine.ReadData(interfaceComms, KlineMessage.KlineDigitalRDITypes.digital_ECUMD);

                            if (response.status)
                            {
                                if (klineName == "SE5000" || klineName == "SE5000_Connekt")
                                {
                                    // With FD45 equal to 2 the date is packed BCD in the order
                                    // year, month, day from byte 7. For example, bytes 0x24 0x03
                                    // 0x15 give "15.03.2024".
                                    if (parameterFD45 == 2)
                                    {
                                        // Each nibble is printed as a separate number with no
                                        // range check, so a nibble value from 10 to 15 prints as
                                        // two characters in place of one digit.
                                        tachoInformation.EcuManufacturingDate = Convert.ToString(((response.receivedData[9] & 0xF0) >> 4))
                                            + Convert.ToString(response.receivedData[9] & 0x0F) + ".";
                                        // The month comes from byte 8 and is written second. The
                                        // output reads day, month, year even though the reply
                                        // holds the year first.
                                        tachoInformation.EcuManufacturingDate = tachoInformation.EcuManufacturingDate + Convert.ToString(((response.receivedData[8] & 0xF0) >> 4))
                                            + Convert.ToString(response.receivedData[8] & 0x0F) + ".";
                                        // The year is rebuilt as a number rather than printed
                                        // nibble by nibble so that it can be pivoted into four
                                        // digits. For example, byte 0x99 gives 9*10+9 = 99.
                                        int year = (((response.receivedData[7] & 0xF0) >> 4) * 10) + (response.receivedData[7] & 0x0F);

                                        // Two-digit years above 70 are taken as 1900s and the rest
                                        // as 2000s, so 71 becomes 1971 and 70 becomes 2070.
                                        if (year > 70)
                                        {
                                            // For example, a year of 85 becomes 1985.
                                            tachoInformation.EcuManufacturingDate += Convert.ToString(year + 1900);
                                        }
                                        else
                                        {
                                            // For example, a year of 05 becomes 2005, and 00
                                            // becomes 2000.
                                            tachoInformation.EcuManufacturingDate += Convert.ToString(year + 2000);
                                        }

                                    }
                                    else
                                    {
                                        // In this layout each digit is an ASCII character, and
                                        // subtracting 48 turns '0'..'9' into 0..9. Bytes 7-8 hold
                                        // the year, 9-10 the month and 11-12 the day, so "240315"
                                        // gives "15.03.2024".
                                        tachoInformation.EcuManufacturingDate = Convert.ToString(response.receivedData[11] - 48) + Convert.ToString(response.receivedData[12] - 48) + ".";
                                        // The month digits come from bytes 9-10. The subtraction
                                        // works on the byte promoted to int, so a non-digit byte
                                        // such as a space (32) prints as -16 and raises no error.
                                        tachoInformation.EcuManufacturingDate = tachoInformation.EcuManufacturingDate + Convert.ToString(response.receivedData[9] - 48) + Convert.ToString(response.receivedData[10] - 48) + ".";

                                        // The year comes from bytes 7-8 as tens and units. For
                                        // example, '9' '8' gives 9*10+8 = 98, which the pivot
                                        // below turns into 1998.
                                        int year = ((response.receivedData[7] - 48) * 10) + (response.receivedData[8] - 48);

                                        if (year > 70)
                                        {
                                            tachoInformation.EcuManufacturingDate += Convert.ToString(year + 1900);
                                        }
                                        else
                                        {
                                            tachoInformation.EcuManufacturingDate += Convert.ToString(year + 2000);
                                        }
                                    }                                    

                                }
                                else if (klineName == "1381" || klineName == "1381_1C" || klineName == "Efkon" || klineName == "Intellic_1C")
                                {
                                    // These models use the same BCD year, month, day layout as the
                                    // FD45 case, but shifted one byte later, starting at offset 8.
                                    tachoInformation.EcuManufacturingDate = Convert.ToString(((response.receivedData[10] & 0xF0) >> 4))
                                            + Convert.ToString(response.receivedData[10] & 0x0F) + ".";
                                    // The month comes from byte 9 and sits between the day from
                                    // byte 10 and the year from byte 8.
                                    tachoInformation.EcuManufacturingDate = tachoInformation.EcuManufacturingDate + Convert.ToString(((response.receivedData[9] & 0xF0) >> 4))
                                            + Convert.ToString(response.receivedData[9] & 0x0F) + ".";

                                    // The year comes from byte 8. For example, 0x23 gives 2*10+3 =
                                    // 23, which becomes 2023 after the pivot.
                                    int year = (((response.receivedData[8] & 0xF0) >> 4) * 10) + (response.receivedData[8] & 0x0F);

                                    if (year > 70)
                                    {
                                        tachoInformation.EcuManufacturingDate += Convert.ToString(year + 1900);
                                    }
                                    else
                                    {
                                        tachoInformation.EcuManufacturingDate += Convert.ToString(year + 2000);
                                    }

                                }
                                else
                                {
                                    //Seconds from epoch value
                                    DateTimeConversion.DateTimeConversion dc = new DateTimeConversion.DateTimeConversion();
                                    // Filled by DateFromSeconds below. Only its days, months and
                                    // years fields are used.
                                    DateTimeConversion.DateTimeConversion.TimeStruct ts = new DateTimeConversion.DateTimeConversion.TimeStruct();

                                    // Smartach sends the date as a big-endian 32-bit count of
                                    // seconds in bytes 7-10. Day and month are printed without
                                    // zero padding, for example "5.3.2024".
                                    ts = dc.DateFromSeconds((ulong)(response.receivedData[10] + (response.receivedData[9] << 8) + (response.receivedData[8] << 16) + ((uint)response.receivedData[7] << 24)));

                                    // Each part goes through Convert.ToString with no padding and
                                    // then has a '.' char appended. Adding a char to a string
                                    // concatenates it as text.
                                    tachoInformation.EcuManufacturingDate = ((Convert.ToString(ts.days)) + '.');
                                    tachoInformation.EcuManufacturingDate = ((tachoInformation.EcuManufacturingDate) + (Convert.ToString(ts.months)) + '.');
                                    // The years value is appended just as DateFromSeconds returns
                                    // it. The two-digit pivot used by the BCD and ASCII layouts is
                                    // not applied here.
                                    tachoInformation.EcuManufacturingDate = tachoInformation.EcuManufacturingDate + Convert.ToString(ts.years);
                                }                                
                            }
                            else
                            {
                                // From here every later read is skipped, so the serial number and
                                // all later fields stay unassigned in the returned record.
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][digital_ECUMD]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            // The encoding of the serial reply depends on the model: binary for
                            // Smartach and ASCII from byte 7 for the rest. The 1381 models also
                            // use byte 7 here, although their supplier ID started at byte 8.
                            response = kLine.ReadData(interfaceComms, KlineMessage.KlineDigitalRDITypes.digital_ECUSN);

                            if (response.status)
                            {
                                if (klineName == "Smartach")
                                {
                                    // Bytes 7-8 are added as a 16-bit value to the 32-bit value in
                                    // bytes 9-12 rather than joined to it, so the printed number
                                    // is a sum. For example, 00 01 00 00 00 02 gives 1 + 2 = 3.
                                    tachoInformation.EcuSerialNumber = Convert.ToString((response.receivedData[7] << 8) + response.receivedData[8] + (response.receivedData[9] << 24)
                                             + (response.receivedData[10] << 16) + (response.receivedData[11] << 8) + response.receivedData[12]);
							    }
                                else
                                {
                                    // Every digital model except Smartach uses offset 7 for the
                                    // serial.
                                    tachoInformation.EcuSerialNumber = kLine.ConvertToAscii(response.receivedData, 7);
                                }
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][digital_ECUSN]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            // The hardware number, hardware version, software number, software
                            // version and system name follow one pattern for all seven digital
                            // names: one ReadData, then an ASCII conversion from byte 7.
                            response = kLine.ReadData(interfaceComms, KlineMessage.KlineDigitalRDITypes.digital_SSECUHWN);

                            if (response.status)
                            {
                                tachoInformation.SystemSupplierEcuHardwareNumber = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][digital_SSECUHWN]");
                                tachoInformation.Error = true;
                            }
                        }                        
                        if (!tachoInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, KlineMessage.KlineDigitalRDITypes.digital_SSECUHWVN);
                            

                            if (response.status)
                            {
                                tachoInformation.SystemSupplierEcuHardwareVersionNumber = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][digital_SSECUHWVN]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, KlineMessage.KlineDigitalRDITypes.digital_SSECUSWN);

                            if (response.status)
                            {
                                tachoInformation.SystemSupplierEcuSoftwareNumber = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][digital_SSECUSWN]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, KlineMessage.KlineDigitalRDITypes.digital_SSECUSWVN);

                            if (response.status)
                            {
                                tachoInformation.SystemSupplierEcuSoftwareVersionNumber = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][digital_SSECUSWVN]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            // The system name is the last field. Only if this read succeeds is
                            // StopKlineComms sent.
                            response = kLine.ReadData(interfaceComms, KlineMessage.KlineDigitalRDITypes.digital_SNOET);

                            if (response.status)
                            {
                                tachoInformation.SystemName = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][digital_SNOET]");
                                tachoInformation.Error = true;
                            }
                        }

                        // Comms are stopped only after a fully successful sequence. After any
                        // failure the session is left open and only the port is released by
                        // Dispose.
                        if (!tachoInformation.Error)
                        {
                            // The reply to the stop request is stored in response but never
                            // checked, so a failed stop does not set Error.
                            response = kLine.StopKlineComms(interfaceComms);
                        }
                    }
                    else
                    {
                        Trace.WriteLine("[ReturnTachographInformation][FAILED TO START KLINE COMMS]");
                        tachoInformation.Error = true;
                    }
                    // Control goes on to the Dispose after the switch, which releases the port
                    // whether the reads passed or failed.
                    break;
                // The analogue models use the named read overload, which takes the type name and a
                // false flag, in place of the digital RDI set.
                case "2400":
                case "2200":
                    // This uses the same start-up call as the digital branch. Unlike the 1324, no
                    // session is opened for these models.
                    response = kLine.StartKlineComms(interfaceComms, 6000);
                    if (response.status)
                    {
                        // klineName is passed to this read overload, which the digital reads do
                        // not take. Every read in this branch passes false as the last argument.
                        response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SSID, false);

                        if (response.status)
                        {
                            tachoInformation.SystemSupplierIdentifier = kLine.ConvertToAscii(response.receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SSID]");
                            tachoInformation.Error = true;
                        }
                        if (!tachoInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_ECUMD, false);
                            if (response.status)
                            {
                                // Declared outside the layout choice so that both layouts feed the
                                // single pivot below. Both paths assign it before it is used.
                                int year = 0;
                                // For these customer types the analogue date is BCD in the order
                                // year, month, day from byte 7. Other customers get the
                                // ASCII-digit layout. Both then share the same 70 year pivot.
                                if (_tachoType.CustomerType == (int)CustomerTypes.Solvefen || _tachoType.CustomerType == (int)CustomerTypes.Tellano)
                                {
                                    // The day comes from byte 9, the month from byte 8 and the
                                    // year from byte 7, the same offsets as the SE5000 case with
                                    // FD45 equal to 2.
                                    tachoInformation.EcuManufacturingDate = Convert.ToString(((response.receivedData[9] & 0xF0) >> 4))
                                    + Convert.ToString(response.receivedData[9] & 0x0F) + ".";
                                    tachoInformation.EcuManufacturingDate = tachoInformation.EcuManufacturingDate + Convert.ToString(((response.receivedData[8] & 0xF0) >> 4))
                                        + Convert.ToString(response.receivedData[8] & 0x0F) + ".";
                                    year = (((response.receivedData[7] & 0xF0) >> 4) * 10) + (response.receivedData[7] & 0x0F);
                                }
                                else
                                {
                                    // ASCII-digit layout with the same offsets as the SE5000 case
                                    // without FD45 equal to 2: day in bytes 11-12, month in 9-10,
                                    // year in 7-8.
                                    tachoInformation.EcuManufacturingDate = Convert.ToString(response.receivedData[11] - 48) + Convert.ToString(response.receivedData[12] - 48) + ".";
                                    tachoInformation.EcuManufacturingDate = tachoInformation.EcuManufacturingDate + Convert.ToString(response.receivedData[9] - 48) + Convert.ToString(response.receivedData[10] - 48) + ".";
                                    year = ((response.receivedData[7] - 48) * 10) + (response.receivedData[8] - 48);
                                }
                                // For example, ASCII '9' '2' gives 92, which becomes 1992, while a
                                // BCD byte 0x15 gives 15, which becomes 2015.
                                if (year > 70)
                                {
                                    tachoInformation.EcuManufacturingDate += Convert.ToString(year + 1900);
                                }
                                else
                                {
                                    tachoInformation.EcuManufacturingDate += Convert.ToString(year + 2000);
                                }
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_ECUMD]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            // The remaining reads in this branch all decode ASCII from byte 7, for
                            // both 2400 and 2200 and for every customer type.
                            response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_ECUSN, false);

                            if (response.status)
                            {
                                tachoInformation.EcuSerialNumber = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_ECUSN]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SSECUHWN, false);

                            if (response.status)
                            {
                                tachoInformation.SystemSupplierEcuHardwareNumber = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SSECUHWN]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SSECUHWVN, false);

                            if (response.status)
                            {
                                tachoInformation.SystemSupplierEcuHardwareVersionNumber = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SSECUHWVN]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SSECUSWN, false);

                            if (response.status)
                            {
                                tachoInformation.SystemSupplierEcuSoftwareNumber = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SSECUSWN]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SSECUSWVN, false);

                            if (response.status)
                            {
                                tachoInformation.SystemSupplierEcuSoftwareVersionNumber = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SSECUSWVN]");
                                tachoInformation.Error = true;
                            }
                        }
                        if (!tachoInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SNOET, false);

                            if (response.status)
                            {
                                tachoInformation.SystemName = kLine.ConvertToAscii(response.receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SNOET]");
                                tachoInformation.Error = true;
                            }
                        }
                        
                        if (!tachoInformation.Error)
                        {
                            // The stop is sent only after all eight reads succeed, and as in the
                            // digital branch its reply is not checked.
                            response = kLine.StopKlineComms(interfaceComms);
                        }
                    }
                    else
                    {
                        Trace.WriteLine("[ReturnTachographInformation][FAILED TO START KLINE COMMS]");
                        tachoInformation.Error = true;
                    }
                    break;
                case "1324":
                    // The order for the 1324 is start-up, then session, then the eight reads, then
                    // the stop. Each step runs only if the one before it succeeded.
                    response = kLine.StartKlineComms(interfaceComms, 6000);
                    if (response.status)
                    {
                        // The 1324 needs a session of type 0x02 opened after start-up before its
                        // reads. Its fields start at offsets 6 or 5, not 7, and some reads use the
                        // ReadData1324 variant.
                        response = kLine.StartKlineSession(interfaceComms, 0x02, true);
                        if (response.status)
                        {
                            // The supplier ID, software number, software version and system name
                            // reads use ReadData1324 with true. The date, serial and hardware
                            // reads use plain ReadData with false, as in the 2400 and 2200 branch.
                            response = kLine.ReadData1324(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SSID, true);
                            //Read System Supplier ID
                            if (response.status)
                            {
                                // The supplier ID from ReadData1324 is decoded from byte 6.
                                tachoInformation.SystemSupplierIdentifier = kLine.ConvertToAscii(response.receivedData, 6);
                            }
                            else
                            {
                                Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SSID]");
                                tachoInformation.Error = true;
                            }
                            //Read ECU Manufacturing Date
                            if (!tachoInformation.Error)
                            {
                                // The date is read with the general analogue request, and its
                                // reply is decoded here by hand rather than by ConvertToAscii.
                                response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_ECUMD, false);
                                if (response.status)
                                {
                                    // Here the BCD date starts at byte 6, with the year first,
                                    // then month at 7 and day at 8.
                                    tachoInformation.EcuManufacturingDate = Convert.ToString(((response.receivedData[8] & 0xF0) >> 4)) + Convert.ToString(response.receivedData[8] & 0x0F) + ".";
                                    // The month comes from byte 7 and follows the day from byte 8.
                                    // The year from byte 6 goes through the same 70 pivot.
                                    tachoInformation.EcuManufacturingDate = tachoInformation.EcuManufacturingDate + Convert.ToString(((response.receivedData[7] & 0xF0) >> 4)) + Convert.ToString(response.receivedData[7] & 0x0F) + ".";
                                    // For example, bytes 0x99 0x12 0x31 at offsets 6-8 give
                                    // "31.12.1999".
                                    int year = (((response.receivedData[6] & 0xF0) >> 4) * 10) + (response.receivedData[6] & 0x0F);

                                    if (year > 70)
                                    {
                                        tachoInformation.EcuManufacturingDate += Convert.ToString(year + 1900);
                                    }
                                    else
                                    {
                                        tachoInformation.EcuManufacturingDate += Convert.ToString(year + 2000);
                                    }
                                }
                                else
                                {
                                    Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_ECUMD]");
                                    tachoInformation.Error = true;
                                }
                            }
                            if (!tachoInformation.Error)
                            {
                                response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_ECUSN, false);

                                if (response.status)
                                {
                                    // In this branch the serial and hardware fields start at byte
                                    // 6, one byte earlier than in the 2400 and 2200 replies.
                                    tachoInformation.EcuSerialNumber = kLine.ConvertToAscii(response.receivedData, 6);
                                }
                                else
                                {
                                    Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_ECUSN]");
                                    tachoInformation.Error = true;
                                }
                            }
                            if (!tachoInformation.Error)
                            {
                                response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SSECUHWN, false);

                                if (response.status)
                                {
                                    tachoInformation.SystemSupplierEcuHardwareNumber = kLine.ConvertToAscii(response.receivedData, 6);
                                }
                                else
                                {
                                    Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SSECUHWN]");
                                    tachoInformation.Error = true;
                                }
                            }
                            if (!tachoInformation.Error)
                            {
                                response = kLine.ReadData(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SSECUHWVN, false);

                                if (response.status)
                                {
                                    tachoInformation.SystemSupplierEcuHardwareVersionNumber = kLine.ConvertToAscii(response.receivedData, 6);
                                }
                                else
                                {
                                    Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SSECUHWVN]");
                                    tachoInformation.Error = true;
                                }
                            }
                            if (!tachoInformation.Error)
                            {
                                response = kLine.ReadData1324(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SSECUSWN, true);

                                if (response.status)
                                {
                                    // The software number, software version and system name
                                    // replies from ReadData1324 are decoded from byte 5, one byte
                                    // earlier than the supplier ID read from byte 6 above.
                                    tachoInformation.SystemSupplierEcuSoftwareNumber = kLine.ConvertToAscii(response.receivedData, 5);
                                }
                                else
                                {
                                    Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SSECUSWN]");
                                    tachoInformation.Error = true;
                                }
                            }
                            if (!tachoInformation.Error)
                            {
                                response = kLine.ReadData1324(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SSECUSWVN, true);

                                if (response.status)
                                {
                                    tachoInformation.SystemSupplierEcuSoftwareVersionNumber = kLine.ConvertToAscii(response.receivedData, 5);
                                }
                                else
                                {
                                    Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SSECUSWVN]");
                                    tachoInformation.Error = true;
                                }
                            }
                            if (!tachoInformation.Error)
                            {
                                response = kLine.ReadData1324(interfaceComms, klineName, KlineMessage.KlineRDITypes.analogue_SNOET, true);

                                if (response.status)
                                {
                                    tachoInformation.SystemName = kLine.ConvertToAscii(response.receivedData, 5);
                                }
                                else
                                {
                                    Trace.WriteLine("[ReturnTachographInformation][FAILED TO READ][analogue_SNOET]");
                                    tachoInformation.Error = true;
                                }
                            }
                        }
                        else
                        {
                            // A failed session start sets Error, so the caller sees the empty
                            // result as a failure and StopKlineComms is skipped.
                            Trace.WriteLine("[ReturnTachographInformation][FAILED TO START KLINE SESSION][KLINE_PROG_MESSAGE]");
                            tachoInformation.Error = true;
                        }
                        if (!tachoInformation.Error)
                        {
                            response = kLine.StopKlineComms(interfaceComms);
                        }
                    }
                    else
                    {
                        // No trace line is written for this start-up failure, unlike the other
                        // models.
                        tachoInformation.Error = true;
                    }
                    break;                 
                // An unlisted name sends nothing on the port and leaves every field of the record
                // unassigned.
                default:
                    break;
            }

            // Dispose releases the port on every path, including the default case. Reusing this
            // instance afterwards has no port to talk through.
            Dispose();

            // The record is returned after Dispose. It holds only strings and a flag, so it stays
            // readable after the port is gone.
            return tachoInformation;
        }

        /// <summary>
        /// Only forwards to the base class. This class releases no managed objects of its own.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Also only forwards to the base class. No unmanaged resource is held directly here.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
