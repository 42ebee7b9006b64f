/*
 * Drives a CAN DSRC data test screen. GenerateContext sets up receive filters, reads and parses
 * broadcast data, then sends a series of diagnostic requests and parses each reply. Every result
 * is merged into one reused TachoAgnosticCanDsrcData. The settings provider supplies the tacho
 * name id. The request number and the DcCanMessage value used by the request loop are stored on
 * the DSRC provider. StopCommsResources disposes both the provider and this model.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class CanDsrcDataTestModel : DisposableObject, ICanDsrcDataTestModel
    {
        private readonly ICanDsrcTestDataProvider _canDsrcDataProvider;
        private readonly Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider _tachoDataProvider;

        /// <summary>
        /// Copied once in the constructor for the title, whereas TachoNameId reads the provider on
        /// each access, so the two can differ if the current tacho changes.
        /// </summary>
        private readonly string _tachoType = string.Empty;

        public string Title
        {
            get { return GetTitle(); }
        }

        public string TachoNameId
        {
            get { return _tachoDataProvider.CurrentTacographTachoNameId; }
        }

        private  bool _commsState;

        public bool CommsState
        {
            get { return _commsState; }
            set { _commsState = value; }
        }

        #region COPIED FROM WizardSFDU_G2Read_GetSISOKScreen

        /// <summary>
        /// Reused across calls and updated by ref, so parsed values accumulate from call to call.
        /// </summary>
        private TachoAgnosticCanDsrcData _dsrcData = new TachoAgnosticCanDsrcData();

        #endregion

        public CanDsrcDataTestModel(Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider tachoDataProvider, ICanDsrcTestDataProvider canDsrcTestDataProvider)
        {
            // Both providers are required; a null throws before any field is set.
            if (canDsrcTestDataProvider == null)
            {
                throw new ArgumentNullException("canDsrcTestDataProvider",
                    "CanDsrcDataTestModel::Constructor() : ICanDsrcTestDataProvider is null");
            }

            if (tachoDataProvider == null)
            {
                throw new ArgumentNullException("tachoDataProvider",
                    "CanDsrcDataTestModel::Constructor() : ISettingsDataProvider is null");
            }
            _canDsrcDataProvider = canDsrcTestDataProvider;
            _tachoDataProvider = tachoDataProvider;

            _tachoType = _tachoDataProvider.CurrentTacographTachoNameId;
        }

        private string GetTitle()
        {
            return string.Format("{0} " + WPResources.CANDSRCDATA, _tachoType);
        }

        /// <summary>
        /// Generate context information
        /// Use this data to send it to the view to display.
        /// </summary>
        /// <remarks>The returned data can be used by the screen as is</remarks>
        /// <returns> templated information for the data - simple object casting is required to
        /// then access the information
        /// </returns>
        public TachoAgnosticCanDsrcData GenerateContext(CancellationTokenSource cancellationToken)
        {
            // This method checks cancellation only here; later steps are simply passed the token.
            if (

                cancellationToken.IsCancellationRequested)
                return null;

            //Set up CAN DSRC filters to receive the specified set of Messages
            var filerVal = _canDsrcDataProvider.SetUpCanDsrcFilters500(cancellationToken);
            // A result of 1 retries with the 250 filters, and another 1 goes back to 500. A result
            // of 2 at the end returns null before any read. Any other value, including a third 1,
            // continues.
            if (filerVal == 1)
            {
                filerVal = _canDsrcDataProvider.SetUpCanDsrcFilters250(cancellationToken);
                if (filerVal == 1)
                {
                    filerVal = _canDsrcDataProvider.SetUpCanDsrcFilters500(cancellationToken);
                }
            }
            if (filerVal == 2) return null;


            // True is passed for these two broadcast reads; the diagnostic loop passes false.
            var canDsrcRecData = true;
            var recDataCanBusData =
                _canDsrcDataProvider.GetCanDsrcData(canDsrcRecData, cancellationToken);
            // Parses only when data arrived without a timeout.
            if (recDataCanBusData != null && !_canDsrcDataProvider.TimeoutState)
            {
                CanDsrcDataParser.Parse(recDataCanBusData, ref _dsrcData, cancellationToken);
            }

            // After a failed read the filters switch to 250; after a successful one they stay put,
            // and the next read repeats on the same bus.
            if (recDataCanBusData == null || _canDsrcDataProvider.TimeoutState)
            {
                // no data, try the 250KB CAN bus
                filerVal = _canDsrcDataProvider.SetUpCanDsrcFilters250(cancellationToken);
            }

            // This second read always happens, and its result is merged into the same object.
            canDsrcRecData = true;
            recDataCanBusData =
                _canDsrcDataProvider.GetCanDsrcData(canDsrcRecData, cancellationToken);
            if (recDataCanBusData != null && !_canDsrcDataProvider.TimeoutState)
            {
                CanDsrcDataParser.Parse(recDataCanBusData, ref _dsrcData, cancellationToken);
            }

            //Specify whether to send the messages to the tacho
            canDsrcRecData = false;

            // The DcCanMessages found by parsing are handed to the provider, which uses them for
            // each diagnostic request below.
            _canDsrcDataProvider.DcCanMessage = _dsrcData.DcCanMessages;

            //Collect info for Tacho A/V Area
            _canDsrcDataProvider.MessageNumber = 0;
            // Sends requests 0 through 9, with a read and parse after each one.
            do
            {
                _canDsrcDataProvider.TxCanDsrcDiagRequest(_canDsrcDataProvider.MessageNumber,
                    _canDsrcDataProvider.DcCanMessage, cancellationToken);

                recDataCanBusData =
                    _canDsrcDataProvider.GetCanDsrcData(canDsrcRecData, cancellationToken);
                if (recDataCanBusData != null && !_canDsrcDataProvider.TimeoutState)
                {
                    CanDsrcDataParser.Parse(recDataCanBusData, ref _dsrcData, cancellationToken);
                }

                _canDsrcDataProvider.MessageNumber++;

                // After requests 5 to 9 the number is 6 to 10, so request 0x0A is also sent five
                // times. That makes 15 requests in all.
                if ((_canDsrcDataProvider.MessageNumber >= 6) &&
                    (_canDsrcDataProvider.MessageNumber <= 10))
                {
                    _canDsrcDataProvider.TxCanDsrcDiagRequest(0x0A,
                        _canDsrcDataProvider.DcCanMessage, cancellationToken);

                    recDataCanBusData =
                         _canDsrcDataProvider.GetCanDsrcData(canDsrcRecData, cancellationToken);
                    if (recDataCanBusData != null && !_canDsrcDataProvider.TimeoutState)
                    {
                        CanDsrcDataParser.Parse(recDataCanBusData, ref _dsrcData,
                            cancellationToken);
                    }
                }

            } while ((_canDsrcDataProvider.MessageNumber < 0x0A));

            // Returned even when every read timed out; it then holds only values from earlier
            // calls. Null comes only from cancellation or filter result 2.
            return _dsrcData;
        }

        public void CanBusPowerEnable()
        {
            Trace.WriteLine("CanBusDataTestModel - CanBusPowerEnable()");
            _canDsrcDataProvider.CanBusPowerEnable();
        }

        public void CanBusPowerDisable()
        {
            Trace.WriteLine("CanBusDataTestModel - CanBusPowerDisable()");
            _canDsrcDataProvider.CanBusPowerDisable();
        }

        public void StopCommsResources()
        {
            Trace.WriteLine("[CanDsrcDataTestModel][StopCommsResources]");
            CloseInterfaceComms();
            // Also disposes this model, unlike StopCommsResources in CanBusDataTestModel.
            Dispose();
        }

        #region HELPER METHODS

        public void CloseInterfaceComms()
        {
            // Disposes the provider while the field keeps its reference; CommsState is cleared.
            _canDsrcDataProvider.Dispose();
            CommsState = false;
        }
        #endregion
    }
}
