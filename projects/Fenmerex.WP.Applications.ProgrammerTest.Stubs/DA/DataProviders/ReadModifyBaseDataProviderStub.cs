/*
 * Base stub for the read-modify data provider contract. It holds the interface link, the tacho
 * type and its own K-line routines, and it runs the connection lifecycle. OpenComms starts the
 * line and tester present, InitialiseCommsForSaving adds the session, security and fingerprint
 * steps, and StopCommsResources undoes only the steps that the flags in the passed
 * IReadModifyComms mark as done. The group read and save members throw NotImplementedException.
 * Single RDI reads and writes are passed to a newly built base provider.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class ReadModifyBaseDataProviderStub : IReadModifyDataProvider
    {
        #region Constants
        protected const byte Analogue_RDI_Response = 123;
        protected const byte Digital_RDI_Response = 110;
        #endregion

        #region Properties
        protected readonly IInterfaceComms InterfaceComms;
        /// <summary>
        /// Created in the constructor rather than passed in, so every K-line call made by this stub
        /// goes through this one instance.
        /// </summary>
        protected readonly IKLineMessageRoutines KLine;
        private ITachoType tachoType;

        public ITachoType TachoType
        {
            get { return tachoType; }
            set { tachoType = value; }
        }

        private bool commsOpen;

        public bool CommsOpen
        {
            get { return commsOpen; }
            set { commsOpen = value; }
        }
        #endregion

        #region Constructor

        public ReadModifyBaseDataProviderStub(IInterfaceComms interfaceComms, ITachoType tachoType)
        {
            TachoType = tachoType;
            InterfaceComms = interfaceComms;
            KLine = new KLineMessageRoutines();
        }
        #endregion

        #region User Defined Methods
        /// <summary>
        /// Session 4 is started only when SaveInitialised is set, and the line is stopped only when
        /// CommsOpen is set. Tester present is always stopped. The same commState object is
        /// returned with its flags cleared, and this stub's own CommsOpen property is cleared as
        /// well.
        /// </summary>
        public virtual IReadModifyComms StopCommsResources(IReadModifyComms commState)
        {
            KlineHeader.responseMesssage result;
            result = default(KlineHeader.responseMesssage);
            if (commState.SaveInitialised)
            {
                result = KLine.StartKlineSession(InterfaceComms, 4, true);
                KLine.CheckForException(result);
                InterfaceComms.Wait(20);
                commState.SaveInitialised = false;
            }

            KLine.StopTesterPresent();
            InterfaceComms.Wait(20);
            if (commState.CommsOpen)
            {
                result = KLine.FastStopKlineComms(InterfaceComms);
                KLine.CheckForException(result);
                InterfaceComms.Wait(20);
                commState.CommsOpen = false;
            }
            CommsOpen = false;
            return commState;
        }

        /// <summary>
        /// Tester present starts only when the start reply's status is true, in Digital or Analog
        /// mode to match the tacho type. If the tacho is neither, no tester present is started, and
        /// the start reply is returned either way.
        /// </summary>
        public KlineHeader.responseMesssage OpenComms()
        {
            ReadModifyComms commState = new ReadModifyComms();
            KlineHeader.responseMesssage result = KLine.FastStartKlineComms(InterfaceComms, 6000);
            KLine.CheckForException(result);

            if (result.status)
            {
                if (TachoType.IsDigital)
                {
                    KLine.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.Digital);
                }
                else if (TachoType.IsAnalogue)
                {
                    KLine.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.Analog);
                }

                commState.CommsOpen = true;
            }
            return result;

        }

        /// <summary>
        /// Returns at once if SaveInitialised is already set. The steps then run in order with 20
        /// ms pauses: open the line if needed, start session 2, run the security process, and write
        /// the fingerprint. SaveInitialised is set only at the end, so if any check throws, the
        /// next call starts again from the session step.
        /// </summary>
        public virtual void InitialiseCommsForSaving(IReadModifyComms commsState, IKLineFingerprint fingerprint)
        {
            KlineHeader.responseMesssage result;
            result = default(KlineHeader.responseMesssage);
            if (commsState.SaveInitialised) return;

            if(!commsState.CommsOpen)
            {
                result = KLine.FastStartKlineComms(InterfaceComms, 6000);
                KLine.CheckForException(result);
                commsState.CommsOpen = true;
            }

            InterfaceComms.Wait(20);

            result = KLine.StartKlineSession(InterfaceComms, 2, true);
            KLine.CheckForException(result);

            InterfaceComms.Wait(20);

            result = KLine.SecurityProcess(InterfaceComms, TachoType.TachoNameId, "");
            KLine.CheckForException(result);

            InterfaceComms.Wait(20);
            // The fingerprint is written for digital tachos and for the two listed name ids. Other
            // tachos skip this step.
            if (TachoType.TachoNameId == "2400" || TachoType.TachoNameId == "1324" || TachoType.IsDigital)
            {
                result = KLine.WriteFingerPrint(InterfaceComms, tachoType.TachoNameId, fingerprint);
                KLine.CheckForException(result);
            }

            InterfaceComms.Wait(20);

            commsState.SaveInitialised = true;
        }

        // The group providers override what their group reads and saves; like the DA's base, this one answers none.
        public virtual List<ReadModify> GetAllReadModifyParameters() { throw new NotImplementedException(); }

        public virtual ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType) { throw new NotImplementedException(); }

        public virtual EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type) { throw new NotImplementedException(); }

        public virtual bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams) { throw new NotImplementedException(); }

        public virtual bool SaveReadModifyParams(List<ReadModify> readModifyParams) { throw new NotImplementedException(); }

        /// <summary>
        /// Stops only tester present. The session and the line stay as they are, and commsState is
        /// returned unchanged.
        /// </summary>
        public virtual IReadModifyComms StopTesterPresent(IReadModifyComms commsState)
        {
            KLine.StopTesterPresent();
            InterfaceComms.Wait(20);
            return commsState;
        }

        /// <summary>
        /// Single RDIs are read and written as the DA's base provider does, over this provider's interface.
        /// </summary>
        public virtual byte[] GetSingleRDI(IReadModifyComms commsState, ushort rdi, bool secure = false)
        {
            // A new base provider is built on every call from this stub's interface and tacho
            // type. Only commsState carries state from one RDI call to the next.
            return new ReadModifyBaseDataProvider(InterfaceComms, TachoType).GetSingleRDI(commsState, rdi, secure);
        }

        public virtual void SetSingleRDI(IReadModifyComms commsState, ushort rdi, byte[] value)
        {
            new ReadModifyBaseDataProvider(InterfaceComms, TachoType).SetSingleRDI(commsState, rdi, value);
        }

        #endregion


        #region Properties

        private IReadModifyComms commState;

        public IReadModifyComms CommsState
        {
            get { return commState; }
            set { commState = value; }
        }

        private int mIndexOfLastEditedSubParameter;

        public int IndexOfLastEditedSubParameter
        {
            get { return mIndexOfLastEditedSubParameter; }
            set { mIndexOfLastEditedSubParameter = value; }
        }
        #endregion
    }
}
