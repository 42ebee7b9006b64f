using System;
using System.Collections.Generic;
using SA = Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum.EnumFixedDistance2State;
using Caliburn.Micro;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.Annex1bDataDefinitions;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
	/// <summary>
	/// Runs a fixed distance (FD2) test over a measured track, calculating the WFactor and KFactor from the pulses captured at both track points.
	/// </summary>
	public class FixedDistance2Model : DisposableObject, IFixedDistance2Model, IFixedDistanceControllerModel
	{
		/// <summary>1km == 1000m.
		/// </summary>
		private const int KilometreInMetres = 1000;

		#region Member Fields

		/// <summary>An instance of <see cref="ISettingsDataProvider"/>.
		/// </summary>
		protected ISettingsDataProvider myDataProvider;
		/// <summary>An instance of IFixedDistance2ModelCommsHelper.
		/// </summary>
		protected IFixedDistance2ModelCommsHelper myCommsHelper;

		/// <summary>An instance of IDILHandlerModel.
		/// </summary>
		private IDILHandlerModel myDilHelper;
		/// <summary>Tachograph country id.
		/// </summary>
		private EnumSupportedCountry myCurrentCountryId;
		/// <summary>Tachograph language id.
		/// </summary>
		private EnumSupportedLanguage myCurrentLanguageId;
		/// <summary>Tachograph language culture code.
		/// </summary>
		private string myCurrentLanguageCultureCode;

		/// <summary>Test tachograph state.
		/// </summary>
		private EnumFixedDistance2State myState = EnumFixedDistance2State.Default;
		/// <summary>Total number of runs to complete the FD2 test.
		/// </summary>
		private int myNumberOfRuns;
		/// <summary>Track length in metres.
		/// </summary>
		private int myTrackLength;
		/// <summary>Current run.
		/// </summary>
		private byte myCurrentRun;
		/// <summary>Current direction the test is running, if true it should be reversed.
		/// </summary>
		private bool myReverseFlag;
		/// <summary>Collection of FixedDistance2RunMetrics.
		/// </summary>
		private System.Collections.Generic.List<FixedDistance2RunMetric> myRunMetrics;
		/// <summary>Existing WFactor in the Tachograph.
		/// </summary>
		private int myExistingWFactor;
		/// <summary>The averaged WFactor recorded in the test.
		/// </summary>
		protected int myAverageWFactor;
		/// <summary>The calculated K-Factor, using the averaged WFactor.
		/// </summary>
		protected int myCalculatedKFactor;
		/// <summary>The DIL switches setting.
		/// </summary>
		private bool[] mySwitchSettings;

		/// <summary>Run tolerance to determine if test aborts.
		/// </summary>
		private double myRunTolerance;

		/// <summary>Event handler.
		/// </summary>
		public event EventHandler StateChanged;

		/// <summary>
		/// The capture thread states track the start-of-test and end-of-test launch counts, in that
		/// order.
		/// </summary>
		private ThreadStates myPulseCaptureThreadStates = new ThreadStates(new List<Int32>() { (Int32)EnumLaunchCountType.StartOfTest, (Int32)EnumLaunchCountType.EndOfTest });

		#endregion

		#region Constructors

		/// <summary>Default constructor.
		/// </summary>
		/// <param name="dataProvider">An instance of <see cref="ISettingsDataProvider"/>.</param>
		/// <param name="commsHelper">An instance of <see cref="IFixedDistance2ModelCommsHelper"/></param>
		/// <param name="dilHelper">An instance of <see cref="IDILHandlerModel"/>.</param>
		/// <exception cref="ArgumentNullException"><paramref name="dataProvider"/> is null.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="commsHelper"/> is null.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="dilHelper"/> is null.</exception>
		public FixedDistance2Model(ISettingsDataProvider dataProvider, IFixedDistance2ModelCommsHelper commsHelper, IDILHandlerModel dilHelper)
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

			// The handlers are attached after ResetState, so myRunMetrics exists before any pulse
			// can arrive.
			myCommsHelper.Point1SensorPulseReceived += new EventHandler<SensorPulseEventArgs>(myCommsHelper_Point1SensorPulseReceived);
			myCommsHelper.Point2SensorPulseReceived += new EventHandler<SensorPulseEventArgs>(myCommsHelper_Point2SensorPulseReceived);

			myCommsHelper.SetPhotocellToFDMode();
		}

		#endregion

		#region Properties

		/// <summary>Track length in metres.
		/// </summary>
		public int TrackLength
		{
			get { return myTrackLength; }
		}

		/// <summary>Run tolerance to determine if test aborts.
		/// </summary>
		public double RunTolerance
		{
			get { return myRunTolerance; }
		}

		/// <summary>Tachograph language culture code.
		/// </summary>
		public string CurrentLanguageCultureCode
		{
			get { return myCurrentLanguageCultureCode; }
		}

		/// <summary>Current direction the test is running, if true it should be reversed.
		/// </summary>
		public bool SwapPoints
		{
			get { return myReverseFlag; }
		}

		/// <summary>Test tachograph state.
		/// </summary>
		public EnumFixedDistance2State CurrentState
		{
			get { return myState; }
		}

		/// <summary>Collection of WFactors recorded throughout the run.
		/// </summary>
		public System.Collections.Generic.List<Int32> WFactors
		{
			get
			{
				System.Collections.Generic.List<Int32> tempWFactors = new System.Collections.Generic.List<Int32>();
				foreach (FixedDistance2RunMetric fixedDistance2RunMetric in myRunMetrics)
				{
					tempWFactors.Add(fixedDistance2RunMetric.WFactor);
				}
				return tempWFactors;
			}
		}

		/// <summary>Current run.
		/// </summary>
		public int CurrentRun
		{
			get { return myCurrentRun; }
		}

		/// <summary>If true the current tachograph has DIL switches.
		/// </summary>
		public bool CurrentTachographHasDilSwitches
		{
			get { return myDataProvider.CurrentTachographHasDilSwitches; }
		}

		/// <summary>If true the current tachograph can be updated.
		/// </summary>
		public bool CurrentTachographCanBeUpdated
		{
			get
			{
				// The model-01-1313 exclusion overrides every condition before it, even radio
				// style.
				return (myDataProvider.CurrentTachographIsRadioStyle ||
					myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.FENMEREX_MODEL_03_1318 ||
					myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.FENMEREX_SE405 ||
					CurrentTachographIsM1N1) && myDataProvider.CurrentTacographTachoId != EnumSupportedTachographModel.FENMEREX_MODEL_01_1313;
			}
		}

		/// <summary>If true the current tachograph can be updated with a WFactor.
		/// </summary>
		public bool CurrentTachographCanBeUpdatedWithWFactor
		{
			get { return myDataProvider.CurrentTachographIsRadioStyle || CurrentTachographIsM1N1; }
		}

		/// <summary>If true the current tachograph can be updated with a KFactor.
		/// </summary>
		public bool CurrentTachographCanBeUpdatedWithKFactor
		{
			get
			{
				return !(myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.FENMEREX_MODEL_05_1323 ||
					myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.FENMEREX_MODEL_01_1314 ||
					myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.FENMEREX_SE5000_EXPORT_MODE ||
					myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.FENMEREX_MODEL_02_1319 ||
					myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.QUARIREX_ANALOGUE ||
					CurrentTachographIsM1N1);
			}
		}

		/// <summary>If true the current tachograph is model M1 or N1.
		/// </summary>
		public bool CurrentTachographIsM1N1
		{
			get { return myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.QUARIREX_1387_M1; }
		}

		/// <summary>Minimum accepted WFactor.
		/// </summary>
		public int MinWFactor
		{
			get { return myDataProvider.CurrentTacograph.WFactorMin; }
		}

		/// <summary>Maximum accepted WFactor.
		/// </summary>
		public int MaxWFactor
		{
			get { return myDataProvider.CurrentTacograph.WFactorMax; }
		}

		#endregion

		#region IFDMethodModel Members

		/// <summary>Notify the model that the user has confirmed to stop the test.
		/// </summary>
		public void StopStepCompleted()
		{
			switch (myState)
			{
				case SA.StopStep:
					{
						// The run counter moves on only after the user confirms the stop, so
						// metrics for run N are always written at index N by the pulse handlers.
						myCurrentRun++;
						// After the last run the counter returns to 0 and the state becomes
						// Completed, the state every result getter requires.
						if (myCurrentRun == myNumberOfRuns)
						{
							myState = SA.Completed;
							myCurrentRun = 0;
						}
						else
						{
							// Poland runs every test in the same direction
							if (myCurrentCountryId != EnumSupportedCountry.POLAND)
							{
								// The direction flips on each run, so runs go back and forth
								// across the track unless the country is Poland.
								myReverseFlag = !myReverseFlag;
							}
							
							myState = SA.Testing;
							// The next capture starts only after the state is Testing, so the
							// Point1 event that follows moves it to ReadyToContinue.
							StartSensorPulseAndWPulseCapture();
						}
					}
					break;

				default:
					{
						throw new InvalidOperationException("Attempting to StopStepCompleted when Model not in correct state.");
					}
			}

			OnStateChanged(new EventArgs());
		}

		/// <summary>Sets the existing WFactor. Used when country type is Poland.
		/// </summary>
		/// <param name="existingWFactor">Existing WFactor.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="existingWFactor"/> is less then MinWFactor.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="existingWFactor"/> is greater then MaxWFactor.</exception>
		public void SetExistingWFactor(int existingWFactor)
		{
			// An existing WFactor is accepted only in the Default state, which ResetState sets
			// only for DefinedAndCompare. Setting it moves the test on to Testing.
			if (myState != SA.Default)
			{
				throw new InvalidOperationException("Attempting to SetExistingWFactor when Model not in correct state.");
			}
			if (((existingWFactor < MinWFactor) || (existingWFactor > MaxWFactor)))
			{
				throw new ArgumentOutOfRangeException("existingWFactor");
			}

			myExistingWFactor = existingWFactor;
			myState = SA.Testing;
		}

		/// <summary>Gets the averaged WFactor recorded during the FD2 test converted to a percentage difference between the upper and lower WFactor recorded.
		/// </summary>
		/// <returns>The averaged percentage error.</returns>
		/// <exception cref="InvalidOperationException">Raised if <see cref="CurrentState"/> is not <see cref="EnumFixedDistance2State.Completed"/>.</exception>
		/// <exception cref="OverflowException">Raised if value is outside acceptable parameters.</exception>
		/// <exception cref="ArgumentNullException">Raised if value is null.</exception>
		public float GetPercentageError()
		{
			if (myState != SA.Completed)
			{
				throw new InvalidOperationException("Attempting to GetPercentageError when Model not in correct state.");
			}

			return CalculatePercentageError(GetAveragedWFactor(), WFactors);
		}

		/// <summary>Gets the averaged WFactor recorded during the FD2 test.
		/// </summary>
		/// <returns>The averaged WFactor.</returns>
		/// <exception cref="InvalidOperationException">Raised if <see cref="CurrentState"/> is not <see cref="EnumFixedDistance2State.Completed"/>.</exception>
		/// <exception cref="OverflowException">Raised if value is outside acceptable parameters.</exception>
		/// <exception cref="ArgumentNullException">Raised if value is null.</exception>
		public int GetAveragedWFactor()
		{
			if (myState != SA.Completed)
			{
				throw new InvalidOperationException("Attempting to GetAveragedWFactor when Model not in correct state.");
			}
			// int.MinValue marks "not yet calculated", as set by ResetState. The average is worked
			// out once and cached, and every later call returns the same value.
			if (myAverageWFactor == int.MinValue)
			{
				myAverageWFactor = CalculateAverageWFactor(WFactors);
			}

			return myAverageWFactor;
		}

		/// <summary>Gets the WFactor recorded during the FD2 test.
		/// </summary>
		/// <returns>The WFactor.</returns>
		/// <exception cref="InvalidOperationException">Raised if <see cref="CurrentState"/> is not <see cref="EnumFixedDistance2State.Completed"/>.</exception>
		/// <exception cref="OverflowException">Raised if value is outside acceptable parameters.</exception>
		/// <exception cref="ArgumentNullException">Raised if value is null.</exception>
		public int GetWFactor(int value)
		{
			if (myState != SA.Completed)
			{
				throw new InvalidOperationException("Attempting to GetAveragedWFactor when Model not in correct state.");
			}

			// The index is zero-based by run. An index outside the run count throws
			// ArgumentOutOfRangeException.
			return WFactors[value];
		}

		/// <summary>Gets the calculated KFactor based on the averaged WFactor.
		/// </summary>
		/// <returns>The calculated KFactor.</returns>
		/// <exception cref="InvalidOperationException">Raised if <see cref="CurrentState"/> is not <see cref="EnumFixedDistance2State.Completed"/>.</exception>
		/// <exception cref="OverflowException">Raised if value is outside acceptable parameters.</exception>
		/// <exception cref="ArgumentNullException">Raised if value is null.</exception>
		public int GetCalculatedKFactor()
		{
			if (myState != SA.Completed)
			{
				throw new InvalidOperationException("Attempting to GetCalculatedKFactor when Model not in correct state.");
			}
			// This uses the same int.MinValue marker as the average. The KFactor and switch
			// settings are calculated together, so whichever of this method or
			// GetDilSwitchSettings runs first fills both.
			if (myCalculatedKFactor == int.MinValue)
			{
				if (myDataProvider.CurrentTachographHasDilSwitches)
				{
					IDILInformation dilInformation = myDilHelper.DILcalculate(myDataProvider, GetAveragedWFactor(), false);
					myCalculatedKFactor = (int)dilInformation.KFactor;
					mySwitchSettings = dilInformation.SwitchSetting;
				}
				else
				{
					// Without DIL switches, the KFactor is simply the averaged WFactor.
					myCalculatedKFactor = GetAveragedWFactor();
					mySwitchSettings = new bool[0];
				}
			}

			return myCalculatedKFactor;
		}

		/// <summary>Gets the difference percentage recorded during the FD2 test between the averaged WFactor and existing WFactor in the tachograph.
		/// </summary>
		/// <returns>The percentage difference.</returns>
		/// <exception cref="InvalidOperationException">Raised if <see cref="CurrentState"/> is not <see cref="EnumFixedDistance2State.Completed"/>.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="averageWFactor"/> is less then zero.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="existingWFactor"/> is less then zero.</exception>
		public double GetPercentageDifferenceError()
		{
			if (myState != SA.Completed)
			{
				throw new InvalidOperationException("Attempting to GetPercentageDifferenceError when Model not in correct state.");
			}

			return CalculatePercentageDifferenceError(GetAveragedWFactor(), GetExistingWFactor());
		}

		/// <summary>Gets the percentage difference of the FD2 test by comparing the lower and upper WFactor recorded.
		/// </summary>
		/// <returns>The percentage difference.</returns>
		/// <exception cref="InvalidOperationException">Raised if <see cref="CurrentState"/> is not <see cref="EnumFixedDistance2State.Completed"/>.</exception>
		/// <exception cref="ArgumentNullException">Raised if <paramref name="wFactors"/> is null.</exception>
		public double GetPercentageTestError()
		{
			if (myState != SA.Completed)
			{
				throw new InvalidOperationException("Attempting to GetPercentageDifferenceError when Model not in correct state.");
			}

			return CalculatePercentageTestError(WFactors);
		}

		/// <summary>Checks if any of the WFactors recorded during the FD2 test is out of tolerance.
		/// </summary>
		/// <returns>If true then one of the WFactors are over tolerance, otherwise false.</returns>
		/// <exception cref="InvalidOperationException">Raised if <see cref="CurrentState"/> is not <see cref="EnumFixedDistance2State.Completed"/>.</exception>
		/// <exception cref="ArgumentNullException">Raised if value is null.</exception>
		public bool IsWFactorOverTolerance()
		{
			if (myState != SA.Completed)
			{
				throw new InvalidOperationException("Attempting to Check IsWFactorOverTolerance when Model not in correct state.");
			}

			return CheckWFactorOverTolerance(WFactors, myRunTolerance);
		}

		/// <summary>Gets the WFactor found in the tachograph.
		/// </summary>
		public virtual void GetExistingWFactorFromTachograph()
		{
			myExistingWFactor = myCommsHelper.GetExistingWFactorFromTachograph(myDataProvider.CurrentTacograph);
			return;
		}

		/// <summary>Gets the WFactor found in the tachograph.
		/// </summary>
		/// <returns>The WFactor in the tachograph.</returns>
		/// <exception cref="InvalidOperationException">Raised if <see cref="CurrentState"/> is not <see cref="EnumFixedDistance2State.Completed"/>.</exception>
		public int GetExistingWFactor()
		{
			if (myState != SA.Completed)
			{
				throw new InvalidOperationException("Attempting to GetExistingWFactor when Model not in correct state.");
			}
			EnumFixedDistanceMethodType methodType = GetFixedDistanceMethodType();
			// An existing WFactor means something only in the two compare methods; the calibrate
			// methods never set it.
			if ((methodType != EnumFixedDistanceMethodType.RecordAndCompare) && (methodType != EnumFixedDistanceMethodType.DefinedAndCompare))
			{
				throw new InvalidOperationException("Attempting to GetExistingWFactor when the FixedDistanceMethodType does not support this functionality.");
			}

			return myExistingWFactor;
		}

		/// <summary>Gets the DIL switch settings.
		/// </summary>
		/// <returns>DIL switch settings.</returns>
		/// <exception cref="InvalidOperationException">Raised if <see cref="CurrentState"/> is not <see cref="EnumFixedDistance2State.Completed"/>.</exception>
		/// <exception cref="ArgumentNullException">Raised if value is null.</exception>
		public bool[] GetDilSwitchSettings()
		{
			if (myState != SA.Completed)
			{
				throw new InvalidOperationException("Attempting to GetDilSwitchSettings when Model not in correct state.");
			}
			// A null here means the switch settings have not yet been calculated. The DIL path
			// also caches the KFactor, so GetCalculatedKFactor will not recalculate it.
			if (mySwitchSettings == null)
			{
				if (myDataProvider.CurrentTachographHasDilSwitches)
				{
					IDILInformation dilInformation = myDilHelper.DILcalculate(myDataProvider, GetAveragedWFactor(), false);
					myCalculatedKFactor = (int)dilInformation.KFactor;
					mySwitchSettings = dilInformation.SwitchSetting;
				}
				else
				{
					mySwitchSettings = new bool[0];
				}
			}

			return mySwitchSettings;
		}

		#region Initialisation Of Countries

		public virtual void InitiateComms()
		{
			if (myDataProvider.CurrentTacographTachoId == EnumSupportedTachographModel.FENMEREX_SE5000)
			{
				EnumSupportedSensorPulsesPerRevType tachoSensorType = myDataProvider.CurrentSensorPulsesPerRev();
			}

			if (!myCommsHelper.InitiateComms(false))
			{
				throw new SyleliaCommunicationException(
					"Unable to start comms or set session type",
					EnumErrorCode.SnglCommsAppTachPrtcl,
					new SyleliaAppExtendedExceptionInfo() { TachoType = myDataProvider.CurrentTacographTachoId, Country = myDataProvider.CurrentCountryId, SupportingData = "Unable to get exact error code due to code abstraction" });
			}
		}

		public void StopCommsResources()
		{
			if (!myCommsHelper.StopCommsResources())
			{
				throw new SyleliaCommunicationException(
					"Unable to stop comms or set default session",
					EnumErrorCode.SnglCommsAppTachPrtcl,
					new SyleliaAppExtendedExceptionInfo() { TachoType = myDataProvider.CurrentTacographTachoId, Country = myDataProvider.CurrentCountryId, SupportingData = "Unable to get exact error code due to code abstraction" });
			}

			// The photocell goes back to idle only after comms have stopped cleanly; if that
			// fails, the exception is thrown first.
			myCommsHelper.SetPhotocellToIdleMode();
		}

		public void StartFixedDistance2Test()
		{
			StartSensorPulseAndWPulseCapture();
		}

		#endregion

		#region Actual Writing To Tachograph

		public virtual void SendResultsToTachograph()
		{
			ITachoType tacho = myDataProvider.CurrentTacograph;

			if (!myCommsHelper.InitiateComms(true))
			{
				throw new SyleliaCommunicationException(
					"Unable to start comms or set session type",
					EnumErrorCode.SnglCommsAppTachPrtcl,
					new SyleliaAppExtendedExceptionInfo() { TachoType = myDataProvider.CurrentTacographTachoId, Country = myDataProvider.CurrentCountryId, SupportingData = "Unable to get exact error code due to code abstraction" });
			}
			Boolean result = false;
			if (CurrentTachographCanBeUpdatedWithWFactor)
			{
				try
				{
					// This sends the value through the getter, so the average is calculated here
					// if it was never requested.
					result = myCommsHelper.SendWFactorToTachograph(tacho, GetAveragedWFactor());
				}
				catch (Exception exc)
				{
					// Comms are stopped before rethrowing, so the session is not left open. The
					// rethrow with "throw exc" resets the stack trace.
					myCommsHelper.StopCommsResources();
					throw exc;
				}
				// A false result also closes comms before it throws, just as the exception path
				// does.
				if (!result)
				{
					myCommsHelper.StopCommsResources();
					throw new SyleliaCommunicationException(
						"Unable to stop comms or set default session",
						EnumErrorCode.SnglCommsAppTachPrtcl,
						new SyleliaAppExtendedExceptionInfo() { TachoType = myDataProvider.CurrentTacographTachoId, Country = myDataProvider.CurrentCountryId, SupportingData = "Unable to get exact error code due to code abstraction" });
				}
			}

			if (CurrentTachographCanBeUpdatedWithKFactor)
			{
				try
				{
					// The KFactor is taken through its getter, which calculates it if it has not
					// been calculated yet.
					result = myCommsHelper.SendKFactorToTachograph(tacho, GetCalculatedKFactor());
				}
				catch (Exception exc)
				{
					myCommsHelper.StopCommsResources();
					throw exc;
				}
				if (!result)
				{
					myCommsHelper.StopCommsResources();
					throw new SyleliaCommunicationException(
						"Unable to stop comms or set default session",
						EnumErrorCode.SnglCommsAppTachPrtcl,
						new SyleliaAppExtendedExceptionInfo() { TachoType = myDataProvider.CurrentTacographTachoId, Country = myDataProvider.CurrentCountryId, SupportingData = "Unable to get exact error code due to code abstraction" });
				}
			}

			if (!myCommsHelper.StopCommsResources())
			{
				throw new SyleliaCommunicationException(
					"Unable to stop comms or set default session",
					EnumErrorCode.SnglCommsAppTachPrtcl,
					new SyleliaAppExtendedExceptionInfo() { TachoType = myDataProvider.CurrentTacographTachoId, Country = myDataProvider.CurrentCountryId, SupportingData = "Unable to get exact error code due to code abstraction" });
			}
		}

		public int StoreCalculatedKFactor()
		{
			// The cast to ushort keeps only the low 16 bits, so a KFactor outside 0 to 65535,
			// including the int.MinValue marker, wraps around.
			return IoC.Get<IProgrammerDataProvider>().SetCurrentKFactor((ushort)myCalculatedKFactor);
		}

		#endregion

		#endregion

		#region Calculation Methods

		/// <summary>Calculate the WFactor from the passed in data.
		/// </summary>
		/// <param name="wPulseWidthPoint1">WPulseWidth from point 1 in microseconds.</param>
		/// <param name="flexiPulseWidthPoint1">FlexiPulseWidth from point 1 in microseconds.</param>
		/// <param name="wPulseWidthPoint2">WPulseWidth from point 2 in microseconds.</param>
		/// <param name="flexiPulseWidthPoint2">FlexiPulseWidth from point 2 in microseconds.</param>
		/// <param name="wFactorPulseCountPoint2">Total number of WFactor pulses captured from point 2.</param>
		/// <param name="trackLength">Track length in metres.</param>
		/// <returns>The calculated WFactor.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="wPulseWidthPoint1"/> is less then zero.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="flexiPulseWidthPoint1"/> is less then zero.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="wPulseWidthPoint2"/> is less then zero.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="flexiPulseWidthPoint2"/> is less then zero.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="wFactorPulseCountPoint2"/> is less then zero.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="trackLength"/> is less then zero.</exception>
		internal static int CalculateWFactor(int wPulseWidthPoint1, int flexiPulseWidthPoint1, int wPulseWidthPoint2, int flexiPulseWidthPoint2, int wFactorPulseCountPoint2, int trackLength)
		{
			if (wPulseWidthPoint1 < 0)
			{
				throw new ArgumentOutOfRangeException("wPulseWidthPoint1");
			}
			if (flexiPulseWidthPoint1 < 0)
			{
				throw new ArgumentOutOfRangeException("flexiPulseWidthPoint1");
			}
			if (wPulseWidthPoint2 < 0)
			{
				throw new ArgumentOutOfRangeException("wPulseWidthPoint2");
			}
			if (flexiPulseWidthPoint2 < 0)
			{
				throw new ArgumentOutOfRangeException("flexiPulseWidthPoint2");
			}
			if (wFactorPulseCountPoint2 < 0)
			{
				throw new ArgumentOutOfRangeException("wFactorPulseCountPoint2");
			}
			if (trackLength < 0)
			{
				throw new ArgumentOutOfRangeException("trackLength");
			}

			// A zero track length or zero pulse count gives a WFactor of 0 and no division by
			// zero. A zero from here averages in with the other runs.
			if (trackLength == 0)
			{
				return 0;
			}
			if (wFactorPulseCountPoint2 == 0)
			{
				return 0;
			}

			float flexiPulseWidthPoint1Ratio = 0f;
			float flexiPulseWidthPoint2Ratio = 0f;
			// A zero pulse width leaves the ratio at 0, and a zero flexi width with a non-zero
			// pulse width counts as a whole pulse (1). The check on width also keeps the division
			// from dividing by zero.
			if (wPulseWidthPoint1 > 0)
			{
				flexiPulseWidthPoint1Ratio = 1f;
				if (flexiPulseWidthPoint1 > 0)
				{
					// At point 1 the fraction kept is what remains of the pulse after the flexi
					// part, so the ratio is one minus flexi over width. Example: width 400 µs and
					// flexi 100 µs give 0.75.
					flexiPulseWidthPoint1Ratio = 1f - ((float)flexiPulseWidthPoint1 / (float)wPulseWidthPoint1);
				}
			}
			if (wPulseWidthPoint2 > 0)
			{
				flexiPulseWidthPoint2Ratio = 1f;
				if (flexiPulseWidthPoint2 > 0)
				{
					// At point 2 the fraction kept is the flexi part itself, the opposite of point
					// 1. Example: width 400 µs and flexi 100 µs give 0.25.
					flexiPulseWidthPoint2Ratio = (float)flexiPulseWidthPoint2 / (float)wPulseWidthPoint2;
				}
			}

			// The two ratios add the partial pulse at each end to the whole count, less one for
			// the fencepost, then scale to pulses per kilometre. Example: count 400, ratio1 0.25,
			// ratio2 0.5 over a 400 m track gives (400 + 0.25 + 0.5 - 1) * 2.5 = 999.375, which
			// rounds to 999.
			float totalPulses = wFactorPulseCountPoint2 + flexiPulseWidthPoint1Ratio + flexiPulseWidthPoint2Ratio - 1;
			float result = (KilometreInMetres / (float)trackLength) * totalPulses;

			// The result rounds half away from zero, unlike the averaging and percentage methods,
			// which round half to even.
			return  (int)Math.Round(result, MidpointRounding.AwayFromZero);
		}

		/// <summary>Calculates the average WFactor.
		/// </summary>
		/// <param name="wFactors">WFactors to average.</param>
		/// <returns>The averaged WFactor.</returns>
		/// <exception cref="ArgumentNullException">Raised if <paramref name="wFactors"/> is null.</exception>
		internal static int CalculateAverageWFactor(System.Collections.Generic.List<int> wFactors)
		{
			if (wFactors == null)
			{
				throw new ArgumentNullException("wFactors");
			}
			if (wFactors.Count == 0)
			{
				return 0;
			}

			int total = 0;
			foreach (int wFactor in wFactors)
			{
				total += wFactor;
			}
			float averaged = (float)total / (float)wFactors.Count;
			// The midpoint rounds to even, so 999.5 becomes 1000 and 1000.5 becomes 1000. The int
			// total can overflow only if the sum of all runs goes beyond int.MaxValue.
			return (int)Math.Round(averaged, MidpointRounding.ToEven);
		}

		/// <summary>Calculate the percentage error.
		/// </summary>
		/// <param name="averageWFactor">Average WFactor to use for calculation.</param>
		/// <param name="wFactors">WFactors to use for calculation.</param>
		/// <returns>The percentage error.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="averageWFactor"/> is less then zero.</exception>
		/// <exception cref="ArgumentNullException">Raised if <paramref name="wFactors"/> is null.</exception>
		internal static int CalculatePercentageError(int averageWFactor, System.Collections.Generic.List<int> wFactors)
		{
			if (averageWFactor < 0)
			{
				throw new ArgumentOutOfRangeException("averageWFactor");
			}
			if (wFactors == null)
			{
				throw new ArgumentNullException("wFactors");
			}
			if (averageWFactor == 0)
			{
				return 0;
			}
			if (wFactors.Count == 0)
			{
				return 0;
			}

			// This sorts the caller's list in place. Here that list is a fresh copy from WFactors,
			// so the run metrics keep their order.
			wFactors.Sort();

			// After sorting, the spread is the largest value minus the smallest. Example: 990 and
			// 1010 with average 1000 give 2 percent.
			int wFactorDifference = Math.Abs(wFactors[0] - wFactors[wFactors.Count-1]);
			float result = ((float)wFactorDifference / (float)averageWFactor) * 100;
			return (int)Math.Round(result, MidpointRounding.ToEven);
		}

		/// <summary>Calculate the percentage difference between the 2 passed in WFactors.
		/// </summary>
		/// <param name="averageWFactor">Calculated WFactor from the FD2 test.</param>
		/// <param name="existingWFactor">WFactor found in the tachograph.</param>
		/// <returns>The percentage error.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="averageWFactor"/> is less then zero.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Raised if <paramref name="existingWFactor"/> is less then zero.</exception>
		internal static double CalculatePercentageDifferenceError(int averageWFactor, int existingWFactor)
		{
			if (averageWFactor < 0)
			{
				throw new ArgumentOutOfRangeException("averageWFactor");
			}
			if (existingWFactor < 0)
			{
				throw new ArgumentOutOfRangeException("existingWFactor");
			}

			if (averageWFactor == 0)
			{
				return 0;
			}

			int wFactorDifference = Math.Abs(averageWFactor - existingWFactor);
			float result = ((float)wFactorDifference / (float)averageWFactor) * 100;
			return result;
		}

		/// <summary>Calculate the percentage difference between the first 2 passed in WFactors.
		/// </summary>
		/// <param name="wFactors">WFactors recorded during the FD2 test.</param>
		/// <returns>The percentage error.</returns>
		/// <exception cref="ArgumentNullException">Raised if <paramref name="wFactors"/> is null.</exception>
		internal static double CalculatePercentageTestError(System.Collections.Generic.List<int> wFactors)
		{
			if (wFactors == null)
			{
				throw new ArgumentNullException("wFactors");
			}
			if (wFactors.Count == 0)
			{
				return 0;
			}

			float upperWFactor, wFactorDifference;
			// This compares only the first two runs, and an index of 1 needs at least two entries;
			// a single run throws. Whichever branch runs, the divisor is the smaller of the two
			// values, despite its name. Example: 1000 and 1020 give 20 / 1000 * 100 = 2.0.
			if (wFactors[0] > wFactors[1])
			{
				upperWFactor = wFactors[1];
				wFactorDifference = Math.Abs(wFactors[0] - wFactors[1]);
			}
			else
			{
				upperWFactor = wFactors[0];
				wFactorDifference = Math.Abs(wFactors[1] - wFactors[0]);
			}
				
			// If the smaller WFactor is 0, the float division gives infinity or NaN rather than
			// throwing.
			float result = ((float)wFactorDifference / (float)upperWFactor) * 100;
			return result;
		}

		/// <summary>Checks if any of the WFactors passed in are out of the passed in tolerance.
		/// </summary>
		/// <param name="wFactors">WFactors to check.</param>
		/// <param name="myFixedDistanceTolerance">Run tolerance.</param>
		/// <returns>If true then one of the WFactors are over tolerance, otherwise false.</returns>
		/// <exception cref="ArgumentNullException">Raised if <paramref name="wFactors"/> is null.</exception>
		internal static bool CheckWFactorOverTolerance(System.Collections.Generic.List<int> wFactors, double myFixedDistanceTolerance)
		{
			// There is no null check here, so a null list throws NullReferenceException rather
			// than ArgumentNullException.
			if (wFactors.Count == 0)
			{
				return false;
			}

			// Once sorted, each pair is measured against its lower member, so the widest pair
			// (lowest against highest) decides the result. Example: 990 and 1010 give 2.02
			// percent, which is over a tolerance of 2.0.
			wFactors.Sort();

			for (int i = 0; i < wFactors.Count; i++)
			{
				int wFactorDifference;
				float upperWFactor = wFactors[i];
				for (int j = i; j < wFactors.Count; j++)
				{
					wFactorDifference = Math.Abs(wFactors[i] - wFactors[j]);
					float rawRunToleranceValue = ((float)wFactorDifference / (float)upperWFactor) * 100;
					// Rounding to two decimals first means a value that only just passes the
					// tolerance in the raw float, such as 2.004 against 2.0, does not count as
					// over.
					double runToleranceValue = Math.Round(rawRunToleranceValue, 2);
					if (runToleranceValue > myFixedDistanceTolerance)
					{
						return true;
					}
				}

			}

			return false;
		}

		#endregion

		#region Private Implementation

		private void StartSensorPulseAndWPulseCapture()
		{
			myCommsHelper.StartSensorPulseAndWPulseCapture(myPulseCaptureThreadStates);
		}

		/// <summary>
		/// Records the pulse widths captured at point 1 and notifies that the run is under way.
		/// </summary>
		private void myCommsHelper_Point1SensorPulseReceived(object sender, SensorPulseEventArgs e)
		{
			// This indexes by the current run. A pulse arriving after Completed reset the run
			// counter to 0 would overwrite the first run's metric.
			FixedDistance2RunMetric metric = myRunMetrics[myCurrentRun];
			metric.WPulseWidthTimePoint1 = e.WPulseWidth;
			metric.FlexiPulseWidthTimePoint1 = e.FlexiPulseWidth;

			myState = SA.ReadyToContinue;
			
			OnStateChanged(new EventArgs());
		}

		/// <summary>Records the pulses captured at point 2 and calculates the WFactor of the current run.
		/// </summary>
		private void myCommsHelper_Point2SensorPulseReceived(object sender, SensorPulseEventArgs e)
		{
			FixedDistance2RunMetric metric = myRunMetrics[myCurrentRun];
			metric.WPulseWidthTimePoint2 = e.WPulseWidth;
			metric.FlexiPulseWidthTimePoint2 = e.FlexiPulseWidth;
			metric.WFactorPulseCountPoint2 = e.WFactorCount;

			// Bad pulse data is reported through the event aggregator, not thrown, because this
			// runs on the comms event thread. The state stays as it was, so the test does not move
			// on to StopStep.
			try
			{
				metric.WFactor = CalculateWFactor(metric.WPulseWidthTimePoint1, metric.FlexiPulseWidthTimePoint1, metric.WPulseWidthTimePoint2, metric.FlexiPulseWidthTimePoint2, metric.WFactorPulseCountPoint2, myTrackLength);
				myState = SA.StopStep;
				OnStateChanged(new EventArgs());
			}
			catch (ArgumentOutOfRangeException ex)
			{
				Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this, new SyleliaException("Argument out of range : " + ex.ParamName, ex, EnumErrorCode.NQPT_HyperI2CDataException, new SyleliaAppExtendedExceptionInfo() { Country = myDataProvider.CurrentCountryId, TachoType = myDataProvider.CurrentTacographTachoId })));
			}
		}

		/// <summary>Create a list of FixedDistance2RunMetric's. This allows for multiple metrics to be recorded.
		/// </summary>
		/// <returns>Collection of FixedDistance2RunMetrics.</returns>
		private System.Collections.Generic.List<FixedDistance2RunMetric> CreateMetrics()
		{
			System.Collections.Generic.List<FixedDistance2RunMetric> runData = new System.Collections.Generic.List<FixedDistance2RunMetric>();

			for (int i = 0; i < myNumberOfRuns; i++)
			{
				runData.Add(new FixedDistance2RunMetric());
			}

			return runData;
		}

		#endregion

		#region Event Methods

		/// <summary>Fires when the <see cref="StateChanged"/> event needs to be fired.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		private void OnStateChanged(EventArgs e)
		{
			if (StateChanged != null)
			{
				StateChanged(this, e);
			}
		}

		#endregion

		#region Public Methods

		private void ResetState()
		{
			// Run count, track length, country and tolerance are read once here. Later changes in
			// the data provider do not affect a test already in progress.
			myNumberOfRuns = myDataProvider.FixedDistance2NumberOfRuns;
			myTrackLength = myDataProvider.FixedDistanceTrackLength;
			myCurrentCountryId = myDataProvider.CurrentCountryId;
			myCurrentLanguageId = myDataProvider.CurrentLanguageId;
			myCurrentLanguageCultureCode = myDataProvider.CurrentLanguageCultureCode;
			myRunTolerance = myDataProvider.FixedDistanceRunTolerance;

			// Continue all other initialisation
			myCurrentRun = 0;
			myReverseFlag = false;
			myRunMetrics = CreateMetrics();
			myExistingWFactor = 0;
			// Both cached results start at int.MinValue, the "not calculated" marker the getters
			// check.
			myAverageWFactor = int.MinValue;
			myCalculatedKFactor = myAverageWFactor;

			switch (GetFixedDistanceMethodType())
			{
				case EnumFixedDistanceMethodType.RecordAndCalibrate:
				case EnumFixedDistanceMethodType.Standard:
					myState = SA.Testing;
					break;

				case EnumFixedDistanceMethodType.RecordAndCompare:
					myState = SA.Testing;
					break;

				case EnumFixedDistanceMethodType.DefinedAndCompare:
					myState = SA.Default;
					break;

				case EnumFixedDistanceMethodType.CalibrateFromRateTest:
					myState = SA.Testing;
					break;

				default:
					throw new InvalidOperationException("Unsupported EnumFixedDistanceMethodType.");
			}
		}

		/// <summary>Gets the supported test method type.
		/// </summary>
		/// <returns>The supported method type.</returns>
		public EnumFixedDistanceMethodType GetFixedDistanceMethodType()
		{
			// Poland uses a compare method: a radio-style tachograph has its WFactor read back,
			// and other tachographs have it entered through SetExistingWFactor.
			if (myCurrentCountryId == EnumSupportedCountry.POLAND)
			{
				if (myDataProvider.CurrentTachographIsRadioStyle)
				{
					return EnumFixedDistanceMethodType.RecordAndCompare;
				}
				else
				{
					return EnumFixedDistanceMethodType.DefinedAndCompare;
				}
			}
			if (myCurrentCountryId == EnumSupportedCountry.CC2010IA)
			{
				return EnumFixedDistanceMethodType.CalibrateFromRateTest;
			}

			return EnumFixedDistanceMethodType.RecordAndCalibrate;
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Dispose contents that are managed objects.
		/// </summary>
		protected override void DisposeOfManagedObjects()
		{
			// Free other managed objects that implement IDisposable only
			base.DisposeOfManagedObjects();
		}

		/// <summary>
		/// Disopse contents that are unmanaged objects.
		/// </summary>
		protected override void DisposeOfUnmanagedObjects()
		{
			// Free your own unmanaged resources here
			myCommsHelper.Dispose();

			// Call the appropriate methods to clean up unmanaged resources here.
			base.DisposeOfUnmanagedObjects();
		}

		#endregion
	}
}
