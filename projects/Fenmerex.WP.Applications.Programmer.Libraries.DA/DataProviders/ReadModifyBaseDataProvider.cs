/*
 * Base for reading and changing tachograph parameters over K-Line. It holds the tacho type, the
 * interface comms and its own KLineMessageRoutines. The parameter read and save methods throw
 * NotImplementedException unless a derived class overrides them. OpenComms starts K-Line and
 * tester present; InitialiseCommsForSaving adds a routine-control session, the security process
 * and, for some tachos, a fingerprint write. StopCommsResources undoes these in reverse order,
 * guided by the CommsOpen and SaveInitialised flags on the IReadModifyComms it is passed.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System.Collections.Generic;

    using Interfaces.DataModels;
    using Interfaces.DataProviders;
    using Common.Services.Contracts.KLine.Messaging;

    using Common.Services.Libraries.IFBoardComms;
    using Common.Services.Libraries.KLine;
    using Common.Services.Libraries.KLine.Messaging;

    using Common.XCut.DTO;
    using Common.XCut.Enum;
    using DataModels;

    public partial class ReadModifyBaseDataProvider : IReadModifyDataProvider
    {
        protected const byte Analogue_RDI_Response = 0x7B;

        protected const byte Digital_RDI_Response = 0x6E;

        public ITachoType TachoType { get; set; }

        public bool CommsOpen { get; set; }

        public IReadModifyComms CommsState { get; set; }

        public int IndexOfLastEditedSubParameter { get; set; }

        protected readonly IInterfaceComms InterfaceComms;

        protected readonly IKLineMessageRoutines KLine;

        /// <summary>
        /// Each instance creates its own KLineMessageRoutines; the arguments are stored without
        /// null checks.
        /// </summary>
        public ReadModifyBaseDataProvider(IInterfaceComms interfaceComms, ITachoType tachoType)
        {
            TachoType = tachoType;
            InterfaceComms = interfaceComms;
            KLine = new KLineMessageRoutines();
        }

        public virtual List<ReadModify> GetAllReadModifyParameters()
        {
            throw new System.NotImplementedException();
        }

        public virtual ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
        {
            throw new System.NotImplementedException();
        }

        public virtual EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            throw new System.NotImplementedException();
        }

        public virtual bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns to the normal session only if saving was initialised, always stops tester
        /// present, and fast-stops K-Line only if comms are open. Each response goes through
        /// CheckForException, with a wait of 20 after each step. The passed state is returned with
        /// its flags cleared, and the CommsOpen property is cleared as well.
        /// </summary>
        public virtual IReadModifyComms StopCommsResources(IReadModifyComms commState)
        {
            var rsp = new KlineHeader.responseMesssage();

            if (commState.SaveInitialised)
            {
                rsp = KLine.StartKlineSession(InterfaceComms, (byte)KlineSession.NormalSession, true);
                KLine.CheckForException(rsp);
                InterfaceComms.Wait(20);

                commState.SaveInitialised = false;
            }
                    
            KLine.StopTesterPresent();
            InterfaceComms.Wait(20);

            if (commState.CommsOpen)
            {
                rsp = KLine.FastStopKlineComms(InterfaceComms);
                KLine.CheckForException(rsp);
                InterfaceComms.Wait(20);

                commState.CommsOpen = false;
            }

            CommsOpen = false;

            return commState;
        }

        public virtual bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// 6000 is the argument to FastStartKlineComms. Tester present starts only on a successful
        /// start: Session1 for digital, Session2 for analogue, and none for a tacho that is
        /// neither.
        /// </summary>
        public KlineHeader.responseMesssage OpenComms()
        {
            var commState = new ReadModifyComms();
             
            KlineHeader.responseMesssage rsp = KLine.FastStartKlineComms(InterfaceComms, 6000);
            KLine.CheckForException(rsp);

            if (rsp.status)
            {
                if (TachoType.IsDigital)
                {
                    KLine.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.Session1);
                    // For Touchpro, after a wait of 50, a routine-control start for 0xf006 is sent
                    // with the four bytes 'E','F','A','S'. Its response replaces the one returned.
                    if (TachoType.TachoId == EnumSupportedTachographModel.Touchpro)
                    {
                        InterfaceComms.Wait(50);
                        var writeData = new[] { System.Convert.ToByte('E'), System.Convert.ToByte('F'), System.Convert.ToByte('A'), System.Convert.ToByte('S') };
                        rsp = KLine.RoutineControl(InterfaceComms, KlineMessage.KlineRoutineControlTypes.KlineRoutineControlTypeStart, 0xf006, writeData);
                    }
                }
                else if (TachoType.IsAnalogue)
                {
                    KLine.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.Session2);
                }

                commState.CommsOpen = true;
            }
            
            return rsp;
        }

        /// <summary>
        /// Returns at once when SaveInitialised is already set, so repeated calls do nothing. Comms
        /// are opened first only if they are not already open.
        /// </summary>
        public virtual void InitialiseCommsForSaving(IReadModifyComms commsState, IKLineFingerprint fingerprint)
        {
            var rsp = new KlineHeader.responseMesssage();

            if (commsState.SaveInitialised)
                return;

            if (!commsState.CommsOpen)
            {
                rsp = KLine.FastStartKlineComms(InterfaceComms, 6000);
                KLine.CheckForException(rsp);

                commsState.CommsOpen = true;
            }

            InterfaceComms.Wait(20);

            rsp = KLine.StartKlineSession(InterfaceComms, (byte)KlineSession.RoutineControlSessionOpen, true);
            KLine.CheckForException(rsp);
            InterfaceComms.Wait(20);

            // The security process receives an empty string as its last argument.
            rsp = KLine.SecurityProcess(InterfaceComms, TachoType.TachoNameId, string.Empty);
            KLine.CheckForException(rsp);
            InterfaceComms.Wait(20);

            // The fingerprint is written only for the names 2400, 2200 and 1324, or for any
            // digital tacho.
            if (TachoType.TachoNameId == "2400" || TachoType.TachoNameId == "2200" || TachoType.TachoNameId == "1324" || TachoType.IsDigital)
            {
                rsp = KLine.WriteFingerPrint(InterfaceComms, TachoType.TachoNameId, fingerprint);
                KLine.CheckForException(rsp);
            }

            InterfaceComms.Wait(20);

            // Set last, so StopCommsResources will return to the normal session only after every
            // step above has run.
            commsState.SaveInitialised = true;
        }
    }
}
