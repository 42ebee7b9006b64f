/*
 * Runs the French rolling-road L-factor wizard page. On activation it starts photocell wheel-mode
 * comms. It then offers either automatic L-factor calculation or manual keyboard entry of left and
 * right values, and it reacts to event-aggregator messages for state changes, speed readings and
 * calculated L-factors by switching the visibility and text properties bound to the view. The
 * shared IRollingRoadFrenchModel holds the test state and receives entered or calculated factors.
 * A valid calculation or an accepted mismatch sets CanNext, unsubscribes and publishes an
 * auto-advance message. On deactivation it records both factors in an XML calibration record and
 * disposes the model unless the page can move on or a keyboard entry is open.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
	/// <summary>
	/// Handles three message types; the handlers run only while the instance is subscribed to EA,
	/// which happens in the constructor and again after each keyboard entry.
	/// </summary>
	public sealed class RollingRoadFrenchAcceptLFactorViewModel : PageViewModel, IRollingRoadFrenchAcceptLFactorViewModel, IHandle<IRollingRoadFrenchStateMessage>, IHandle<IRollingRoadSpeedMessage>, IHandle<IRollingRoadLFactorCalculatedMessage>
	{
		/// <summary>
		/// Shared with the wizard's other rolling-road pages and disposed here only when the page
		/// is left without advancing.
		/// </summary>
		private readonly IRollingRoadFrenchModel _model;
		/// <summary>
		/// True from opening a keyboard sub-wizard until its Enter callback runs. While set, it
		/// blocks opening a second keyboard, and deactivation skips disposing the model.
		/// </summary>
		private bool _keyboardInvokedFlag = false; 

		#region Entities
		private Visibility _autoLFactorVisibility = Visibility.Collapsed;
		private bool _confirmVehicleOnRoadIsEnabled = true;
		private Visibility _driveAtVisibility = Visibility.Collapsed;
		private Visibility _speedVisibility = Visibility.Collapsed;
		/// <summary>
		/// Hidden rather than Collapsed, so the message keeps its layout space when not shown.
		/// </summary>
		private Visibility _invalidLFactorVisibility = Visibility.Hidden;
		/// <summary>
		/// Records that this page started comms, so reactivation does not restart them and Cancel
		/// stops only what was started here.
		/// </summary>
		private bool _commsInitiated = false;
		private bool _lFactorTestIsEnabled = false;
		private bool _calculatingLFactorIsEnabled = false;
		private string _calculatingLFactor;
		private string _lFactorError;
		/// <summary>
		/// Backs LFactorErrorVisibility, which is used for both speed-range errors and unstable
		/// calculations.
		/// </summary>
		private Visibility _speedErrorVisibility = Visibility.Collapsed;
		private Visibility _manualFactorVisibility = Visibility.Collapsed;
		private Visibility _lFactorMismatchVisibility = Visibility.Collapsed;
		private Visibility _correctionFactorVisibility = Visibility.Collapsed;
		private string _speed = WPResources.SpeedEquals;
		private string _lFactorLeft = string.Empty;
		private string _lFactorRight = string.Empty;

		#endregion

		public RollingRoadFrenchAcceptLFactorViewModel(IRollingRoadFrenchModel model)
		{
			if(model == null)
			{
				throw new ArgumentNullException("model");
			}
			_model = model;
			// Any other current state leaves both the automatic and manual panels collapsed.
			if (_model.CurrentState == EnumRollingRoadFrenchState.AutomaticLFactorCalculation)
			{
				_autoLFactorVisibility = Visibility.Visible;
				_manualFactorVisibility = Visibility.Collapsed;
			}
			else if(_model.CurrentState == EnumRollingRoadFrenchState.ManualLFactorEntryStart)
			{
				_autoLFactorVisibility = Visibility.Collapsed;
				_manualFactorVisibility = Visibility.Visible;
			}
			Description = _model.Description;
			// Stays false until a valid factor is calculated or a mismatch is accepted.
			CanNext = false;
			EA.Subscribe(this);
		}

		protected override Task OnActivateAsync(CancellationToken cancellationToken)
		{
			// Arriving from speed verification leaves the photocell mode and comms untouched.
			if(_model.FromSpeedVerification == false && !_commsInitiated)
			{
				_model.SetPhotocellToWheelMode();
				_model.InitiateComms();
				_commsInitiated = true;
			}
			
			// With correction factors in use, the drive-at instruction and live speed stay
			// collapsed; otherwise both are shown.
			if(_model.UseCorrectionFactors == true)
			{
				_driveAtVisibility = Visibility.Collapsed; 
				_speedVisibility = Visibility.Collapsed; 
			}
			else
			{
				_driveAtVisibility = Visibility.Visible; 
				_speedVisibility = Visibility.Visible; 
			}

			return Task.CompletedTask;
		}

		public override bool Cancel()
		{
			// Reset the flag so that a later activation starts comms again.
			if(_commsInitiated)
			{
				_model.StopCommsResources(); 
				_commsInitiated = false; 
				_model.SetPhotocellToIdleMode(); 
			}
			
			return base.Cancel();
		}

		protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
		{
			// A new calibration record is created on every deactivation. Parameters are added only
			// when both factors are nonzero, so left 0 and right 1200 give a record with no
			// parameters.
			XmlBuilder.CreateNew(XmlBuilder.ProcessName.LFactorCalibration);
			if (_model.LFactorRight != 0 && _model.LFactorLeft != 0)
			{
				XmlBuilder.AddParameter(XmlBuilder.ProcessName.LFactorCalibration, "LFactor Right", _model.LFactorRight.ToString());
				XmlBuilder.AddParameter(XmlBuilder.ProcessName.LFactorCalibration, "LFactor Left", _model.LFactorLeft.ToString());
			}

			// Unsubscribing here is why the Enter callbacks subscribe again after a keyboard
			// sub-wizard returns.
			EA.Unsubscribe(this);
			if (!CanNext && !_keyboardInvokedFlag)
			{
				_model.Dispose();
			}
			return base.OnDeactivateAsync(close, cancellationToken);
		}

		#region Entity Interface Members
		public Visibility AutoLFactorVisibility
		{
			get { return _autoLFactorVisibility; }
			set
			{
				_autoLFactorVisibility = value;
				NotifyOfPropertyChange(() => AutoLFactorVisibility);
			}
		}

		public Visibility DriveAtVisibility
		{
			get { return _driveAtVisibility; }
			set
			{
				_driveAtVisibility = value;
				NotifyOfPropertyChange(() => DriveAtVisibility);
			}
		}

		public Visibility SpeedVisibility
		{
			get { return _speedVisibility; }
			set
			{
				_speedVisibility = value;
				NotifyOfPropertyChange(() => SpeedVisibility);
			}
		}

		public bool ConfirmVehicleOnRoadIsEnabled
		{
			get { return _confirmVehicleOnRoadIsEnabled; }
			set
			{
				_confirmVehicleOnRoadIsEnabled = value;
				NotifyOfPropertyChange(() => ConfirmVehicleOnRoadIsEnabled);
			}
		}

		public Visibility CorrectionFactorVisibility
		{
			get {return _correctionFactorVisibility;}
			set
			{
				_correctionFactorVisibility = value;
				NotifyOfPropertyChange(() => CorrectionFactorVisibility);
			}
		}

		public Visibility InvalidLFactorVisibility
		{
			get { return _invalidLFactorVisibility; }
			set
			{
				_invalidLFactorVisibility = value;
				NotifyOfPropertyChange(() => InvalidLFactorVisibility);
			}
		}

		public bool LFactorTestIsEnabled
		{
			get { return _lFactorTestIsEnabled; }
			set
			{
				_lFactorTestIsEnabled = value;
				NotifyOfPropertyChange(() => LFactorTestIsEnabled);
			}
		}

		public bool CalculatingLFactorIsEnabled
		{
			get { return _calculatingLFactorIsEnabled; }
			set
			{
				_calculatingLFactorIsEnabled = value;
				NotifyOfPropertyChange(() => CalculatingLFactorIsEnabled);
			}
		}

		/// <summary>
		/// Shares its backing field with the speed-error display.
		/// </summary>
		public Visibility LFactorErrorVisibility
		{
			get {return _speedErrorVisibility;}
			set
			{
				_speedErrorVisibility = value;
				NotifyOfPropertyChange(() => LFactorErrorVisibility);
			}
		}

		/// <summary>
		/// No setter or change notification, so it keeps the value chosen in the constructor.
		/// </summary>
		public Visibility ManualLFactorVisibility
		{
			get { return _manualFactorVisibility; }
		}

		public Visibility LFactorMismatchVisibility
		{
			get { return _lFactorMismatchVisibility; }
			set
			{
				_lFactorMismatchVisibility = value;
				NotifyOfPropertyChange(() => LFactorMismatchVisibility);
			}
		}

		public string DriveAt
		{
			// Rebuilt from the model on each read; no change notification is raised for it.
			get { return string.Format(WPResources.DriveAtPlusPerKmPerH, _model.CurrentRollingRoadTestSpeed, _model.SpeedDeviation); }
		}

		public string InvalidLFactor
		{
			get { return WPResources.WPInvalidLFactor; }
		}

		public string Speed
		{
			get { return _speed; }
			set
			{
				_speed = value;
				NotifyOfPropertyChange(() => Speed);
			}
		}

		public string CalculatingLFactor
		{
			get { return _calculatingLFactor; }
			set
			{
				_calculatingLFactor = value;
				NotifyOfPropertyChange(() => CalculatingLFactor);
			}
		}

		public string LFactorError
		{
			get { return _lFactorError; }
			set
			{
				_lFactorError = value;
				NotifyOfPropertyChange(() => LFactorError);
			}
		}

		public string LFactorLeft
		{
			get { return _lFactorLeft; }
			set
			{
				_lFactorLeft = value;
				NotifyOfPropertyChange(() => LFactorLeft);
			}
		}

		public string LFactorRight
		{
			get { return _lFactorRight; }
			set
			{
				_lFactorRight = value;
				NotifyOfPropertyChange(() => LFactorRight);
			}
		}

		public string LFactorMismatch
		{
			get { return string.Format(WPResources.FactorMismatch, "L"); }
		}

		public List<TyreCorrectionViewModel> TyreCorrectionList
		{
			// A new list of wrappers is built on each get, so changes to the model's factors
			// appear only when the view reads it again.
			get
			{
				var returnListOfViewModels = new List<TyreCorrectionViewModel>();
				foreach (var correctionFactor in _model.TyreCorrectionFactors)
				{
					returnListOfViewModels.Add(new TyreCorrectionViewModel(correctionFactor.TyreSize, correctionFactor.CorrectionFactor));
				}

				return returnListOfViewModels;
			}
		}

		public void CorrectionFactorSelected(double correctionFactor)
		{
			_model.SetCorrectionFactor(correctionFactor);
		}

		public void VehicleConfirmed()
		{
			// Disabling the button stops a second confirmation being sent to the model.
			_model.LFactorVehicleConfirmed();
			ConfirmVehicleOnRoadIsEnabled = false;
		}

		public void LeftWheelLFactorSelected()
		{	
			// Ignored while a keyboard entry is already open.
			if (_keyboardInvokedFlag == false)
			{
				if (LFactorMismatchVisibility == Visibility.Visible) LFactorMismatchVisibility = Visibility.Hidden;
				InvalidLFactorVisibility = Visibility.Hidden;
				// Entry lengths come from the digit counts of the bounds. For example, a minimum
				// of 90 and a maximum of 110 allow entries of 2 to 3 digits.
				var parameterEx = new ParameterEx
				{
					ParamContent = String.Empty,
					ParamIdentifier = WPResources.LLeft,
					DataType = KeyboardDataType.UINT16,
					MinParamValue = _model.MinLFactor,
					MaxParamValue = _model.MaxLFactor,
					MinParamLength = _model.MinLFactor.ToString().Length,
					MaxParamLength = _model.MaxLFactor.ToString().Length,
					KeyboardType = KeyboardInputType.Numeric,
					EnterPressed = LeftEnterPressed
				};

				_keyboardInvokedFlag = true;

				// Inside a sub-wizard, the speed-verification keyboard message is published
				// instead of the general keyboard message.
				if (_model.InSubWizard)
				{
					EA.Publish(new InvokeSpeedVerificationFrKeyboardSubWizardMessage(parameterEx));
				}
				else
				{
					EA.Publish(new InvokeKeyboardSubWizardMessage(parameterEx));
				}
			}
		}
		
		private void LeftEnterPressed(string outputContent)
		{
			// Resubscribe, because deactivation unsubscribed this page when the keyboard opened.
			EA.Subscribe(this);
			// ushort.Parse throws on text that is not a number in the 0–65535 range. The display
			// string is then built from the value stored in the model.
			_model.LFactorLeft = ushort.Parse(outputContent);
			LFactorLeft = _model.LFactorLeft.ToString();
			_keyboardInvokedFlag = false;
		}

		public void RightWheelLFactorSelected()
		{
			// Same as the left-wheel flow, but it writes the right factor through
			// RightEnterPressed.
			if (_keyboardInvokedFlag == false)
			{
				if (LFactorMismatchVisibility == Visibility.Visible) LFactorMismatchVisibility = Visibility.Hidden;
				InvalidLFactorVisibility = Visibility.Hidden;
				var parameterEx = new ParameterEx
				{
					ParamContent = String.Empty,
					ParamIdentifier = WPResources.LRight,
					DataType = KeyboardDataType.UINT16,
					MinParamValue = _model.MinLFactor,
					MaxParamValue = _model.MaxLFactor,
					MinParamLength = _model.MinLFactor.ToString().Length,
					MaxParamLength = _model.MaxLFactor.ToString().Length,
					KeyboardType = KeyboardInputType.Numeric,
					EnterPressed = RightEnterPressed
				};

				_keyboardInvokedFlag = true;

				if (_model.InSubWizard)
				{
					EA.Publish(new InvokeSpeedVerificationFrKeyboardSubWizardMessage(parameterEx));
				}
				else
				{
					EA.Publish(new InvokeKeyboardSubWizardMessage(parameterEx));
				}
			}
		}
		
		private void RightEnterPressed(string outputContent)
		{
			// Resubscribe for the same reason as the left-wheel callback, before the value is
			// parsed and stored.
			EA.Subscribe(this);
			_model.LFactorRight = ushort.Parse(outputContent);
			LFactorRight = _model.LFactorRight.ToString();
			_keyboardInvokedFlag = false;
		}

		/// <summary>
		/// The model records that the mismatch was accepted and the page advances without a valid
		/// calculated factor. Unsubscribing before publishing stops later messages changing the
		/// page.
		/// </summary>
		public void AcceptMismatch()
		{
			_model.MismatchAccepted();
			CanNext = true;
			EA.Unsubscribe(this);
			EA.Publish(new AutoAdvanceWizardMessage());
		}

		public void RejectMismatch()
		{
			// CanNext is left unchanged, so the page stays put until a factor is re-entered or the
			// test is run again.
			CanFinish = false;
			LFactorMismatchVisibility = Visibility.Hidden;
		}
		#endregion

		#region Event Handling
		/// <summary>
		/// Maps each allowed test state to panel visibility. Any other state throws
		/// InvalidOperationException.
		/// </summary>
		public Task HandleAsync(IRollingRoadFrenchStateMessage message, CancellationToken cancellationToken)
		{
			switch (message.State)
			{
				case EnumRollingRoadFrenchState.ChooseTyreFrench:
					AutoLFactorVisibility = Visibility.Collapsed;
					DriveAtVisibility = Visibility.Collapsed;
					SpeedVisibility = Visibility.Collapsed;
					CorrectionFactorVisibility = Visibility.Visible; 
					break;

				case EnumRollingRoadFrenchState.ConfirmVehicleOnRoadFrench:
					// Confirmation has arrived, so the confirm button is disabled and the test
					// panel with drive-at and speed rows is shown.
					ConfirmVehicleOnRoadIsEnabled = false;
					AutoLFactorVisibility = Visibility.Visible;
					CorrectionFactorVisibility = Visibility.Collapsed;
					LFactorTestIsEnabled = true;
					DriveAtVisibility = Visibility.Visible;
					SpeedVisibility = Visibility.Visible;
					break;

				case EnumRollingRoadFrenchState.LFactorRollingRoadTestFrench:
					// If confirmation already set up the test panel, only the calculating text is
					// updated here; otherwise the panel is set up first.
					if(LFactorTestIsEnabled == false)
					{
						AutoLFactorVisibility = Visibility.Visible; 
						CorrectionFactorVisibility = Visibility.Collapsed;
						LFactorTestIsEnabled = true; 
						DriveAtVisibility = Visibility.Visible;
						SpeedVisibility = Visibility.Visible;
					}
					CalculatingLFactorIsEnabled = true;
					CalculatingLFactor = string.Format(WPResources.CalculatingFactorProcess, "L");
					break;

				default:
					throw new InvalidOperationException("Given RollingRoadFrenchState is not valid for RollingRoadFrenchAcceptLFactorViewModel");
			}
			
			return Task.CompletedTask;
		}

		public Task HandleAsync(IRollingRoadSpeedMessage message, CancellationToken cancellationToken)
		{
			// Out-of-range speed shows the error and marks the calculation as aborted. For
			// example, WithinRange false with BelowRangeError true shows SpeedIsTooLow.
			LFactorErrorVisibility = message.WithinRange ? Visibility.Collapsed : Visibility.Visible;
			if (message.WithinRange == false)
			{
				CalculatingLFactor = string.Format(WPResources.CalculatingFactor, "L", WPResources.Aborted);
				LFactorError = message.BelowRangeError ? WPResources.SpeedIsTooLow : WPResources.SpeedIsTooHigh;
			}
			else
			{
				// Back in range, the calculating text returns to in-progress and the error is
				// collapsed.
				CalculatingLFactor = string.Format(WPResources.CalculatingFactorProcess, "L");
				CalculatingLFactorIsEnabled = true;
			}
			
			// Shown with one decimal place, so 42.37 is displayed as 42.4.
			Speed = string.Format(WPResources.SpeedEqualsKmPerH, message.Speed.ToString("0.0"));
			return Task.CompletedTask;
		}

		public Task HandleAsync(IRollingRoadLFactorCalculatedMessage message, CancellationToken cancellationToken)
		{
			// An unstable result shows the error and the mismatch prompt, which leaves the choice
			// to AcceptMismatch or RejectMismatch.
			if (message.Valid == false)
			{
				LFactorErrorVisibility = Visibility.Visible;
				LFactorMismatchVisibility = Visibility.Visible;
				CalculatingLFactor = string.Format(WPResources.FactorUnstable, "L");
				LFactorError = WPResources.CheckEquipmentAndRestartTest;
			}
			else
			{
				// A valid factor is stored in the model and the page advances, unsubscribing first
				// as AcceptMismatch does.
				_model.SetCurrentLFactor(message.LFactor);
				CanNext = true;
				EA.Unsubscribe(this);
				EA.Publish(new AutoAdvanceWizardMessage());
			}
			return Task.CompletedTask;
		}
		#endregion
	}

}
