/*
 * A wizard page view model that runs a wireless photocell test through an injected model and shows
 * its progress and result through bindable properties. On activation it subscribes to the event
 * aggregator and to system power-mode changes, sets a detected, green display with the progress
 * and result text hidden, and refreshes the parent. ApplyPhotocellWheelMode disables the buttons
 * and starts the test on the model. Status messages then reach HandleAsync, which shows progress
 * while a test runs and the pass or fail result when it stops. Deactivation removes both
 * subscriptions, releases comms and disposes the model, and a suspend event releases comms early.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using Caliburn.Micro;
using Microsoft.Win32;
using Fenmerex.WP.Applications.WirelessPhotocellTest.BL.Interfaces;
using Fenmerex.WP.Applications.WirelessPhotocellTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WirelessPhotocellTest.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.Interfaces.ViewModel;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// Status messages reach HandleAsync only while the page is subscribed to the aggregator, which
    /// is between activation and deactivation.
    /// </summary>
    public sealed class WirelessPhotocellTestViewModel : PageViewModel,
        IWirelessPhotocellTestViewModel,
        IHandle<IWirelessPhotocellTestStatusMessage>
    {
        private const string ElementHidden = "Hidden";
        private const string ElementShown = "Visible";
        /// <summary>
        /// Controls whether the pass or fail result text is visible. It stays hidden while a test
        /// runs and is shown once a finished status arrives.
        /// </summary>
        private Visibility canPhotocellStatusTestText;
        private Visibility showProgress;
        private bool enabledWirelessPhotocellTestButtons;
        private string photocellPulsesRequired;
        private bool canProceed;
        private Brush testResultTextColour;
        /// <summary>
        /// The page releases comms on this model and disposes it on deactivation.
        /// </summary>
        private readonly IWirelessPhotocellTestModel wirelessPhotocellTestModel;

        /// <summary>
        /// Each setter raises a change notification on every assignment, even when the value is
        /// unchanged, so bindings refresh each time a state is applied.
        /// </summary>
        public bool CanProceed
        {
            get { return canProceed; }
            set
            {
                canProceed = value;
                NotifyOfPropertyChange(() => CanProceed);
            }
        }

        public string PhotocellStatusText
        {
            get { return photocellStatusText; }
            set
            {
                photocellStatusText = value;
                NotifyOfPropertyChange(() => PhotocellStatusText);
            }
        }

        public string PhotocellPulsesRequired
        {
            get { return photocellPulsesRequired; }
            set
            {
                photocellPulsesRequired = value;
                NotifyOfPropertyChange(() => PhotocellPulsesRequired);
            }
        }

        public Visibility CanPhotocellStatusTestText
        {
            get { return canPhotocellStatusTestText; }
            set
            {
                canPhotocellStatusTestText = value;
                NotifyOfPropertyChange(() => CanPhotocellStatusTestText);
            }
        }

        public Visibility ShowProgress
        {
            get { return showProgress; }
            set
            {
                showProgress = value;
                NotifyOfPropertyChange(() => ShowProgress);
            }
        }

        public bool EnabledWirelessPhotocellTestButtons
        {
            get { return enabledWirelessPhotocellTestButtons; }
            set
            {
                enabledWirelessPhotocellTestButtons = value;
                NotifyOfPropertyChange(() => EnabledWirelessPhotocellTestButtons);
            }
        }

        public Brush TestResultTextColour
        {
            get { return testResultTextColour; }
            set
            {
                testResultTextColour = value;
                NotifyOfPropertyChange(() => TestResultTextColour);
            }
        }

        /// <summary>
        /// Starts empty so the bound text has a value before activation first sets it.
        /// </summary>
        private string photocellStatusText = string.Empty;

        /// <summary>
        /// Help, Previous and Next are all turned off and Home acts as a cancel.
        /// </summary>
        public WirelessPhotocellTestViewModel(IWirelessPhotocellTestModel wirelessPhotocellTestModel)
        {
            this.wirelessPhotocellTestModel = wirelessPhotocellTestModel;
            Description = Utils.Translate("WPPhotocellTest");
            HomeButtonAction = EnumHomeButtonAction.Cancel;
            CanHelp = false;
            CanPrevious = false;
            CanNext = false;
        }

        /// <summary>
        /// Always returns true, so this page never refuses a cancel.
        /// </summary>
        public override bool Cancel()
        {
            return true;
        }

        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Subscribing here pairs with the unsubscribe in OnDeactivateAsync.
            CaliburnMicroExtensions.EA.Subscribe(this);
            // The static system event is only held while the page is active and is removed on
            // deactivation, so it does not keep a closed page reachable.
            SystemEvents.PowerModeChanged += OnPowerChange;
            EnabledWirelessPhotocellTestButtons = true;
            PhotocellStatusText = Utils.Translate("WPDetected");
            TestResultTextColour = Brushes.Green;
            CanPhotocellStatusTestText = Visibility.Hidden;
            ShowProgress = Visibility.Hidden;
            // Runs after the page state is set, so the parent is refreshed with the values from
            // this activation.
            ParentRefresh();
            return base.OnActivateAsync(cancellationToken);
        }

        public void ApplyPhotocellWheelMode()
        {
            // The not-detected, red state is set before the test starts. Status messages from the
            // model then overwrite it as the test runs and finishes.
            EnabledWirelessPhotocellTestButtons = false;
            PhotocellStatusText = Utils.Translate("WPNotDetected");
            TestResultTextColour = Brushes.Red;
            CanPhotocellStatusTestText = Visibility.Hidden;
            wirelessPhotocellTestModel.RunWirelessPhotocellTest();
        }

        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // Unsubscribing comes first, so no status message is handled while comms are being
            // released and the model disposed.
            CaliburnMicroExtensions.EA.Unsubscribe(this);
            SystemEvents.PowerModeChanged -= OnPowerChange;
            wirelessPhotocellTestModel.ReleaseComms();
            wirelessPhotocellTestModel.Dispose();
            Trace.WriteLine("Disposing;");
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        private void OnPowerChange(object s, PowerModeChangedEventArgs e)
        {
            // Only Suspend is acted on. Other modes, resume included, are ignored, and comms are
            // not reopened here.
            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    wirelessPhotocellTestModel.ReleaseComms();
                    break;
            }
        }

        public System.Threading.Tasks.Task HandleAsync(IWirelessPhotocellTestStatusMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // TestPassed is read only when TestInProgress is false. For example, a message with
            // TestInProgress true and TestPassed false shows the progress indicator and leaves the
            // result text and its colour unchanged.
            if (message.TestInProgress)
            {
                EnabledWirelessPhotocellTestButtons = false;
                ShowProgress = Visibility.Visible;
                CanPhotocellStatusTestText = Visibility.Hidden;
            }
            else
            {
                // When a test stops, the buttons are enabled again, the progress indicator is
                // hidden and the result text is shown.
                EnabledWirelessPhotocellTestButtons = true;
                ShowProgress = Visibility.Hidden;
                CanPhotocellStatusTestText = Visibility.Visible;
                if (message.TestPassed)
                {
                    PhotocellStatusText = Utils.Translate("WPDetected");
                    TestResultTextColour = Brushes.Green;
                }
                else
                {
                    PhotocellStatusText = Utils.Translate("WPNotDetected");
                    TestResultTextColour = Brushes.Red;
                }
            }
            // The handler finishes its work synchronously on the call, so it returns an already
            // completed task.
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
