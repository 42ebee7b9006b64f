/*
 * Drives a wizard page that applies and releases a wireless brake through IWirelessBrakeModel and
 * keeps two button-enable flags in step with the outcome. On activation both flags follow
 * IsValidRbtType. For a cuckoo roller, a repeating timer polls ReadCuckooStatus to set the flags;
 * for other rollers, a successful ApplyBrake or ReleaseBrake sets them. A failed apply or release
 * resets the processor through the calibration model and retries once before throwing a
 * SyleliaException.
 */
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.PL.Interfaces.ViewModel;
using Fenmerex.WP.Applications.WirelessBrake.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using System.Timers;

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.PL.ViewModels.Pages
{
    public sealed class WirelessBrakeViewModel : PageViewModel, IWirelessBrakeViewModel
    {
        /// <summary>
        /// Created in the constructor, started in OnActivateAsync only for cuckoo rollers, and
        /// stopped and disposed in OnDeactivateAsync.
        /// </summary>
        private System.Timers.Timer cuckooPollingTimer;
        private bool canProceed;
        public bool CanProceed
        {
            get { return this.canProceed; }
            set
            {
                this.canProceed = value;
                this.NotifyOfPropertyChange(() => this.CanProceed);
            }
        }
        
        private readonly IWirelessBrakeModel wirelessBrakeModel;

        /// <summary>
        /// Retry counter shared by ApplyBrake and ReleaseBrake: 0 means no retry has happened yet
        /// and 1 means the reset and retry are done. It goes back to 0 after a success or just
        /// before the exception is thrown.
        /// </summary>
        int count = 0;
        private bool enabledApplyBrakeButtons;
        private bool enabledReleaseBrakeButtons;

        public WirelessBrakeViewModel(IWirelessBrakeModel wirelessBrakeModel)
        {
            this.wirelessBrakeModel = wirelessBrakeModel;

            Description = WPResources.WPRollingRoadBrake;

            HomeButtonAction = EnumHomeButtonAction.ProceedOnlyCancel;
            CanHelp = false;

            CanPrevious = false;
            CanNext = false;

            cuckooPollingTimer = new System.Timers.Timer();
            // The interval is in milliseconds, so the timer fires every 3 seconds, and AutoReset
            // keeps it firing until Stop is called.
            cuckooPollingTimer.Interval = 3000;
            cuckooPollingTimer.AutoReset = true;
            cuckooPollingTimer.Elapsed += cuckooPollingTimer_Elapsed;

        }

        /// <summary>
        /// Each tick re-reads the status, so the flags follow what the model reports rather than
        /// the last button pressed.
        /// </summary>
        private void cuckooPollingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.ListenForCuckoos();
        }

        public bool EnabledApplyBrakeButtons
        {
            get
            {
                return this.enabledApplyBrakeButtons;
            }
            set
            {
                this.enabledApplyBrakeButtons = value;
                this.NotifyOfPropertyChange(() => EnabledApplyBrakeButtons);
            }
        }

        public bool EnabledReleaseBrakeButtons
        {
            get
            {
                return this.enabledReleaseBrakeButtons;
            }
            set
            {
                this.enabledReleaseBrakeButtons = value;
                this.NotifyOfPropertyChange(() => EnabledReleaseBrakeButtons);
            }
        }
                
        /// <summary>
        /// Always returns true, so cancelling this page is never blocked.
        /// </summary>
        public override bool Cancel()
        {
            return true;
        }

        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // One check sets both flags: an invalid type leaves every brake button disabled, and a
            // valid one enables apply and release together until the first call narrows them.
            this.EnabledApplyBrakeButtons = this.EnabledReleaseBrakeButtons = this.wirelessBrakeModel.IsValidRbtType();

            // Other rollers are not polled; their flags change only when ApplyBrake or
            // ReleaseBrake succeeds.
            if (this.wirelessBrakeModel.IsCuckooRoller)
                cuckooPollingTimer.Start();

            // Paired with the removal in OnDeactivateAsync. SystemEvents is static, so an attached
            // handler keeps this instance reachable.
            SystemEvents.PowerModeChanged += OnPowerChange;

            ParentRefresh();
            return base.OnActivateAsync(cancellationToken);
        }
        
        public override void Populate()
        {
        }

        /// <summary>
        /// Trace: a first failure with count 0 resets the processor, sets count to 1 and calls this
        /// method again. If that attempt also fails, count is 1, so it goes back to 0 and the
        /// exception is thrown. On success other rollers get apply on and release off, while cuckoo
        /// rollers keep both flags off until the next timer tick.
        /// </summary>
        public void ReleaseBrake()
        {
            this.EnabledApplyBrakeButtons = this.EnabledReleaseBrakeButtons = false;

            if (!this.wirelessBrakeModel.ReleaseWirelessBrake())
            {
                if (count == 0)
                {
                    ResetRenesasProcessor();
                    count++;
                    ReleaseBrake();
                }
                else
                {
                    count = 0;
                    throw new SyleliaException("success = false reported from ReleaseWirelessBrake()", EnumErrorCode.WP_FATAL_BREAK_DETECTED, new SyleliaAppExtendedExceptionInfo());
                }
            }
            else
            {
                if (!this.wirelessBrakeModel.IsCuckooRoller)
                {
                    this.EnabledApplyBrakeButtons = true;
                    this.EnabledReleaseBrakeButtons = false;
                    
                }

                count = 0;
            }
        }

        /// <summary>
        /// Mirrors ReleaseBrake, with the flags swapped on success: apply off and release on.
        /// </summary>
        public void ApplyBrake()
        {
            this.EnabledApplyBrakeButtons = this.EnabledReleaseBrakeButtons = false;

            if (!this.wirelessBrakeModel.ApplyWirelessBrake())
            {
                if (count == 0)
                {
                    ResetRenesasProcessor();
                    count++;
                    ApplyBrake();
                }
                else
                {
                    count = 0;
                    throw new SyleliaException("success = false reported from ApplyWirelessBrake()", EnumErrorCode.WP_FATAL_BREAK_DETECTED, new SyleliaAppExtendedExceptionInfo());
                }
            }
            else
            {
                if (!this.wirelessBrakeModel.IsCuckooRoller)
                {
                    this.EnabledApplyBrakeButtons = false;
                    this.EnabledReleaseBrakeButtons = true;
                }

                count = 0;
            }
        }

        /// <summary>
        /// Unsubscribing first keeps OnPowerChange from calling ReleaseComms on the model after it
        /// is disposed.
        /// </summary>
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            SystemEvents.PowerModeChanged -= OnPowerChange;
            this.wirelessBrakeModel.Dispose();
            this.cuckooPollingTimer.Stop();
            this.cuckooPollingTimer.Close();
            this.cuckooPollingTimer.Dispose();
            Trace.WriteLine("Disposing;");

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// A true status gives release only, the same as a successful apply on other rollers; false
        /// gives apply only.
        /// </summary>
        private void ListenForCuckoos()
        {
            if (this.wirelessBrakeModel.ReadCuckooStatus())
            {
                this.EnabledApplyBrakeButtons = false;
                this.EnabledReleaseBrakeButtons = true;
            }
            else
            {
                this.EnabledApplyBrakeButtons = true;
                this.EnabledReleaseBrakeButtons = false;
            }
        }

        private void ResetRenesasProcessor()
        {
            // Resolves the calibration model from the IoC container and casts it to the concrete
            // CalibrationModel, which throws InvalidCastException if another type is registered.
            // The model is disposed right after InitialiseRenesas.
            var calibrationModel = (CalibrationModel)IoC.Get<ICalibrationModel>();
            calibrationModel.InitialiseRenesas();
            ((DisposableObject)calibrationModel).Dispose();
        }

        /// <summary>
        /// Only Suspend acts, by releasing the model's comms; Resume and any other mode do nothing.
        /// </summary>
        private void OnPowerChange(object s, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    break;
                case PowerModes.Suspend:
                    wirelessBrakeModel.ReleaseComms();
                    break;
            }
        }
    }
}
