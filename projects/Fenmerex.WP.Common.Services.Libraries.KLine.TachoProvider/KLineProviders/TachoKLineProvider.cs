using Unity;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Diagnostics;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders
{
    /// <summary>
    /// Identifies the tacho connected over K-line against the tacho type and ECU serial expected
    /// for the technician, and ends the K-line session. Failures surface as
    /// SyleliaCommunicationException.
    /// </summary>
    public class TachoKLineProvider : KLineCommsProviderBase, ITachoKLineProvider
    {
        #region variables

        private ITachographInformation tachographInformation;
        private IUnityContainer unity;
        private IInterfaceComms boardComms;
        #endregion

        #region properties
        public ITachoParametersKLineProvider Parameters { get; private set; }

        public ITachoInformationKLineProvider Information { get; private set; }

        public IKLineMessageRoutines Kline { get; private set; }
        #endregion

        #region constructor
        public TachoKLineProvider(IInterfaceComms boardComms, ITachoDataProvider tachoDataProvider,IKLineMessageRoutines kline, 
                                    ITachoParametersKLineProvider parameters, ITachoInformationKLineProvider information, IKLineFingerprint fingerprint)
                                    : base(boardComms, kline, fingerprint)
        {
            this.boardComms = boardComms;
            Kline = kline;
            Parameters = parameters;
            Information = information;
            // The Unity container is resolved from the Caliburn.Micro IoC at construction rather
            // than passed in.
            unity = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<IUnityContainer>();
        }
        #endregion
        #region public
        /// <summary>
        /// This method will get all information based on what is already known .The tachoName in this sense comes from the tachoname stored in the tachocards table
        /// </summary>
        /// <param name="tachoNameId">name is from tachocards table</param>
        public ITachographInformation GetConnectedTachoInformation(string tachoNameId)
        {
            Trace.WriteLine("[TACHO PROVIDER][KLINE INFORMATION]- Start read connected tacho identification parameters.");
            // The result is cached in a field because the error paths of IdentifyConnectedTacho
            // and StopKlineComms read TachoId and IsDigital from it.
            tachographInformation = Information.ReturnTachographInformation(tachoNameId);
            // The name passed in is written onto the result, replacing whatever name Information
            // returned.
            tachographInformation.TachoName = tachoNameId;
            return tachographInformation;
        }

        /// <summary>
        /// To operate connectivity tacho has to be identified and the ECU serial number must match with the known info held locally for each technician.
        /// </summary>
        /// <param name="knownConnectedTachoName">NAme of tacho known held held by WP client, e.g as derived from DB upon loggin in per technician card.</param>
        /// <param name="knownConnectedTachoEcuSerialNo">ECU Serial Number known to be held by WP client, as derived from DB upon loggin in per technician card.</param>
        /// <returns>true if tacho present and identified and match again expectation as per technician card, throws no exception</returns>
        public bool IdentifyConnectedTacho(string knownConnectedTachoName, string knownConnectedTachoEcuSerialNo)
        {
            string DeterminedTachoName = string.Empty;
            string readConnectedTachoEcuSerialNo = string.Empty;
            Trace.WriteLine("[TachoKLineProvider.IdentifyConnectedTacho] - Method Entered:");
            Trace.WriteLine("[Starting DetermineTachoType for tachoName match]...");
            try
            {
                KlineHeader.responseMesssage response = this.Kline.StartKlineComms(boardComms, 6000);
                // A short pause lets the link settle before the next request is sent.
                boardComms.Wait(20);

                // The StartKlineComms reply is kept here because response is reused for the
                // session reply, and DetermineTachoType must be given this first reply.
                KlineHeader.responseMesssage responseGeneric = response;
                
                if (responseGeneric.status)
                {
                    // The session is started with type 4 and true. If it fails, comms are stopped
                    // and a typed communication error is thrown.
                    response = this.Kline.StartKlineSession(boardComms, 4, true);//Diagnostic session needed for 09RDI read.
                    boardComms.Wait(20);
                    if (response.status)
                    {
                        this.Kline.DetermineTachoType(boardComms, ref DeterminedTachoName, responseGeneric);
                    }
                    else
                    {
                        Trace.WriteLine("TachoKLineProvider : IdentifyConnectedTacho : Could not Start Standard KLine Session.");
                        StopKlineComms();
                        // The error code is derived from the failed session reply and whether the
                        // cached tacho is digital.
                        throw new SyleliaCommunicationException(WPResources.CommunicationErr, Kline.DetermineKlineResponseError(response, tachographInformation.IsDigital),
                           new SyleliaAppExtendedExceptionInfo { TachoType = tachographInformation.TachoId});
                    }
                    // When no type is determined, the name check is skipped. No serial branch
                    // below matches, so the serial stays empty and is compared as empty against
                    // the expected one.
                    if (DeterminedTachoName != string.Empty)
                    {
                        // A determined name that differs from the expected one stops comms and
                        // fails with MISMATCH_TACHOGRAPH_TYPE.
                        if (DeterminedTachoName != knownConnectedTachoName)
                        {
                            StopKlineComms();
                            Trace.WriteLine("---------------------------------------------------------------------------------------------------");
                            Trace.WriteLine("[ERROR] TachoKLineProvider : IdentifyConnectedTacho - Swap action attempted following a change of tacho connection.");
                            Trace.WriteLine("---------------------------------------------------------------------------------------------------");
                            throw new SyleliaCommunicationException(
                                WPResources.TachographDoesNotMatchSelectedType, 
                                EnumErrorCode.MISMATCH_TACHOGRAPH_TYPE, 
                                new SyleliaAppExtendedExceptionInfo { TachoType = tachographInformation.TachoId});
                        }
                        Trace.WriteLine("[Tacho Type Matched]=" + knownConnectedTachoName + "---------------");
                    }
                    Trace.WriteLine("[Starting Read EcuSerialNumber for match to known connected tacho]...");
                    byte[] returnArray = null;

                    // Only these names are read with the extended serial number request. Other
                    // names fall through with an empty serial.
                    if (DeterminedTachoName == "SE5000" || DeterminedTachoName == "SE5000_Connekt" || DeterminedTachoName == "1381"
                        || DeterminedTachoName == "1381_1C" || DeterminedTachoName == "Smartach" || DeterminedTachoName == "Efkon")
                    {
                        returnArray = Kline.ReadData(boardComms, KlineMessage.KlineDigitalRDITypes.EXTENDED_SERNO).receivedData;//F18C

                        if (DeterminedTachoName == "Smartach")
                        {
                            // Smartach returns the serial as binary. Bytes 7-8 form a 16-bit value
                            // and bytes 9-12 a 32-bit value, and the two are added, not joined.
                            // For example, bytes 7..12 = 01 00 00 00 00 05 give 256 + 5 = 261,
                            // stored as the decimal string "261".
                            readConnectedTachoEcuSerialNo = Convert.ToString((returnArray[7] << 8) + returnArray[8] + (returnArray[9] << 24) + (returnArray[10] << 16) + (returnArray[11] << 8) + returnArray[12]);
                        }
                        else
                        {
                            // The serial number text starts at offset 7 of the reply for these
                            // units.
                            readConnectedTachoEcuSerialNo = Kline.ConvertToAscii(returnArray, 7);
                        }


                    }
                    else if (DeterminedTachoName == "2400" || DeterminedTachoName == "2200")
                    {
                        returnArray = Kline.ReadData(boardComms, DeterminedTachoName, KlineMessage.KlineRDITypes.SPECIFIC_TACHO, false).receivedData; ;
                        readConnectedTachoEcuSerialNo = Kline.ConvertToAscii(returnArray, 7);
                    }
                    else if (DeterminedTachoName == "1324")
                    {
                        //Programming session required for reading.
                        response = this.Kline.StartKlineSession(boardComms, 2, true);
                        if (response.status)
                        {
                            returnArray = Kline.ReadData(boardComms, DeterminedTachoName, KlineMessage.KlineRDITypes.SPECIFIC_TACHO, false).receivedData;
                            // For this unit the serial number text starts at offset 6, not 7.
                            readConnectedTachoEcuSerialNo = Kline.ConvertToAscii(returnArray, 6);
                        }else{
                            Trace.WriteLine("TachoKLineProvider : IdentifyConnectedTacho : Could not start 1324 programming session.");
                            StopKlineComms();
                            throw new SyleliaCommunicationException(WPResources.CommunicationErr, this.Kline.DetermineKlineResponseError(response, tachographInformation.IsDigital),
                                new SyleliaAppExtendedExceptionInfo { TachoType = tachographInformation.TachoId});

                        }
                         
                    }

                    // The session is ended before the serial comparison, so the link is closed
                    // whether the serial matches or not.
                    StopKlineComms();

                    // The comparison is exact and case-sensitive string equality. Any padding or
                    // format difference counts as a mismatch.
                    if (readConnectedTachoEcuSerialNo != knownConnectedTachoEcuSerialNo)
                    {
                        Trace.WriteLine("---------------------------------------------------------------------------------------------------");
                        Trace.WriteLine("[ERROR] TachoKLineProvider : IdentifyConnectedTacho - Swap action attempted following a change of tacho connection.");
                        Trace.WriteLine("---------------------------------------------------------------------------------------------------");
                        throw new SyleliaCommunicationException(
                            WPResources.IncorrectTachographConnected,
                            EnumErrorCode.MISMATCH_TACHOGRAPH_TYPE, 
                            new SyleliaAppExtendedExceptionInfo { TachoType = tachographInformation.TachoId});
                    }

                    Trace.WriteLine("[Tacho ECUSerialNo Matched]=" + knownConnectedTachoEcuSerialNo + "---------------");
                    // true is returned only when comms started and the serial read matches the
                    // expected one. Every failure path throws.
                    return true;
                }
                else
                {
                    //NOT USED IP BLOCK assumed to not occur if serial coms far ok in comms stack, throws before.
                    return false;
                }
            }
            catch (SyleliaCommunicationException)
            {
                throw;
            }               
            catch(Exception e)
            {
                Trace.WriteLine("TachoKLineProvider : IdentifyConnectedTacho : Unexpected Comms error.");
                StopKlineComms();
                throw new SyleliaCommunicationException(WPResources.CommunicationErr, e, EnumErrorCode.COMMUNICATION_FAILURE,
                    new SyleliaAppExtendedExceptionInfo { TachoType = tachographInformation.TachoId, SupportingData = "Check inner exception for more detail"});
            }
        }

        /// <summary>
        /// The following function will terminate the Kline comms session between the WP
        /// and the vehicle.  It has been separated from Connectivify in anticipation of providing a greater degree of flexibility
        /// See Kline Data Provider for more information
        /// </summary>
        public void StopKlineComms()
        {
            // This ends the K-line session on the board. A reply with a false status becomes a
            // typed communication error.
            KlineHeader.responseMesssage response = this.Kline.StopKlineComms(boardComms);
            if (!response.status)
            {
                throw new SyleliaCommunicationException("Could not stop kline comms.", Kline.DetermineKlineResponseError(response, tachographInformation.IsDigital),
            new SyleliaAppExtendedExceptionInfo { TachoType = tachographInformation.TachoId});
            }
        }


        public void Refresh()
        {
        }

        #endregion
    }
}
