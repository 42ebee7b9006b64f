using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using System;
using System.Linq;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using System.Diagnostics;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Adds the Portuguese test flow to the base rolling-road model. Comms are opened only when the
    /// test starts, and the L and W factors arrive from the comms helper through events.
    /// </summary>
    public class FenmerexRollingRoadPortugueseModel : FenmerexRollingRoadModel, WP.Applications.Programmer.BL.Interfaces.Models.IFenmerexRollingRoadPortugueseModel
    {
        #region Protected Fields

        /// <summary>
        /// Access to the settings data provider 
        /// </summary>
        private ISettingsDataProvider mySettingsDataProvider;

        /// <summary>
        /// Access to the comms helper
        /// </summary>
        private IFenmerexRollingRoadPortugueseModelCommsHelper myPortugueseCommsHelper;
        #endregion Protected Fields
        #region Properties

        /// <summary>
        /// Access to the DataProvider for this model.
        /// </summary>
        protected ISettingsDataProvider DataProvider
        {
            get { return mySettingsDataProvider; }
            set { mySettingsDataProvider = value; }
        }

        /// <summary>
        /// Access to the comms helper
        /// </summary>
        protected IFenmerexRollingRoadPortugueseModelCommsHelper CommsHelper
        {
            get { return myPortugueseCommsHelper; }
            set { myPortugueseCommsHelper = value; }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructs a new instance of <see cref="FenmerexRollingRoadPortugueseModel"/>
        /// </summary>
        /// <param name="dataProvider">A valid reference to a <see cref="ISettingsDataProvider"/></param>
        /// <param name="commsHelper">The valid communications helper for this model.</param>
        public FenmerexRollingRoadPortugueseModel(ISettingsDataProvider dataProvider, IFenmerexRollingRoadPortugueseModelCommsHelper commsHelper, WP.Applications.Programmer.BL.Interfaces.Models.IDILHandlerModel dilHelper, double lFactorCorrectionFactor)
            : base(dataProvider, commsHelper as IFenmerexRollingRoadModelCommsHelper, dilHelper, lFactorCorrectionFactor)
        {
            // The same helper object also goes to the base as
            // IFenmerexRollingRoadModelCommsHelper, so both views share one connection. If the
            // cast yields null, the base receives null while this class still uses the helper.
            CommsHelper = commsHelper;
            DataProvider = dataProvider;

            // A null commsHelper throws here. The handlers are never unsubscribed in this class.
            CommsHelper.LFactorCalculated += myCommsHelper_LFactorCalculated;
            CommsHelper.WFactorCalculated += myCommsHelper_WFactorCalculated; 
        }
        #endregion Contructors

        #region Public methods

        /// <summary>
        /// Starts the test 
        /// </summary>
        public void StartFenmerexRollingRoadPortugueseTest()
        {
            // Issue with the 2400 and this feature. Do not open comms when we arrive.
            // Only open comms when test has begun. 
            // We also need to put it in the running state here
            myState = WP.Applications.Programmer.BL.Interfaces.Models.Enum.EnumRollingRoadFenmerexState.Running;

            // The state is assigned just above, so this check cannot fail as written.
            if (myState != WP.Applications.Programmer.BL.Interfaces.Models.Enum.EnumRollingRoadFenmerexState.Running)
            {
                throw new InvalidOperationException("Attempting to StartFenmerexRollingRoadTestSpeed when Model not in correct state.");
            }
            // The K factor is truncated to uint, and 0.0 is passed for the third argument.
            CommsHelper.StartFenmerexRollingRoadPortugueseTest(myThreadStates, (uint)myDataProvider.CurrentRollingRoadKFactor, 0.0 , myDataProvider);
        }
        #endregion Public methods

        #region Event Handlers
        /// <summary>
        /// Handles the WFactorCalculated event from the comms helper.
        /// Used to raise a CaliburnMicro message for the final test view and the test
        /// </summary>
        internal void myCommsHelper_WFactorCalculated(object sender, WP.Common.XCut.EventArgs.PulseCountEventArgs e)
        {
            Trace.WriteLine("[Test] Publishing W Factor message");
            // The test counts as finished only when the W factor arrives, so the L factor must
            // come before it to be included.
            myState = WP.Applications.Programmer.BL.Interfaces.Models.Enum.EnumRollingRoadFenmerexState.TestFinished;
            myWFactor = e.PulseCount;
            Trace.WriteLine("[Test] - myWFactor" + myWFactor);
            EA.Publish(new RollingRoadWFactorCalculatedMessage(myWFactor));
        }


        /// <summary>
        /// Handles the LFactorCalculated event from the comms helper.
        /// Used to raise a CaliburnMicro message for the final test view and the test
        /// </summary>
        internal void myCommsHelper_LFactorCalculated(object sender, WP.Common.XCut.EventArgs.PulseCountEventArgs e)
        {
            Trace.WriteLine("[Test] myCommsHelper_LFactorCalculated");
            // Truncated to 16 bits, so a pulse count above 65535 wraps.
            myLFactor = (ushort)e.PulseCount;
            EA.Publish(new RollingRoadLFactorCalculatedMessage(myLFactor, true));
        }
        #endregion Event Handlers

        #region Commands
        /// <summary>
        /// Updates the state of comms helper
        /// </summary>
        /// <param name="myStates">The status</param>
        public void UpdateCustomStates(Common.XCut.ThreadManager.ThreadStates myStates)
        {
            // The states are stored even without a helper, and are picked up when the test starts.
            myThreadStates = myStates;
            if (CommsHelper != null)
                CommsHelper.UpdateState(myThreadStates);
        }

        /// <summary>
        /// Get the currect tyreCorrectionFactor
        /// </summary>
        /// <returns></returns>
        public string GetTyreCorrectionFactor()
        {
            return DataProvider.WorkshopSettings.TyreCorrectionFactor;
        }

        /// <summary>
        /// Sets WFactor
        /// </summary>
        public void SetWFactor(int wfactor)
        {
            myWFactor = wfactor;
        }

        /// <summary>
        /// Sets the LFactor
        /// </summary>
        public void SetCorrectedLFactor(ushort lFactor)
        {
            myLFactor = lFactor;
        }
        #endregion Commands

        #region Protected Methods
        /// <summary>
        /// Dispose of managed objects
        /// </summary>
        protected void DisposeOfManagedObjects()
        {
            Trace.WriteLine("[Test] FenmerexRollingRoadPortugueseModel DisposeOfManagedObjects- CommsHelper" + CommsHelper);
            // Disposes the helper that the base also holds, before the base's own cleanup runs.
            CommsHelper.Dispose();
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Dispose of unmanaged objects
        /// </summary>
        protected void DisposeOfUnmanagedObjects()
        {
            Trace.WriteLine("[Test] FenmerexRollingRoadPortugueseModel DisposeOfUnmanagedObjects- CommsHelper" + CommsHelper); 
            base.DisposeOfUnmanagedObjects();
        }
        #endregion Protected Methods
    }
}
