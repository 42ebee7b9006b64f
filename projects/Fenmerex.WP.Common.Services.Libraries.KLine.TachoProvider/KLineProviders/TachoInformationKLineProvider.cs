#if !__MonoCS__
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.Logger;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Kline.Parameters.Additional;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders
{
    public class TachoInformationKLineProvider : KLineCommsProviderBase, ITachoInformationKLineProvider
    {

        private IInterfaceComms boardComms;
        private ITachoDataProvider tachoDataProvider;
        private ITachoConnectKLineProvider tachoConnectKLineProvider;

        private Fenmerex.WP.Common.Services.Libraries.KLine.Messaging.IKLineMessageRoutines kLine;
 
        public TachoInformationKLineProvider(IInterfaceComms boardComms,
                                             ITachoDataProvider tachoDataProvider,
                                             ITachoConnectKLineProvider tachoConnectKLineProvider,
                                             IKLineMessageRoutines kLine ,
                                             IKLineFingerprint fingerprint)
        : base(boardComms, kLine, fingerprint)
        {
            this.boardComms = boardComms;
            this.tachoDataProvider = tachoDataProvider;
            this.tachoConnectKLineProvider = tachoConnectKLineProvider;
            this.kLine = kLine;
        }

        public ITachographInformation ReturnTachographInformation(String tachoNameId)
        {
            #region Read Tacho Identification

            Trace.WriteLine("[TachoInformationKLineProvider]- ReturnTachographInformation() : Method entered.");

            Trace.WriteLine("-----------------------------------------------------------------------------------------.");
            Trace.WriteLine("All tacho identification parameters must be successfully read or exception will be raised.");
            Trace.WriteLine("-----------------------------------------------------------------------------------------.");

            ITachographInformation tachoInformation = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<ITachographInformation>();

            kLine = new KLineMessageRoutines();

            Tuple<String, bool, Byte, Byte> returnedValues;

            KlineHeader.responseMesssage responseStart = kLine.StartKlineComms(boardComms, 6000);

            String tachoId = tachoNameId;

            tachoInformation.Error = false;

            if (responseStart.status)
            {

                returnedValues = kLine.ReadSwVersionRtcFittedAndCustomerType(boardComms, tachoId);

                tachoInformation.NormalisedSwVersion = returnedValues.Item1;

                tachoInformation.HasRtc = returnedValues.Item2;

                tachoInformation.CustomerType = returnedValues.Item3;

                if ((tachoInformation.CustomerType == 0x47) || (tachoInformation.CustomerType == 0x04))
                    tachoInformation.IsDcCustomerType = true;

                if (tachoId == "SE5000" || tachoId == "SE5000_Connekt" || tachoId == "1381" || tachoId == "1381_1C" || tachoId == "Smartach" || tachoId == "Efkon")
                {
                    Trace.WriteLine("[TachoInformationKLineProvider]- Started read digital tacho identification parameters.");
                    Trace.WriteLine("-------------------------------------------------------------------------------------.");

                    //Must declare as SE5000 cancom applicationj variant is different...
                    Byte applicationVariant = 0x00;

                    if (tachoId == "SE5000" || tachoId == "SE5000_Connekt")
                    {
                        Trace.WriteLine("kLine.ReadData for DiagnosticVariant on A-CAN.");
                        responseStart = kLine.ReadData(boardComms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.ApplicationSoftwareVersion);
                        if (responseStart.status)
                        {
                            Byte[] receivedDataDiagVariant = responseStart.receivedData;
                            applicationVariant = receivedDataDiagVariant[7];
                        }
                    }

                    
                    Trace.WriteLine("kLine.ReadData for 0xF18A SystemSupplierIdentifier.");
                    responseStart = kLine.ReadData(boardComms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.SystemSupplierIdentifier);
                    if (responseStart.status)
                    {
                        Byte[] receivedData = responseStart.receivedData;
                        tachoInformation.SystemSupplierIdentifier = kLine.ConvertToAscii(receivedData, tachoId=="1381" ? 8:7);
                    }
                    else
                    {
                        Trace.WriteLine("SystemSupplierIdentifier could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                        tachoInformation.Error = true;
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0xF18B ECUManufacturingDate.");
                        responseStart = kLine.ReadData(boardComms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.ECUManufacturingDate);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            if (tachoId == "SE5000" || tachoId == "SE5000_Connekt")
                            {
                                if (applicationVariant == 0x02)
                                {
                                    // Can data
                                    tachoInformation.EcuManufacturingDate = Convert.ToString(receivedData[9], 16).PadLeft(2, '0') + ".";
                                    tachoInformation.EcuManufacturingDate += Convert.ToString(receivedData[8], 16).PadLeft(2, '0') + ".";
                                    UInt16 year = (UInt16)(receivedData[7] & 0x0F);
                                    year += (UInt16)((receivedData[7] >> 4) * 10);
                                    if (year > 70)
                                    {
                                        tachoInformation.EcuManufacturingDate += Convert.ToString(year + 1970);
                                    }
                                    else
                                    {
                                        tachoInformation.EcuManufacturingDate += Convert.ToString(year + 2000);
                                    }
                                }
                                else
                                {
                                    // EMM mode data
                                    tachoInformation.EcuManufacturingDate = Convert.ToString(receivedData[11] - '0').PadLeft(1, '0') +
                                                                            Convert.ToString(receivedData[12] - '0').PadLeft(1, '0') + ".";
                                    tachoInformation.EcuManufacturingDate += Convert.ToString(receivedData[9] - '0').PadLeft(1, '0') +
                                                                             Convert.ToString(receivedData[10] - '0').PadLeft(1, '0') + ".";
                                    int year = (receivedData[7] - '0') * 10 + (receivedData[8] - '0');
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
                            else if (tachoId == "1381" || tachoId == "1381_1C" || tachoId == "Efkon")
                            {
                                tachoInformation.EcuManufacturingDate = Convert.ToString((receivedData[10] & 0xF0) >> 4).PadLeft(1, '0') +
                                                                        Convert.ToString((receivedData[10] & 0x0F)).PadLeft(1, '0') + ".";
                                tachoInformation.EcuManufacturingDate += Convert.ToString((receivedData[9] & 0xF0) >> 4).PadLeft(1, '0') +
                                                                         Convert.ToString((receivedData[9] & 0x0F)).PadLeft(1, '0') + ".";
                                int year = (((receivedData[8] & 0xF0) >> 4) * 10) + ((receivedData[8] & 0x0F));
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
                                // Date stored in seconds.
                                DateTimeConversion.DateTimeConversion time = new DateTimeConversion.DateTimeConversion();
                                DateTimeConversion.DateTimeConversion.TimeStruct timeStruct = new DateTimeConversion.DateTimeConversion.TimeStruct();
                                timeStruct = time.DateFromSeconds((UInt64)(receivedData[10] + (receivedData[9] << 8) + (receivedData[8] << 16) + (receivedData[7] << 24)));
                                tachoInformation.EcuManufacturingDate = Convert.ToString(timeStruct.days).PadLeft(2, '0') + '.';
                                tachoInformation.EcuManufacturingDate = tachoInformation.EcuManufacturingDate + (Convert.ToString(timeStruct.months).PadLeft(2, '0') + '.');
                                tachoInformation.EcuManufacturingDate = tachoInformation.EcuManufacturingDate + Convert.ToString((int)timeStruct.years);
                            }
                        }
                        else
                        {
                            Trace.WriteLine("ECUManufacturingDate could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0xF18C ECUSerialNumber.");
                        responseStart = kLine.ReadData(boardComms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.ECUSerialNumber);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            if (tachoId == "Smartach")
                            {
                                tachoInformation.EcuSerialNumber = Convert.ToString((receivedData[7] << 8) + receivedData[8] + (receivedData[9] << 24) + (receivedData[10] << 16) + (receivedData[11] << 8) + receivedData[12]);
                            }
                            else
                            {
                                tachoInformation.EcuSerialNumber = kLine.ConvertToAscii(receivedData, 7);
                            }
                        }
                        else
                        {
                            Trace.WriteLine("ECUSerialNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0xF192 SystemSupplierECUHardwareNumber.");
                        responseStart = kLine.ReadData(boardComms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.SystemSupplierECUHardwareNumber);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.SystemSupplierEcuHardwareNumber = kLine.ConvertToAscii(receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("SystemSupplierECUHardwareNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0xF193 SystemSupplierECUHardwareVersionNumber.");
                        responseStart = kLine.ReadData(boardComms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.SystemSupplierECUHardwareVersionNumber);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.SystemSupplierEcuHardwareVersionNumber = kLine.ConvertToAscii(receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("SystemSupplierECUHardwareVersionNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0xF194 SystemSupplierECUSoftwareNumber.");
                        responseStart = kLine.ReadData(boardComms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.SystemSupplierECUSoftwareNumber);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.SystemSupplierEcuSoftwareNumber = kLine.ConvertToAscii(receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("SystemSupplierECUSoftwareNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0xF195 SystemSupplierECUSoftwareVersionNumber.");
                        responseStart = kLine.ReadData(boardComms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.SystemSupplierECUSoftwareVersionNumber);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.SystemSupplierEcuSoftwareVersionNumber = kLine.ConvertToAscii(receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("SystemSupplierECUSoftwareVersionNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0xF197 SystemNameOrEngineType.");
                        responseStart = kLine.ReadData(boardComms, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineDigitalRDITypes.SystemNameOrEngineType);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.SystemName = kLine.ConvertToAscii(receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("SystemNameOrEngineType could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }
                }
                else if (tachoId == "2400" || tachoId == "2200")
                {
                    Trace.WriteLine("[TachoInformationKLineProvider]- Started read 2400 tacho identification parameters.");
                    Trace.WriteLine("-------------------------------------------------------------------------------------.");

                    Trace.WriteLine("kLine.ReadData for 0x008A SystemSupplierIdentifier.");
                    responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemSupplierIdentifier, false);
                    if (responseStart.status)
                    {
                        Byte[] receivedData = responseStart.receivedData;
                        tachoInformation.SystemSupplierIdentifier = kLine.ConvertToAscii(receivedData, 7);
                    }
                    else
                    {
                        Trace.WriteLine("SystemSupplierIdentifier could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                        tachoInformation.Error = true;
                    }

                    if (tachoInformation.IsDcCustomerType == false)
                    {
                        if (tachoInformation.Error == false)
                        {
                            Trace.WriteLine("kLine.ReadData for 0x008B ECUManufacturingDate.");
                            responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.ECUManufacturingDate, false);
                            if (responseStart.status)
                            {
                                Byte[] receivedData = responseStart.receivedData;

                                tachoInformation.EcuManufacturingDate = Convert.ToString(receivedData[11] - '0').PadLeft(1, '0') +
                                                                        Convert.ToString(receivedData[12] - '0').PadLeft(1, '0') + ".";
                                tachoInformation.EcuManufacturingDate += Convert.ToString(receivedData[9] - '0').PadLeft(1, '0') +
                                                                         Convert.ToString(receivedData[10] - '0').PadLeft(1, '0') + ".";
                                int year = (receivedData[7] - '0') * 10 + (receivedData[8] - '0');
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
                                Trace.WriteLine("ECUManufacturingDate could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                                tachoInformation.Error = true;
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine("ECUManufacturingDate skipped as 2400 is DC Customer Type. BCD parameter read not implemented.");
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0x008C ECUSerialNumber.");
                        responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.ECUSerialNumber, false);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.EcuSerialNumber = kLine.ConvertToAscii(receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("ECUSerialNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0x0092 SystemSupplierECUHardwareNumber.");
                        responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemSupplierECUHardwareNumber, false);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.SystemSupplierEcuHardwareNumber = kLine.ConvertToAscii(receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("SystemSupplierECUHardwareNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0x0093 SystemSupplierECUHardwareVersionNumber.");
                        responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemSupplierECUHardwareVersionNumber, false);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.SystemSupplierEcuHardwareVersionNumber = kLine.ConvertToAscii(receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("SystemSupplierECUHardwareVersionNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0x0094 SystemSupplierECUSoftwareNumber.");
                        responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemSupplierECUSoftwareNumber, false);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.SystemSupplierEcuSoftwareNumber = kLine.ConvertToAscii(receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("SystemSupplierECUSoftwareNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.Error == false)
                    {
                        Trace.WriteLine("kLine.ReadData for 0x0095 SystemSupplierECUSoftwareVersionNumber.");
                        responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemSupplierECUSoftwareVersionNumber, false);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.SystemSupplierEcuSoftwareVersionNumber = kLine.ConvertToAscii(receivedData, 7);
                        }
                        else
                        {
                            Trace.WriteLine("SystemSupplierECUSoftwareVersionNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }
                    }

                    if (tachoInformation.IsDcCustomerType == false)
                    {
                        if (tachoInformation.Error == false)
                        {
                            Trace.WriteLine("kLine.ReadData for 0x0097 SystemNameOrEngineType.");
                            responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemNameOrEngineType, false);
                            if (responseStart.status)
                            {
                                Byte[] receivedData = responseStart.receivedData;
                                tachoInformation.SystemName = kLine.ConvertToAscii(receivedData, 7);
                            }
                            else
                            {
                                Trace.WriteLine("SystemNameOrEngineType could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                                tachoInformation.Error = true;
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine("SystemNameOrEngineType skipped as 2400 is DC Customer Type. BCD parameter read not implemented.");
                    }
                }
                else if (tachoId == "1324")
                {
                    Trace.WriteLine("[TachoInformationKLineProvider]- Started read 1324 tacho identification parameters.");
                    Trace.WriteLine("-------------------------------------------------------------------------------------.");

                    // Start Programming Session
                    responseStart = kLine.StartKlineSession(boardComms, 0x02, true);

                    if (responseStart.status)
                    {
                        Trace.WriteLine("kLine.ReadData for 0x008A SystemSupplierIdentifier.");
                        responseStart = kLine.ReadData1324(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemSupplierIdentifier, true);
                        if (responseStart.status)
                        {
                            Byte[] receivedData = responseStart.receivedData;
                            tachoInformation.SystemSupplierIdentifier = kLine.ConvertToAscii(receivedData, 6);
                        }
                        else
                        {
                            Trace.WriteLine("SystemSupplierIdentifier could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                            tachoInformation.Error = true;
                        }

                        if (tachoInformation.Error == false)
                        {
                            Trace.WriteLine("kLine.ReadData for 0x008B ECUManufacturingDate.");
                            responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.ECUManufacturingDate, false);
                            if (responseStart.status)
                            {
                                Byte[] receivedData = responseStart.receivedData;
                                tachoInformation.EcuManufacturingDate = Convert.ToString((receivedData[8] & 0xF0) >> 4).PadLeft(1, '0') +
                                                                        Convert.ToString((receivedData[8] & 0x0F)).PadLeft(1, '0') + ".";
                                tachoInformation.EcuManufacturingDate += Convert.ToString((receivedData[7] & 0xF0) >> 4).PadLeft(1, '0') +
                                                                         Convert.ToString((receivedData[7] & 0x0F)).PadLeft(1, '0') + ".";
                                int year = (((receivedData[6] & 0xF0) >> 4) * 10) + ((receivedData[6] & 0x0F));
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
                                Trace.WriteLine("ECUManufacturingDate could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                                tachoInformation.Error = true;
                            }
                        }

                        if (tachoInformation.Error == false)
                        {
                            Trace.WriteLine("kLine.ReadData for 0x008C ECUSerialNumber.");
                            responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.ECUSerialNumber, false);
                            if (responseStart.status)
                            {
                                Byte[] receivedData = responseStart.receivedData;
                                tachoInformation.EcuSerialNumber = kLine.ConvertToAscii(receivedData, 6);
                            }
                            else
                            {
                                Trace.WriteLine("ECUSerialNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                                tachoInformation.Error = true;
                            }
                        }

                        if (tachoInformation.Error == false)
                        {
                            Trace.WriteLine("kLine.ReadData for 0x0092 SystemSupplierECUHardwareNumber.");
                            responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemSupplierECUHardwareNumber, false);
                            if (responseStart.status)
                            {
                                Byte[] receivedData = responseStart.receivedData;
                                tachoInformation.SystemSupplierEcuHardwareNumber = kLine.ConvertToAscii(receivedData, 6);
                            }
                            else
                            {
                                Trace.WriteLine("SystemSupplierECUHardwareNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                                tachoInformation.Error = true;
                            }
                        }

                        if (tachoInformation.Error == false)
                        {
                            Trace.WriteLine("kLine.ReadData for 0x0093 SystemSupplierECUHardwareVersionNumber.");
                            responseStart = kLine.ReadData(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemSupplierECUHardwareVersionNumber, false);
                            if (responseStart.status)
                            {
                                Byte[] receivedData = responseStart.receivedData;
                                tachoInformation.SystemSupplierEcuHardwareVersionNumber = kLine.ConvertToAscii(receivedData, 6);
                            }
                            else
                            {
                                Trace.WriteLine("SystemSupplierECUHardwareVersionNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                                tachoInformation.Error = true;
                            }
                        }

                        if (tachoInformation.Error == false)
                        {
                            Trace.WriteLine("kLine.ReadData for 0x0094 SystemSupplierECUSoftwareNumber.");
                            responseStart = kLine.ReadData1324(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemSupplierECUSoftwareNumber, true);
                            if (responseStart.status)
                            {
                                Byte[] receivedData = responseStart.receivedData;
                                tachoInformation.SystemSupplierEcuSoftwareNumber = kLine.ConvertToAscii(receivedData, 5);
                            }
                            else
                            {
                                Trace.WriteLine("SystemSupplierECUSoftwareNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                                tachoInformation.Error = true;
                            }
                        }

                        if (tachoInformation.Error == false)
                        {
                            Trace.WriteLine("kLine.ReadData for 0x0095 SystemSupplierECUSoftwareVersionNumber.");
                            responseStart = kLine.ReadData1324(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemSupplierECUSoftwareVersionNumber, true);
                            if (responseStart.status)
                            {
                                Byte[] receivedData = responseStart.receivedData;
                                tachoInformation.SystemSupplierEcuSoftwareVersionNumber = kLine.ConvertToAscii(receivedData, 5);
                            }
                            else
                            {
                                Trace.WriteLine("SystemSupplierECUSoftwareVersionNumber could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                                tachoInformation.Error = true;
                            }
                        }

                        if (tachoInformation.Error == false)
                        {
                            Trace.WriteLine("kLine.ReadData for 0x0097 SystemNameOrEngineType.");
                            responseStart = kLine.ReadData1324(boardComms, tachoId, Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage.KlineRDITypes.SystemNameOrEngineType, true);
                            if (responseStart.status)
                            {
                                Byte[] receivedData = responseStart.receivedData;
                                tachoInformation.SystemName = kLine.ConvertToAscii(receivedData, 5);
                            }
                            else
                            {
                                Trace.WriteLine("SystemNameOrEngineType could not be read. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                                tachoInformation.Error = true;
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine("Programming Session could not be started. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                        tachoInformation.Error = true;
                    }
                }
            }
            else
            {
                Trace.WriteLine("Could not start kLine comms. Reponse NACK=" + responseStart.nack + " ErrorCode=" + responseStart.errorCode);
                tachoInformation.Error = true;
            }

            KlineHeader.responseMesssage responseStop = kLine.StopKlineComms(boardComms);

            if (tachoInformation.Error == false)
            {
                Trace.WriteLine(String.Format("[TACHO PROVIDER][KLINE INFORMATION]- Connected tacho idenification parameters read:\nSystemSupplierIdentifier={0}\nECUManufacturingDate={1}\nECUSerialNumber={2}\nSystemSupplierECUHardwareNumber={3}\nSystemSupplierECUHardwareVersionNumber={4}\nSystemSupplierECUSoftwareNumber={5}\nSystemSupplierECUSoftwareVersionNumber={6}\nSystemNameOrEngineType={7}\nADDITIONAL INFORMATION=\nNormalised SW Number={8}\nHas RTC Fitted={9}\nCustomer Type={10}\n",
                    tachoInformation.SystemSupplierIdentifier,
                    tachoInformation.EcuManufacturingDate,
                    tachoInformation.EcuSerialNumber,
                    tachoInformation.SystemSupplierEcuHardwareNumber,
                    tachoInformation.SystemSupplierEcuHardwareVersionNumber,
                    tachoInformation.SystemSupplierEcuSoftwareNumber,
                    tachoInformation.SystemSupplierEcuSoftwareVersionNumber,
                    tachoInformation.SystemName,
                    tachoInformation.NormalisedSwVersion,
                    tachoInformation.HasRtc,
                    tachoInformation.CustomerType));
            }
            else
            {
                Trace.WriteLine("[ERROR]-[TACHO PROVIDER][KLINE INFORMATION]- Failed to read Tacho idenification parameters.\n");
                ITachoType tacho = this.tachoDataProvider.GetTachoTypeFromDB();
                throw new SyleliaCommunicationException("kLine parameter not read", kLine.DetermineKlineResponseError(responseStart, tacho.IsDigital), new SyleliaAppExtendedExceptionInfo() { TachoType = tacho.TachoId });
                    
            }

            return tachoInformation; 
            #endregion
        }

        private Byte IntToBcd(int input)
        {
            if ((input > 99) || (input < 0))
                throw new ArgumentOutOfRangeException("input");

            int insert1 = input / 10;
            int insert2 = input % 10;

            return (Byte)((insert1 << 4) | insert2);
        }
    }

   
    

}
#endif
