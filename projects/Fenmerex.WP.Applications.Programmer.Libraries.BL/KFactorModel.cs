/*
 * Runs a K-factor test through a comms helper and turns the pulse count it reports into a K-factor
 * that can be stored. StartKFactorTest asks the helper to begin and moves the state to Testing.
 * When the helper raises TestCompleted, the handler marks the test passed and derives the
 * K-factor: through the DIL helper when the current tachograph has DIL switches, otherwise from
 * the raw pulse count. It then raises StateChanged. StoreCalculatedKFactor writes the current
 * value through a provider taken from the IoC container, and ResetState puts the state back to
 * NotSet and the K-factor to -1.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.ThreadManager;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class KFactorModel : DisposableObject, IKFactorModel
    {
        /// <summary>
        /// Length in seconds of the window the pulses are counted over; only CalculatePulsesPerRev
        /// uses it.
        /// </summary>
        private const double TestDuration = 3.0; // seconds

        private ISettingsDataProvider myDataProvider;
        private IKFactorModelCommsHelper myCommsHelper;
        private IDILHandlerModel myDilHelper;
        private EnumKFactorState myState;
        private int myKFactor;

        public event EventHandler StateChanged;
        public ICountryType Locale { get; private set; }

        /// <summary>
        /// All three dependencies are required and are checked before any field is assigned. The
        /// constructor subscribes to TestCompleted and reads Locale once, so a later change of
        /// country in the data provider is not reflected here.
        /// </summary>
        public KFactorModel(ISettingsDataProvider dataProvider, IKFactorModelCommsHelper commsHelper, IDILHandlerModel dilHelper)
        {
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }

            if (commsHelper == null)
            {
                throw new ArgumentNullException("commsHelper");
            }

            if (dilHelper == null)
            {
                throw new ArgumentNullException("dilHelper");
            }

            myDataProvider = dataProvider;
            myCommsHelper = commsHelper;
            myDilHelper = dilHelper;

            ResetState();

            myCommsHelper.TestCompleted += myCommsHelper_TestCompleted;
            Locale = myDataProvider.CurrentCountry;
        }

        public EnumKFactorState CurrentState
        {
            get { return myState; }
        }

        public int KFactor
        {
            get { return myKFactor; }
        }

        public void StartKFactorTest()
        {
            // The helper is started before the state becomes Testing, so if the start call throws,
            // the state keeps its previous value.
            myCommsHelper.StartKFactorTest(null);
            myState = EnumKFactorState.Testing;
        }

        /// <summary>
        /// Worked example: 300 pulses at 100 rpm gives 300 / (100 * 3.0 / 60) = 60.0 pulses per
        /// revolution.
        /// </summary>
        internal static double CalculatePulsesPerRev(int pulseCount, int testRpm)
        {
            if (pulseCount < 0)
            {
                throw new ArgumentOutOfRangeException("pulseCount");
            }

            if (testRpm < 0)
            {
                throw new ArgumentOutOfRangeException("testRpm");
            }

            if (testRpm == 0) { return 0.0; } // Can't divide by zero

            // Holds the revolutions turned during the TestDuration window rather than per minute:
            // 120 rpm over 3.0 s gives 6.0.
            double revPerMinute = testRpm * TestDuration / 60.0;
            double pulsesPerRev = pulseCount / revPerMinute;
            return pulsesPerRev;
        }

        void myCommsHelper_TestCompleted(object sender, PulseCountEventArgs e)
        {
            // Every completed test is marked as a pass; the handler makes no check on the pulse
            // count.
            myState = EnumKFactorState.TestCompletedPass;
            if (myDataProvider.CurrentTachographHasDilSwitches)
            {
                var dilInfo = myDilHelper.DILcalculate(myDataProvider, e.PulseCount, false);
                // The int cast drops any fractional part of the KFactor that DILcalculate returns.
                myKFactor = (int)dilInfo.KFactor;
            }
            else
            {
                myKFactor = e.PulseCount;
            }
            OnStateChanged(EventArgs.Empty);
        }


        private void OnStateChanged(EventArgs e)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null reference.
            EventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void ResetState()
        {
            myState = EnumKFactorState.NotSet;
            myKFactor = -1;
        }

        public int StoreCalculatedKFactor()
        {
            // Resolves IProgrammerDataProvider from the IoC container on each call, passes the
            // K-factor narrowed to ushort, and returns that provider's result unchanged.
            return IoC.Get<IProgrammerDataProvider>().SetCurrentKFactor((ushort)myKFactor);
        }

        /// <summary>
        /// Dispose of any disposable, managed data, opened resources or any IDisposable object
        /// To be overloaded to add additional managed code to the dispose protocol for derived classes
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Dispose of any unmanaged resources that were allocated.
        /// To be overloaded to add additional unmanaged code to the dispose protocol for derived classes
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            // The comms helper is disposed in the unmanaged step, before the base class runs its
            // own unmanaged disposal.
            myCommsHelper.Dispose();
            base.DisposeOfUnmanagedObjects();
        }
    }
}
