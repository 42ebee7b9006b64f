/*
 * Builds a TachographInformation record of identification fields for the current tacho type,
 * choosing how to get each field from the type's name. Four digital names are filled without any
 * K-line exchange, from TachoInformationDataStub values or from bytes decoded out of a locally
 * built response. "2400" and "1324" start K-line comms on the port requested in the constructor
 * and read each field in turn through IKLineMessageRoutines. Every read is guarded by the Error
 * flag, so the first failure logs a trace line, sets Error and skips all later reads, while fields
 * already filled are kept. The port is released through Dispose at the end of
 * ReturnTachographInformation.
 */
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System.Diagnostics;
using System;



namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class TachographInformationDataProviderStub : CommsDisposableObject, ITachographInformationDataProvider
    {
        /// <summary>
        /// Port obtained from CommsAllocationManager in the constructor and passed to every K-line
        /// call; it is held from construction until ReturnTachographInformation calls Dispose.
        /// </summary>
        IInterfaceComms interfaceComms;
        /// <summary>
        /// Assigned a new KLineMessageRoutines at the start of each ReturnTachographInformation
        /// call, so no routine state carries over between calls.
        /// </summary>
        IKLineMessageRoutines kLine;
        /// <summary>
        /// Captured once in the constructor from the provider's current tacho type, so a later
        /// change to that provider's current type is not seen by this instance.
        /// </summary>
        private readonly ITachoType _tachoType;
        private DateTimeConversion dc = new DateTimeConversion();

        #region Constructors
        /// <summary>
        /// The given provider must hold a current tacho type before construction if
        /// ReturnTachographInformation is to be called. Its TachoNameId is read there without a
        /// null check, and the 2400 path also casts it to ITachoTypeExt.
        /// </summary>
        public TachographInformationDataProviderStub(ITachoDataProvider tachoType)
        {
            _tachoType = tachoType.GetTachoTypeFromDB();
            interfaceComms = CommsAllocationManager.RequestComPort(this);
        }
        #endregion

        #region Interface
        /// <summary>
        /// Returns a new record on every call, failures included. A failed read is reported only
        /// through the Error flag and not by an exception from this method's own code, so callers
        /// must test Error before using the fields. A name matching none of the branches leaves
        /// every field unset and Error false.
        /// </summary>
        public ITachographInformation ReturnTachographInformation()
        {
            var tachographInformation = new TachographInformation();
            kLine = new KLineMessageRoutines();

            string TachoName = _tachoType.TachoNameId;
            // Error starts false and is the only link between the steps below: every later read
            // checks it, so its first true value stops the chain.
            tachographInformation.Error = false;

            Trace.WriteLine(@"[TachographInformationDataProvider][ReturnTachographInformation]");

            // The four digital names share one branch. It makes no K-line call, and the response
            // is created here with status true, so each status test below passes and which source
            // fills each field depends only on TachoName.
            if (TachoName == "SE5000" || TachoName == "1381" || TachoName == "Smartach" || TachoName == "Efkon")
            {
                var response = new Common.Services.Libraries.KLine.KlineHeader.responseMesssage {status = true};

                //**********************************************************//
                //****  BEGIN DIGITAL TACHO Reading Tacho Information     ****//
                //**********************************************************//
                if (response.status)
                {
                    if (response.status)
                    {
                        // Only 1381 takes the supplier identifier from ConvertToAscii over the
                        // response bytes; the other three digital names copy the value held in
                        // TachoInformationDataStub.
                        if (TachoName == "1381")
                        {
                            tachographInformation.SystemSupplierIdentifier = kLine.ConvertToAscii(response.receivedData, 8);
                        }
                        else
                        {
                            tachographInformation.SystemSupplierIdentifier = TachoInformationDataStub.SystemSupplierIdentifier;
                        }
                    }
                    else
                    {
                        Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][digital_SSID]");
                        tachographInformation.Error = true;
                    }

                    if (!tachographInformation.Error)
                    {
                        if (response.status)
                        {
                            // The manufacturing date has three sources: SE5000 copies the stub
                            // value, 1381 and Efkon decode packed BCD, and the final else, reached
                            // here only by Smartach, treats four bytes as a seconds count.
                            if (TachoName == "SE5000")
                            {
                                tachographInformation.EcuManufacturingDate = TachoInformationDataStub.EcuManufacturingDate;    
                            }
                            else if (TachoName == "1381" || TachoName == "Efkon")
                            {
                                // Each byte holds two BCD digits, printed high nibble then low
                                // nibble, so byte 10 and then byte 9 become two-digit fields
                                // followed by dots; for example, byte 10 = 0x15 and byte 9 = 0x03
                                // give "15.03.".
                                tachographInformation.EcuManufacturingDate = (Convert.ToString((response.receivedData[10] & 0xF0) >> 4)) + (Convert.ToString(response.receivedData[10] & 0x0F)) + ".";
                                tachographInformation.EcuManufacturingDate += (Convert.ToString((response.receivedData[9] & 0xF0) >> 4)) + (Convert.ToString(response.receivedData[9] & 0x0F)) + ".";
                                // Byte 8 is the two-digit BCD year: 0x07 gives 0*10 + 7 = 7, which
                                // the test below turns into 2007, completing the example above as
                                // "15.03.2007".
                                int year = ((response.receivedData[8] & 0xF0) >> 4)*10 + (response.receivedData[8] & 0x0F);

                                // The split is strict: a year of 70 becomes 2070, while 71 becomes
                                // 1971.
                                if (year > 70) //the tachograph was created before 2000, i.e. 19xx
                                    tachographInformation.EcuManufacturingDate += (Convert.ToString(year+1900)); //year only picks up the last 2 figures of the date. So to represent the 4-figure date, you need to add "19xx" (100+x)
                                else
                                    tachographInformation.EcuManufacturingDate += (Convert.ToString(year+2000)); //creation date is after 2000, i.e. 20xx. preps on the 20

                            }
                            else
                            {
                                var dateTimeConversion = new DateTimeConversion();
                                DateTimeConversion.TimeStruct manufacturingDate = new DateTimeConversion.TimeStruct();

                                // Bytes 7 to 10 are combined into one seconds count, most
                                // significant byte first. The top byte is cast to uint before its
                                // shift, keeping values of 0x80 and above positive. For example,
                                // bytes 0x00, 0x00, 0x01, 0x2C give 256 + 44 = 300.
                                manufacturingDate = dateTimeConversion.DateFromSeconds((ulong)(response.receivedData[10] + (response.receivedData[9] << 8) + (response.receivedData[8] << 16) + ((uint)response.receivedData[7] << 24)));

                                // The result is written as days.months.years from the TimeStruct
                                // fields, each through Convert.ToString, with no padding added
                                // here.
                                tachographInformation.EcuManufacturingDate = Convert.ToString(manufacturingDate.days) + '.';
                                tachographInformation.EcuManufacturingDate = tachographInformation.EcuManufacturingDate + Convert.ToString(manufacturingDate.months) + '.';
                                tachographInformation.EcuManufacturingDate += Convert.ToString(manufacturingDate.years);
                            }
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][digital_ECUMD]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        if (response.status)
                        {
                            // Smartach builds a numeric serial from bytes 7 to 12, each shifted
                            // and added, and writes it in decimal; every other digital name copies
                            // the stub serial number.
                            if (TachoName == "Smartach")
                            {
                                tachographInformation.EcuSerialNumber = Convert.ToString(
                                    (response.receivedData[7] << 8)
                                    + response.receivedData[8]
                                    + (response.receivedData[9] << 24)
                                    + (response.receivedData[10] << 16)
                                    + (response.receivedData[11] << 8)
                                    + response.receivedData[12]);
                            }
                            else
                            {
                                tachographInformation.EcuSerialNumber = TachoInformationDataStub.EcuSerialNumber;
                            }
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][digital_ECUSN]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        if (response.status)
                        {
                            // From here on, every digital name copies the remaining fields
                            // straight from TachoInformationDataStub.
                            tachographInformation.SystemSupplierEcuHardwareNumber = TachoInformationDataStub.SystemSupplierEcuHardwareNumber;
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][digital_SSECUHWN]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        if (response.status)
                        {
                            tachographInformation.SystemSupplierEcuHardwareVersionNumber = TachoInformationDataStub.SystemSupplierEcuHardwareVersionNumber;
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][digital_SSECUHWVN]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        if (response.status)
                        {
                            tachographInformation.SystemSupplierEcuSoftwareNumber = TachoInformationDataStub.SystemSupplierEcuSoftwareNumber;
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][digital_SSECUSWN]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        if (response.status)
                        {
                            tachographInformation.SystemSupplierEcuSoftwareVersionNumber =
                                TachoInformationDataStub.SystemSupplierEcuSoftwareVersionNumber;
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][digital_SSECUSWVN]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        if (response.status)
                        {

                            tachographInformation.SystemName = TachoInformationDataStub.SystemName;

                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][digital_SNOET]");
                            tachographInformation.Error = true;
                        }
                    }
                }
                else
                {
                    Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO START KLINE COMMS]");
                    tachographInformation.Error = true;
                }
                //**********************************************************//
                //****   END DIGITAL TACHO Reading Tacho Information      ****//
                //**********************************************************//

            }
            //Analogue 2400 ***************************************************************************************

            else if (TachoName == "2400")
            {
                // The 2400 path does a real exchange. Comms must start before any ReadData, and
                // each field is then read with its own RDI request in a fixed order, all with
                // false as the last argument.
                Common.Services.Libraries.KLine.KlineHeader.responseMesssage response = kLine.StartKlineComms(interfaceComms, 6000);
                if (response.status)
                {
                    response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_CUSTOMER_IDENT, false);

                    if (response.status)
                    {
                        // All 2400 replies are converted with 7 as ConvertToAscii's second
                        // argument, unlike the 1324 path, which uses 6 or 5.
                        tachographInformation.SystemSupplierIdentifier = kLine.ConvertToAscii(response.receivedData, 7);
                    }
                    else
                    {
                        Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SSID]");
                        tachographInformation.Error = true;
                    }

                    if (!tachographInformation.Error)
                    {
                        response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_ECU_MANUFACTURING_DATE, false);

                        if (response.status)
                        {
                            int year = 0;

                            // The customer type decides the date layout. Continental and ATG_GS
                            // replies carry packed BCD in bytes 7 to 9; any other customer type
                            // carries ASCII digits in bytes 7 to 12. The cast throws
                            // InvalidCastException if the tacho type does not implement
                            // ITachoTypeExt.
                            if (((ITachoTypeExt)_tachoType).CustomerType == (int) Common.Services.Contracts.KLine.Parameters.Enums.ParameterValueEnums.CustomerType.Continental || ((ITachoTypeExt)_tachoType).CustomerType == (int)Common.Services.Contracts.KLine.Parameters.Enums.ParameterValueEnums.CustomerType.ATG_GS )
                            {
                                // BCD layout, printed as byte 9, then byte 8, then the year from
                                // byte 7; for example, 0x21, 0x11, 0x98 give "21.11." and year 98,
                                // which becomes 1998.
                                tachographInformation.EcuManufacturingDate = (Convert.ToString((response.receivedData[9] & 0xF0) >> 4)) + (Convert.ToString(response.receivedData[9] & 0x0F)) + ".";
                                tachographInformation.EcuManufacturingDate = tachographInformation.EcuManufacturingDate + (Convert.ToString((response.receivedData[8] & 0xF0) >> 4)) + (Convert.ToString(response.receivedData[8] & 0x0F)) + ".";
                                year = ((response.receivedData[7] & 0xF0) >> 4) * 10 + (response.receivedData[7] & 0x0F);
                            }
                            else
                            {
                                // ASCII layout: each byte minus 0x30 gives one digit, and the
                                // pairs are printed in reverse order of arrival, bytes 11-12, then
                                // 9-10, then the year from 7-8. For example, bytes 7 to 12 =
                                // "080315" give "15.03." and year 8, so "15.03.2008". A byte that
                                // is not a digit character prints whatever the subtraction yields,
                                // such as -16 for a space.
                                tachographInformation.EcuManufacturingDate = (Convert.ToString(response.receivedData[11] - 0x30)) + (Convert.ToString(response.receivedData[12] - 0x30)) + ".";
                                tachographInformation.EcuManufacturingDate = tachographInformation.EcuManufacturingDate + (Convert.ToString(response.receivedData[9] - 0x30)) + (Convert.ToString(response.receivedData[10] - 0x30)) + ".";
                                year = (response.receivedData[7] - 0x30) * 10 + (response.receivedData[8] - 0x30);
                            }

                            if (year > 70) //the tachograph was created before 2000, i.e. 19xx
                                tachographInformation.EcuManufacturingDate += (Convert.ToString(year + 1900)); //year only picks up the last 2 figures of the date. So to represent the 4-figure date, you need to add "19xx" (100+x)
                            else
                                tachographInformation.EcuManufacturingDate += (Convert.ToString(year + 2000)); //creation date is after 2000, i.e. 20xx. preps on the 20

                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_ECUMD]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_ECU_SERIAL_NUMBER, false);

                        if (response.status)
                        {
                            tachographInformation.EcuSerialNumber =
                                kLine.ConvertToAscii(response.receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_ECUSN]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_SYSTEM_SUPPLIER_ECU_H_NUMBER, false);

                        if (response.status)
                        {
                            tachographInformation.SystemSupplierEcuHardwareNumber =
                                kLine.ConvertToAscii(response.receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SSECUHWN]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_SYSTEM_SUPPLIER_ECU_H_VERSION_NUMBER, false);

                        if (response.status)
                        {
                            tachographInformation.SystemSupplierEcuHardwareVersionNumber =
                                kLine.ConvertToAscii(response.receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SSECUHWVN]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_SYSTEM_SUPPLIER_ECU_S_NUMBER, false);

                        if (response.status)
                        {
                            tachographInformation.SystemSupplierEcuSoftwareNumber =
                                kLine.ConvertToAscii(response.receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SSECUSWN]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_SYSTEM_SUPPLIER_ECU_S_VERSION_NUMBER, false);

                        if (response.status)
                        {
                            tachographInformation.SystemSupplierEcuSoftwareVersionNumber =
                                kLine.ConvertToAscii(response.receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SSECUSWVN]");
                            tachographInformation.Error = true;
                        }
                    }

                    if (!tachographInformation.Error)
                    {
                        response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_SYSTEM_NAME, false);

                        if (response.status)
                        {
                            tachographInformation.SystemName =
                                kLine.ConvertToAscii(response.receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SNOET]");
                            tachographInformation.Error = true;
                        }
                    }

                    // Comms are stopped only after every read has succeeded. The stop reply is
                    // stored but never tested, so it cannot set Error; after a failed read, no
                    // stop is sent before Dispose runs.
                    if (!tachographInformation.Error)
                    {
                        response = kLine.StopKlineComms(interfaceComms);
                    }
                }
                else
                {
                    // A failed start skips every read, so the record comes back with Error set and
                    // no fields filled.
                    Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO START KLINE COMMS]");
                    tachographInformation.Error = true;
                }
            }

            //Analogue 1324 ***************************************************************************************

            else if (TachoName == "1324")
            {
                // The 1324 path needs comms and then a session before any read, and it stops comms
                // below only if the whole sequence succeeded.
                Common.Services.Libraries.KLine.KlineHeader.responseMesssage response = kLine.StartKlineComms(interfaceComms, 6000);
                if (response.status)
                {
                    //proper way to get SSID is to start a session with id of 2, then a message id of 3
                    response = kLine.StartKlineSession(interfaceComms, 2, true); 
                    // Reads start only when the session reply reports success.
                    if (response.status)
                    {
                        // The customer identifier is read with ReadData1324 and converted with 6.
                        // The date, serial and hardware reads that follow use ReadData and 6, and
                        // the three reads after them use ReadData1324 and 5.
                        response = kLine.ReadData1324(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_CUSTOMER_IDENT, true);

                        if (response.status)
                        {
                            tachographInformation.SystemSupplierIdentifier = kLine.ConvertToAscii(response.receivedData, 6);
                        }
                        else
                        {
                            Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SSID]");
                            tachographInformation.Error = true;
                        }

                        if (!tachographInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_ECU_MANUFACTURING_DATE, false);

                            if (response.status)
                            {
                                // Packed BCD sits one byte earlier than in the 2400 layout: byte
                                // 8, byte 7, then the year from byte 6; for example, 0x04, 0x12,
                                // 0x03 give "04.12.2003".
                                tachographInformation.EcuManufacturingDate = (Convert.ToString((response.receivedData[8] & 0xF0) >> 4)) + (Convert.ToString(response.receivedData[8] & 0x0F)) + ".";
                                tachographInformation.EcuManufacturingDate = tachographInformation.EcuManufacturingDate + (Convert.ToString((response.receivedData[7] & 0xF0) >> 4)) + (Convert.ToString(response.receivedData[7] & 0x0F)) + ".";

                                int year = ((response.receivedData[6] & 0xF0) >> 4) * 10 + (response.receivedData[6] & 0x0F);
                                if (year > 70) //the tachograph was created before 2000, i.e. 19xx
                                    tachographInformation.EcuManufacturingDate += (Convert.ToString(year + 1900)); //year only picks up the last 2 figures of the date. So to represent the 4-figure date, you need to add "19xx" (100+x)
                                else
                                    tachographInformation.EcuManufacturingDate += (Convert.ToString(year + 2000)); //creation date is after 2000, i.e. 20xx. preps on the 20
                            }
                            else
                            {
                                Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_ECUMD]");
                                tachographInformation.Error = true;
                            }
                        }

                        if (!tachographInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_ECU_SERIAL_NUMBER, false);

                            if (response.status)
                            {
                                tachographInformation.EcuSerialNumber =
                                    kLine.ConvertToAscii(response.receivedData, 6);
                            }
                            else
                            {
                                Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_ECUSN]");
                                tachographInformation.Error = true;
                            }
                        }

                        if (!tachographInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_SYSTEM_SUPPLIER_ECU_H_NUMBER, false);

                            if (response.status)
                            {
                                tachographInformation.SystemSupplierEcuHardwareNumber =
                                    kLine.ConvertToAscii(response.receivedData, 6);
                            }
                            else
                            {
                                Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SSECUHWN]");
                                tachographInformation.Error = true;
                            }
                        }

                        if (!tachographInformation.Error)
                        {
                            response = kLine.ReadData(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_SYSTEM_SUPPLIER_ECU_H_VERSION_NUMBER, false);

                            if (response.status)
                            {
                                tachographInformation.SystemSupplierEcuHardwareVersionNumber =
                                    kLine.ConvertToAscii(response.receivedData, 6);
                            }
                            else
                            {
                                Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SSECUHWVN]");
                                tachographInformation.Error = true;
                            }
                        }

                        if (!tachographInformation.Error)
                        {
                            // From here on, the 1324 reads switch to ReadData1324 with true as the
                            // last argument.
                            response = kLine.ReadData1324(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_SYSTEM_SUPPLIER_ECU_S_NUMBER, true);

                            if (response.status)
                            {
                                tachographInformation.SystemSupplierEcuSoftwareNumber =
                                    kLine.ConvertToAscii(response.receivedData, 5);
                            }
                            else
                            {
                                Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SSECUSWN]");
                                tachographInformation.Error = true;
                            }
                        }

                        if (!tachographInformation.Error)
                        {
                            response = kLine.ReadData1324(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_SYSTEM_SUPPLIER_ECU_S_VERSION_NUMBER, true);

                            if (response.status)
                            {
                                tachographInformation.SystemSupplierEcuSoftwareVersionNumber =
                                    kLine.ConvertToAscii(response.receivedData, 5);
                            }
                            else
                            {
                                Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SSECUSWVN]");
                                tachographInformation.Error = true;
                            }
                        }

                        if (!tachographInformation.Error)
                        {
                            response = kLine.ReadData1324(interfaceComms, TachoName, Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.RDI_SYSTEM_NAME, true);

                            if (response.status)
                            {
                                tachographInformation.SystemName = kLine.ConvertToAscii(response.receivedData, 5);
                            }
                            else
                            {
                                Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO READ][analogue_SNOET]");
                                tachographInformation.Error = true;
                            }
                        }
                    }
                    else
                    {
                        // A failed session start is logged and sets Error, so comms are left to
                        // the Dispose call.
                        Trace.WriteLine(@"[ReturnTachographInformation][FAILED TO START KLINE SESSION][KLINE_PROG_MESSAGE]");
                        tachographInformation.Error = true;
                    }

                    // The stop reply is not tested, so it never sets Error.
                    if (!tachographInformation.Error)
                    {
                        response = kLine.StopKlineComms(interfaceComms);
                    }
                }

                else
                {
                    // Unlike the 2400 path, a failed start here writes no trace line; only Error
                    // records it.
                    tachographInformation.Error = true;
                }
            }
            // Runs after whichever branch was taken, an unknown name included, so the port from
            // the constructor is released on every normal return; an exception thrown by a K-line
            // call would skip this line.
            Dispose();

            return tachographInformation;
        }
        #endregion

        /// <summary>
        /// Both overrides only forward to CommsDisposableObject and add nothing of their own.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
