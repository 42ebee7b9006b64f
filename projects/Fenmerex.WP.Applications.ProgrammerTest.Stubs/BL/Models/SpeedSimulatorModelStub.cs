using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    ///  Model communicate with the digital tachograph. Its purpose is to read and modify read/modify parameters.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Export(typeof(ISpeedSimulatorModel))]
    public sealed class SpeedSimulatorModelStub : CommsDisposableObject, ISpeedSimulatorModel
    {
        /// <summary>
        /// The maximum speed is equal to 250 km/h
        /// </summary>
        private const Int32 MaxSpeed = 250;

        /// <summary>
        /// Store the precalculated speed minimum factor.
        /// </summary>
        private static readonly decimal SpeedMinimumFactor = 10384;

        /// <summary>
        /// The K line routine.
        /// </summary>
        private readonly IKLineMessageRoutines klineRoutine;

        /// <summary>
        /// The tacho type.
        /// </summary>
        private readonly ITachoType tachoType;

        /// <summary>
        /// The annexParameters.
        /// </summary>
        private readonly IFormatDisplayAnnex1bParameters annexParameters;

        /// <summary>
        /// The minimum speed.
        /// </summary>
        private volatile Int32 minimumSpeed;

        // #784527 - 1384 Make comms variable non-static for simulator model
        /// <summary>
        /// The communications instance.
        /// </summary>
        private IInterfaceComms comms;

        /// <summary>
        /// Programmer data provider reference.
        /// </summary>
        [SuppressMessage("StyleCop.Readability", "SA1401:FieldsMustBePrivate", Justification = "Stub should not be refactored - or required 1384 stub is removed.")]
        private IProgrammerDataProvider progDataProv = IoC.Get<IProgrammerDataProvider>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedSimulatorModelStub"/> class.
        /// </summary>
        /// <param name="klineRoutine">Reference to the klineRoutines.</param>
        /// <param name="tachoType">Current tacho type.</param>
        /// <param name="annexParameters">KLine parameters for additional 1b annex</param>
        public SpeedSimulatorModelStub(IKLineMessageRoutines klineRoutine, ITachoDataProvider tachoType, 
                                       IFormatDisplayAnnex1bParameters annexParameters)
        {
            this.klineRoutine = klineRoutine;

            comms = CommsAllocationManager.RequestComPort(this);
            this.tachoType = tachoType.GetTachoTypeFromDB();
            this.annexParameters = annexParameters;
      }

        /// <summary>
        /// Gets the Model title
        /// </summary>
        public String Title
        {
            get { return "SpeedSimulatorModel"; }
        }

        /// <summary>
        /// Gets the speed simulator minimum speed based on the kfactor.
        /// </summary>
        public Int32 MinimumSpeed
        {
            get
            {
                return minimumSpeed;
            }
        }

        /// <summary>
        /// Gets the Speed simulator maximum speed, which is 250 Km/h
        /// </summary>
        public Int32 MaximumSpeed
        {
            get
            {
                return MaxSpeed;                
            }
        }

        /// <summary>
        /// Gets the maximum kfactor for the current tacho type
        /// </summary>
        public Int32 KFactorMax
        {
            get
            {
                return tachoType.KFactorMax;
            }
        }

        /// <summary>
        /// Gets the minimum kfactor for the current tacho type
        /// </summary>
        public Int32 KFactorMin
        {
            get
            {
                return tachoType.KFactorMin;
            }
        }

        /// <summary>
        /// Gets the initial values; the stub reads nothing.
        /// </summary>
        public void GetInitialValues()
        {
        }

        /// <summary>
        /// Gets the initial kfactor value from the DB
        /// </summary>
        /// <returns>An unsigned short value for the Kfactor</returns>
        private UInt16 GetInitialKFactor()
        {
            // HCT2; //DT5(#220179 - Added code for Kline tachos to call to "Parameter Set" and get kfactor)
            UInt16 kfactor = 0;
            if ((tachoType.KLine == true) && (tachoType.TachoId != EnumSupportedTachographModel.DTCO_1381))
            {
                // The DTCO_1381 model is excluded from the K-Line path and falls through to the
                // branches below.
                kfactor = annexParameters.FormatKfactor(comms, tachoType.TachoNameId);
            }
            else
            {
                
                if (tachoType.TachoId == EnumSupportedTachographModel.FENMEREX_EGK100_1381rev5 ||
                    tachoType.TachoId == EnumSupportedTachographModel.FENMEREX_SE5000_1319) // #866004 K1319 support
                {   //This if statement for the first time will take a few seconds as it has to get the parameter ready and return the kfactor
                    IReadModifyDataProvider readModifyDataProvider = null;
                    List<ReadModify> readModifyParam = null;

                    if (tachoType.TachoId == EnumSupportedTachographModel.FENMEREX_EGK100_1381rev5)
                    {
                        readModifyDataProvider = new Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders.ReadModifyEgk100DataProvider(tachoType, comms);
                    }
                    else
                    {
                        readModifyDataProvider = new Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders.ReadModifyK1319DataProvider(tachoType, comms);
                    }

                    readModifyParam = readModifyDataProvider.GetAllReadModifyParameters();

                    foreach (ReadModify indvReadModifyParam in readModifyParam)
                    {
                        if (indvReadModifyParam.Type == Common.XCut.Enum.ReadModifyParameterType.KFactorMinimum)
                        {
                            // If several parameters have the KFactorMinimum type, the last one
                            // wins. A missing one leaves kfactor at 0, and a non-numeric value
                            // makes UInt16.Parse throw.
                            kfactor = UInt16.Parse(indvReadModifyParam.Value);
                        }
                    }
                }
                else
                {
                    // #432474 K1381 support. Get the KFactor from the database.
                    ushort? kfactorQuery = progDataProv.GetCurrentKFactor();

                    // With no stored k-factor, the tacho minimum is used. The value is then
                    // clamped to the range KFactorMin to KFactorMax.
                    kfactor = kfactorQuery ?? (ushort)KFactorMin;

                    if (kfactor < KFactorMin)
                    {
                        kfactor = (ushort)KFactorMin;
                    }
                    else
                    if (kfactor > KFactorMax)
                    {
                        kfactor = (ushort)KFactorMax;
                    }
                }
            }

            // If kfactor is 0, RoundUpMinSpeed throws a DivideByZeroException. That can happen
            // when the K-Line format or read/modify paths return 0.
            minimumSpeed = RoundUpMinSpeed(kfactor);
            return kfactor;
        }

        /// <summary>
        /// Round up minimum speed.
        /// </summary>
        /// <param name="kfactor">The k-factor to update with.</param>
        /// <returns>The updated minimum speed.</returns>
        private static Int32 RoundUpMinSpeed(UInt16 kfactor)
        {
            // The division is done in decimal and the result is rounded up, so the minimum speed
            // is never below the exact quotient.
            decimal minSpeed = SpeedMinimumFactor / kfactor;
            minSpeed = Math.Ceiling(minSpeed);
            return Convert.ToInt32(minSpeed);
        }

        /// <summary>
        /// Checks given kfactor is in valid range or not.
        /// </summary>
        /// <param name="kfactor">Kfactor to be compared.</param>
        /// <returns>True if kfactor is in range else return false</returns>
        public Boolean KFactorInRange(Int32 kfactor)
        {
            return (kfactor >= KFactorMin) && (kfactor <= KFactorMax);
        }

        /// <summary>
        /// Checks given speed is in valid range or not.
        /// </summary>
        /// <param name="speed">Kfactor to be compared.</param>
        /// <returns>True if speed is in range else return false</returns>
        public Boolean SpeedInRange(Int32 speed)
        {
            // The range is inclusive at both ends. MinimumSpeed stays 0 until GetInitialKFactor
            // has run, so until then any speed from 0 to 250 counts as in range.
            return (speed >= MinimumSpeed) && (speed <= MaximumSpeed);
        }

        /// <summary>
        /// Starting the simulator speed for given speed and kFactor.
        /// </summary>
        /// <param name="speed">The indicated speed.</param>
        /// <param name="kFactor">The kfactor.</param>
        public void StartTest(Byte speed, UInt16 kFactor)
        {
        }

        /// <summary>
        /// Stopping the speed simulator when screen closes.
        /// </summary>
        public void StopTest()
        {
        }

        /// <summary>
        /// Starting the speed simulator for given speed and kFactor.
        /// </summary>
        /// <param name="speed">The indicated speed.</param>
        /// <param name="kFactor">The kfactor.</param>
        public void StartSpeed(Byte speed, UInt16 kFactor)
        {
        }

        /// <summary>
        /// Cleanup method for Speed Simulator.
        /// </summary>
        public void StopSpeed()
        {
        }

        /// <summary>
        /// Cleanup method for Speed Simulator.
        /// </summary>
        public void CleanUp()
        {
            // Start a noncritical task to dispose the simulator object.
            // #475997 Don't call the base dispose from here - enough to call the overloaded Dispose() - which is a wrapper.
            Task.Factory.StartNew(() => { Dispose(); } );
        }

        /// <summary>
        /// Dispose of all managed objects - calls method in the base class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Need to dispose managed items here.")]
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Dispose all unmanaged objects.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
