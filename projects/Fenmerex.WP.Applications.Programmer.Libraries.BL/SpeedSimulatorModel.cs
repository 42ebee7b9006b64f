/*
 * Runs a speed simulation on a tachograph over a comms port taken from the allocation manager and
 * shared with a SpeedDataProvider. GetInitialValues must run first: it initialises the K-Line link
 * if needed, then reads the k-factor, sets the minimum speed and publishes a KFactorMessage. Start
 * and stop calls are passed to the speed provider. CleanUp runs the provider's cleanup and then
 * disposes this model on a background task. The provider releases the comms port, not this class.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using SyleliaExceptions = Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public sealed class SpeedSimulatorModel : CommsDisposableObject, ISpeedSimulatorModel
    {
        /// <summary>
        /// The upper bound checked by SpeedInRange and returned by MaximumSpeed.
        /// </summary>
        private const int MaxSpeed = 250;
        /// <summary>
        /// The numerator in the minimum speed formula, divided by the k-factor in RoundUpMinSpeed.
        /// </summary>
        private const decimal SpeedMinimumFactor = (decimal)10384;

        private readonly IKLineMessageRoutines klineRoutine;
        private readonly ITachoType tachoType;
        private readonly IFormatDisplayAnnex1bParameters annexParameters;

        /// <summary>
        /// Volatile because GetInitialKFactor may write it on a worker thread while the UI thread
        /// reads it.
        /// </summary>
        private volatile int minimumSpeed;
        /// <summary>
        /// Set when K-Line initialisation fails. CleanUp passes it to the provider so
        /// de-initialisation can be skipped.
        /// </summary>
        private volatile bool kLineInitialisationFailed;
        private IInterfaceComms comms;
        private SpeedDataProvider speedProvider;

        public SpeedSimulatorModel(IKLineMessageRoutines klineRoutine, ITachoDataProvider tachoType,
            IFormatDisplayAnnex1bParameters annexParameters
            )
        {
            // Used only for the k-factor fallback branch in GetInitialKFactor.
            progDataProv = IoC.Get<IProgrammerDataProvider>(); 

            kLineInitialisationFailed = false;
            this.klineRoutine = klineRoutine;

            // Request comms from comms resource manager. Will wait in-case we need to wait for another object to release its resource.
            comms = CommsAllocationManager.RequestComPort(this);
      
            // Get ExtendedTacho details
            this.tachoType = tachoType.GetTachoTypeFromDB();

            // Used only for the K-Line, non-2400 path of GetInitialKFactor.
            this.annexParameters = annexParameters;

            //Share the interface across the two providers
            speedProvider = new SpeedDataProvider(ref comms, this.tachoType, this.klineRoutine);
        }

        private IProgrammerDataProvider progDataProv;

        public string Title
        {
            get { return "SpeedSimulatorModel"; }
        }

        public int MinimumSpeed
        {
            get { return minimumSpeed; }
        }

        public int MaximumSpeed
        {
            get { return MaxSpeed; }
        }

        /// <summary>
        /// Taken from the tacho type read at construction. These bounds drive the clamping below
        /// and KFactorInRange.
        /// </summary>
        public int KFactorMax
        {
            get
            {
                return tachoType.KFactorMax;
            }
        }

        public int KFactorMin
        {
            get
            {
                return tachoType.KFactorMin;
            }
        }

        /// <summary>
        /// K-Line initialisation must succeed before the k-factor is read. If it fails, an
        /// exception is thrown and the minimum speed stays 0.
        /// </summary>
        public void GetInitialValues()
        {
            // Skipped for non-K-Line tachos and when the routine reports it is already
            // initialised.
            if (tachoType.KLine && !klineRoutine.IsInitialised)
            {
                KlineHeader.responseMesssage ret = klineRoutine.InitiateComms(comms, KlineMessage.KlineIoControlTypes.HALF_DUPLEX);

                if (!ret.status)
                {
                    // Update flag so we do not try to de-initialise Kline during Cancel.
                    kLineInitialisationFailed = true;

                    // Check internal message response for error
                    // Now determine the type of problem that occured
                    EnumErrorCode errorCode = klineRoutine.DetermineKlineResponseError(ret, true);

                    // Carries the error code worked out from the K-Line response, tagged with the
                    // tacho id.
                    throw new SyleliaExceptions.SyleliaCommunicationException("Error initialising comms", errorCode,
                                                                      new SyleliaExceptions.SyleliaAppExtendedExceptionInfo
                                                                          {
                                                                              TachoType = tachoType.TachoId
                                                                          });
                }
            }
            //----------------------
            // Obtain the initial K factor.
            //----------------------
            GetInitialKFactor();
        }

        private ushort GetInitialKFactor()
        {
            ushort kfactor = 0;
            if (tachoType.KLine && tachoType.TachoId != EnumSupportedTachographModel.TYPE_2400)
            {
                kfactor = annexParameters.FormatKfactor(comms,tachoType.TachoNameId);
            }
            else
            {
                if ((tachoType.TachoId == EnumSupportedTachographModel.TYPE_EGK100) ||
                                (tachoType.TachoId == EnumSupportedTachographModel.TYPE_1319))
                {
                    IReadModifyDataProvider readModifyDataProvider = null;

                    if (tachoType.TachoId == EnumSupportedTachographModel.TYPE_EGK100)
                    {
                        readModifyDataProvider = new ReadModifyEgk100DataProvider(tachoType, comms);
                    }
                    else
                    {
                        readModifyDataProvider = new ReadModifyK1319DataProvider(tachoType, comms);
                    }

                    // If several parameters are of type K_FACTOR, the last one wins. If there is
                    // none, kfactor stays 0.
                    var readModifyParams = readModifyDataProvider.GetAllReadModifyParameters();

                    foreach (ReadModify param in readModifyParams)
                    {
                        if (param.Type == ReadModifyParameterType.K_FACTOR)
                        {
                            // UInt16.Parse throws on a non-numeric or out-of-range value, which
                            // propagates to the caller of GetInitialValues.
                            kfactor = UInt16.Parse(param.Value);
                        }
                    }
                }
                else
                {
                    // A null result means no current value, and the minimum is used instead.
                    ushort? value = this.progDataProv.GetCurrentKFactor();

                    // Clamped into the tacho's range. For example, with a hypothetical KFactorMin
                    // of 1000, a stored 500 becomes 1000.
                    kfactor = value ?? (ushort)KFactorMin;

                    // Limit the K value between MIN and MAX 
                    if (kfactor < KFactorMin)
                    {
                        kfactor = (ushort)KFactorMin;
                    }
                    else if (kfactor > KFactorMax)
                    {
                        kfactor = (ushort)KFactorMax;
                    }
                }
            }
            // The minimum speed is set before the message is published, so listeners and
            // SpeedInRange see the same value.
            minimumSpeed = RoundUpMinSpeed(kfactor);

            EA.Publish(new KFactorMessage(kfactor, minimumSpeed));

            return kfactor;
        }

        /// <summary>
        /// Round up the value to the nearest whole integer (when using formula 10384/k factor)
        /// Ex.   40.54567 => 41
        ///       40.00000 => 40
        /// </summary>
        /// <param name="kfactor"></param>
        /// <returns></returns>
        private static int RoundUpMinSpeed(ushort kfactor)
        {
            /* { PR5401 } Corrections to rounding up/down of speed vehicle calculations. */

            decimal minSpeed = SpeedMinimumFactor / kfactor;
            //Round up 
            minSpeed = Math.Ceiling(minSpeed);
            // Worked example: a k-factor of 256 gives 10384 / 256 = 40.5625, which rounds up to
            // 41, while 10384 gives exactly 1. A k-factor of 0 throws DivideByZeroException.
            return Convert.ToInt32(minSpeed);
        }

        public bool KFactorInRange(int kfactor)
        {
            // Both bounds are inclusive and come from the tacho type.
            return (kfactor >= KFactorMin && kfactor <= KFactorMax);
        }

        public bool SpeedInRange(int speed)
        {
            // MinimumSpeed is 0 until GetInitialValues has read the k-factor, so early calls accept
            // any speed from 0 to 250.
            return (speed >= MinimumSpeed && speed <= MaximumSpeed);
        }

        public void StartTest(byte speed, ushort kFactor)
        {
            // The speed provider does the work on the shared comms port; no range check is made
            // here.
            speedProvider.StartTest(speed, kFactor);
        }

        public void StopTest()
        {
            speedProvider.StopTest();
        }

        public void StartSpeed(byte speed, ushort kFactor)
        {
            speedProvider.StartSpeed(speed, kFactor);
        }

        public void StopSpeed()
        {
            speedProvider.StopSpeed();
        }

        public void CleanUp()
        {
            // Starts on a thread-pool task and returns at once. The provider's cleanup runs first,
            // then this model is disposed on that thread.
            Task CleanUpTask = Task.Factory.StartNew(() =>
                    {
                        speedProvider.CleanUp(kLineInitialisationFailed);

                        Dispose();
                    });
        }

        #region DisposableObject implementation

        /// <summary>
        /// Nothing is released here, because the speed provider holds and releases the comms port.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            /* comms released in the dataProvider */

            //call base implementation
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            //nothing to dispose
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
