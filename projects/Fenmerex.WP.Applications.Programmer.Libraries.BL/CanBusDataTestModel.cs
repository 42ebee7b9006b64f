/*
 * Drives a CAN bus data test screen. RequestCanBusData asks the provider for data and marks comms
 * as active. GenerateContext reads the reply and parses it into a single TachoAgnosticCanBusData
 * that is kept and returned on each success. The tacho type is read from the database once, in the
 * constructor, and is used for the title. CloseInterfaceComms disposes the provider and clears
 * CommsState.
 */
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class CanBusDataTestModel : DisposableObject, ICanBusDataTestModel
    {
        private readonly ICanBusTestDataProvider _canBusDataProvider;

        /// <summary>
        /// Built again on each read from the tacho name id and a resource string.
        /// </summary>
        public string Title
        {
            get { return GetTitle(); }
        }

        /// <summary>
        /// Loaded once in the constructor and not refreshed afterwards.
        /// </summary>
        private readonly ITachoType _tachoType = null;

        public ITachoType TachoType
        {
            get { return _tachoType; }
        }

        private readonly ITachoDataProvider _tachoDataProvider;
        /// <summary>
        /// Set true by RequestCanBusData and false by CloseInterfaceComms.
        /// </summary>
        private bool _commsState;

        public bool CommsState
        {
            get { return _commsState; }
            set { _commsState = value; }
        }

        #region COPIED FROM WizardSFDU_G2Read_GetSISOKScreen

        /// <summary>
        /// One instance is reused. Because the parser only overwrites fields carried by the
        /// received frames, values from earlier calls persist, and each successful call returns
        /// this same object.
        /// </summary>
        private TachoAgnosticCanBusData _data = new TachoAgnosticCanBusData();

        #endregion

        /// <summary>
        /// Arguments are not checked. A null tachoDataProvider fails at GetTachoTypeFromDB below; a
        /// null test provider fails on first use.
        /// </summary>
        public CanBusDataTestModel(ITachoDataProvider tachoDataProvider, ICanBusTestDataProvider canBusTestDataProvider)
        {
            _canBusDataProvider = canBusTestDataProvider;
            _tachoDataProvider = tachoDataProvider;

            _tachoType = _tachoDataProvider.GetTachoTypeFromDB();
        }

        private string GetTitle()
        {
            // The resource text is appended to the format string, so the result is the tacho name,
            // a space, then the resource text.
            return string.Format("{0} " + WPResources.CANBUSDATA, _tachoType.TachoNameId);
        }

        /// <summary>
        /// Generate context information
        /// Use this data to send it to the view to display.
        /// </summary>
        /// <remarks>The returned data can be used by the screen as is</remarks>
        /// <returns> templated information for the data - simple object casting is required to
        /// then access the information
        /// </returns>
        public TachoAgnosticCanBusData GenerateContext(CancellationTokenSource canellationToken)
        {
            if (

                canellationToken.IsCancellationRequested)
                return null;

            var recData = _canBusDataProvider.GetCanBusData(canellationToken);
            // Read straight after GetCanBusData so it reflects that call.
            var hasTimedOut = _canBusDataProvider.TimeoutState;


            // Cancellation is checked before the read, after it and again before parsing; a
            // cancelled call returns null rather than partly updated data.
            if (

                canellationToken.IsCancellationRequested)
                return null;

            if (recData != null)
            {
                if (!hasTimedOut)
                {
                    //data from tacho

                    if (

                        canellationToken.IsCancellationRequested)
                        return null;


                    CanBusDataParser.Parse(recData, ref _data, canellationToken);

                    return _data;
                }
            }
            // Null covers cancellation, no data and timeout alike; the caller cannot tell them
            // apart.
            return null;
        }

        public void RequestCanBusData(CancellationTokenSource cancellationToken)
        {
            _canBusDataProvider.RequestCanBusData(cancellationToken);
            CommsState = true;
        }


        public void CanBusPowerEnable()
        {
            Trace.WriteLine("CanBusDataTestModel - CanBusPowerEnable()");
            _canBusDataProvider.CanBusPowerEnable();
        }

        public void CanBusPowerDisable()
        {
            Trace.WriteLine("CanBusDataTestModel - CanBusPowerDisable()");
            _canBusDataProvider.CanBusPowerDisable();
        }

        public void StopCommsResources()
        {
            // Only closes the provider; unlike the DSRC model, it does not dispose this model.
            CloseInterfaceComms();
        }


        #region HELPER METHODS

        public void CloseInterfaceComms()
        {
            _canBusDataProvider.Dispose();
            CommsState = false;
        }

        #endregion
    }
}
