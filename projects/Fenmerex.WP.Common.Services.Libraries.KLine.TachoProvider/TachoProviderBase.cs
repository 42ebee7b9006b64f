using System;
using System.Collections.Generic;
using System.Diagnostics;
using Unity;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.Messages;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider
{
    public partial class TachoProviderBase : ITachoProviderBase
    {
        # region Private Fields

        private readonly IInterfaceComms boardComms;

        private IUnityContainer unity;

        #endregion

        # region Public Properties

        public ITachoDataProvider DB { get; private set; }

        public ITachoKLineProvider KLine { get; private set; }

        public ITachographInformation ConnectedTacho { get; private set; }

        #endregion

        /// <summary>
        /// TachoProviderBase Constructor
        /// Every tacho provider must take these parameters when the constructor is called. 
        /// If you want to create another contractor with different parameters, then feel free to add one, or override the default one.
        /// Using the other constructors may create issues with IoC requirements for this contractor.
        /// </summary>
        /// <param name="boardComms">KLine.BoardComms declare a contractor with this parameter to allow this object to do communications</param>
        /// <param name="connectedTacho">A reference to this tacho, so that anyone can get access to it using the IoC</param>
        /// <param name="db">DataProvider.Sqlsrv declare a contractor with this parameter type to allow the Db Operations in this object</param>
        /// <param name="kLine">KLine.TachoProvider declare a contractor with this parameter to allow tacho specific communications</param>
        public TachoProviderBase(
            IInterfaceComms boardComms,
            ITachographInformation connectedTacho,
            ITachoDataProvider db,
            ITachoKLineProvider kLine)
        {
            this.boardComms = boardComms;
            this.ConnectedTacho = connectedTacho;
            this.ConnectedTacho.TestFlag = "TachoProviderBaseInit";
            this.DB = db;
            this.KLine = kLine;
            // The container is pulled from the Caliburn.Micro IoC locator rather than injected, so
            // IoC must be configured before this type is constructed.
            this.unity = IoC.Get<IUnityContainer>();
        }

        # region Public Methods

        /// <summary>
        /// SetConnectedTachoObject tachoType identified via KLine, and retrieves tacho serial number
        /// </summary>
        /// <param name="tachoType">TachoType identified on the tacho</param>
        public void SetConnectedTachoInformation(ITachoType tachoType)
        {
            ITachographInformation newTachograpInfo = IoC.Get<ITachographInformation>();
            newTachograpInfo.ReInit(tachoType);

            // Now that the tachoType is known, we can fully initialise the TachoParamHelpers
            DB.TachoParameters.TachoParamHelpers = IoC.Get<ITachoParameterHelpers>();

            // Only the KLine identification and the mapper setup are guarded. Errors from the
            // database lookup below propagate without stopping the KLine resources.
            try
            {
                // This replaces the object built by ReInit above with the one read over KLine. The
                // ReInit result only serves to make the type known before TachoParamHelpers is
                // resolved.
                newTachograpInfo = this.KLine.GetConnectedTachoInformation(tachoType.TachoNameId);
                // The value list mapper needs the helpers resolved just above, so it runs only
                // after the tacho type is known.
                DB.TachoParameters.TachoParamHelpers.InitParameterSetValueListMapper();
            }
            catch (Exception ex)
            {
                // Shuts down the tacho read and the interface board link before rethrowing, so a
                // failed identification does not leave the serial link open. The bare throw keeps
                // the original stack trace.
                KLine.StopTachoReadAndIBComms();
                Trace.WriteLine("[ERROR][KLine.TachoProvider]TachoProviderBase.SetConnectedTachoInformation() : " + ex.Message);
                throw;
            }

            // The lookup takes the identified info by ref and may fill in or replace it. The
            // TachoId check below must therefore run after this call, against what the database
            // returned.
            if (DB.GetTachoVersionDbInformation(ref newTachograpInfo))
            {
                // check that the identified tacho tachoType matches the selected TachoTyp
                if (tachoType.TachoId != newTachograpInfo.TachoId)
                {
                    throw new SyleliaCommunicationException(
                        WPResources.TachographDoesNotMatchSelectedType,
                        EnumErrorCode.WrongTachoConnectedToInterface,
                        new SyleliaAppExtendedExceptionInfo { TachoType = tachoType.TachoId });
                }

                this.ConnectedTacho = newTachograpInfo;

                // Listeners receive the ConnectedTacho reference held by this provider.
                EA.Publish(new ConnectedTachoChangedMessage(this.ConnectedTacho));
            }
            else
            {
                Trace.WriteLine("DB Error: A database tacho version match could not be found for the connected tacho identification parameters.");
                throw new SyleliaException(
                    "DB Error: A database tacho version match could not be found for the connected tacho identification parameters.",
                    EnumErrorCode.NoFileEntry,
                    new SyleliaAppExtendedExceptionInfo());
            }
        }

        /// <summary>
        /// Method to check for a change in communications about the connected tacho via Kline identification methods
        /// When called this method will test to see if the tacho for the current tacho context has changed.
        /// </summary>
        public void CheckForConnectedTachoChange()
        {
            // The recorder is matched by both its name and its ECU serial number, so swapping in
            // another unit of the same type also counts as a change.
            if (!KLine.IdentifyConnectedTacho(this.ConnectedTacho.TachoName, this.ConnectedTacho.EcuSerialNumber))
            {
                // No tacho via KLine's [$1A][$13] command or [$1A][8F] command... 
                Trace.WriteLine("----------------------------------------------------------------------------");
                Trace.WriteLine("[ERROR]TachoProviderBase.CheckForConnectedTachoChange - Connected tacho could not be identified either by DetermineTachoType or by reading ECUSerialNo.");

                // for now display communications with tacho lost
                Trace.WriteLine("Communication with Tacho Lost KlineMessageError exception will be thrown.");
                Trace.WriteLine("----------------------------------------------------------------------------");
                // A failed identification is reported as lost communication, tagged with the
                // TachoId of the tacho held in context.
                throw new SyleliaCommunicationException(
                    WPResources.CommunicationWithTheTachographHasBeenLost,
                    EnumErrorCode.NoCommunicationBetweenInterfaceAndTacho,
                    new SyleliaAppExtendedExceptionInfo { TachoType = ConnectedTacho.TachoId });
            }
        }

        /// <summary>
        /// For the current connected tacho, communicate over the KLine, a parameterSet
        /// </summary>
        /// <param name="paramDataForKLineWrite"> List of parameters and data to write</param>
        /// <param name="connectedTachoChecked">Optional flag to indicate if connected tacho has been checked in the cycle (preventing a duplicate check)</param>
        public void KLineSendTachoParameterSet(IList<ITachoParameter> paramDataForKLineWrite, bool connectedTachoChecked = false)
        {
            // When the caller has already verified the recorder in this cycle, the identification
            // is skipped to avoid a second round trip over KLine.
            if (connectedTachoChecked == false)
            {
                this.CheckForConnectedTachoChange();
            }

            // Write full parameterSet to Tacho over KLine
            try
            {
                KLine.InitiateComms(true, false);
                // The version is looked up from non-persistent parameters, so the write does not
                // depend on a stored version id.
                KLine.Parameters.WriteParametersToTacho(
                    LookUpTachoVersionId.LookupVersionByNonPersistentParameters,
                    paramDataForKLineWrite, 
                    ConnectedTacho);
                // Comms resources are released on both the success and the failure path. Each
                // write opens and closes its own session.
                KLine.StopCommsResources();
            }
            catch (Exception ex)
            {
                KLine.StopCommsResources();
                Trace.WriteLine("[ERROR][KLine.TachoProvider]TachoProviderBase.KLineSendParameterSet() : " + ex.Message);
                throw;
            }
        }
       
        /// <summary>
        /// For the connected tacho, communicate over the KLine, for a parameter set
        /// </summary>
        /// <param name="connectedTachoChecked">Optional flag to indicate if connected tacho has been checked in the cycle (preventing a duplicate check)</param>
        /// <returns>list of tacho parameters</returns>
        public IList<ITachoParameter> KLineReadParameterSet(bool connectedTachoChecked = false)
        {
            if (connectedTachoChecked==false)
            {
                this.CheckForConnectedTachoChange();
            }

            // Create a tacho parameter set for the connected tacho
            // using update param values if required from the database, rather than read from the tacho
            var tachoParams = this.DB.TachoParameters.ReadParameterSetFromDb(ConnectedTacho, false);

            // Read all parameters from tacho
            try
            {
                KLine.InitiateComms(false, false);
                // The list is passed by ref, so the reader may fill or replace the instance
                // returned below.
                KLine.Parameters.ReadParametersFromTacho(ref tachoParams, ConnectedTacho);
                KLine.StopCommsResources();
            }
            catch (Exception ex)
            {
                // Releases the session before rethrowing, so a failed read does not hold the
                // serial link for the next call.
                KLine.StopCommsResources();
                Trace.WriteLine("[ERROR][KLine.TachoProvider]TachoProviderBase.KLineReadParameterSet() : " + ex.Message);
                throw;
            }

            return tachoParams;
        }

        /// <summary>
        /// Writes a provided a tacho parameter set to the database, 
        /// or if tacho version passed is less than one, writes nonPersistent parameters only
        /// </summary>
        /// <param name="tachoParams"></param>
        public void WriteParameterSetDataToDB(IList<ITachoParameter> tachoParams)
        {
            // The row is keyed by the tacho id, version id and ECU serial number of the tacho held
            // in context. The caller's parameters are not checked against that identity here.
            DB.TachoParameters.WriteParameterSetDataToDb(
                this.ConnectedTacho.TachoId,
                this.ConnectedTacho.TachoVersionId,
                this.ConnectedTacho.EcuSerialNumber,
                tachoParams,
                false);
        }

        #endregion
    }
}
