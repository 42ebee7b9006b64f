/*
 * Runs a K-factor test page in a wizard. On activation it starts the test on the injected model,
 * and the model's StateChanged event raises change notifications so bindings re-read CurrentStep
 * and KFactorText from the model's state. Once the state reaches KFactorAvailable, the page has
 * the model store the calculated value and enables Repeat, which publishes a message asking for a
 * new chained K-factor wizard. For the Spain locale only, the K-factor is written to a results
 * record both when the page is cancelled and when a DigiPrintPressedMessage arrives through the
 * event aggregator, and only that locale shows the Repeat button.
 */
using System;
using System.Windows;
using System.Linq.Expressions;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.ControlsXCut;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Helpers.UI_Utils;
using Fenmerex.WP.Common.Helpers.UI_Utils.ViewEnums;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Resources.Properties;
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class KFactorViewModel : PageViewModel, IRpmSensorRunViewModel, System.ComponentModel.INotifyPropertyChanged, IKFactorViewModel, IHandle<DigiPrintPressedMessage>
    {
        /// <summary>
        /// The model raises StateChanged; this page passes the model's state through to bindings
        /// and disposes the model when the page is closed.
        /// </summary>
        private IKFactorModel myModel;

        /////////////////////////////////////////////////////////////////////
        ///
        /// Constructor
        /// 
        /////////////////////////////////////////////////////////////////////
        public KFactorViewModel(IKFactorModel model)
        {
            myModel = model;

            // Prerequisites
            myModel.StateChanged += myModel_StateChanged;

            // CanNext is never set to true anywhere in this class, so this page never enables Next
            // on its own.
            this.CanNext = false;
            Description = WPResources.KFactorTest;

            CanDigiPrint = true;
        }

        /////////////////////////////////////////////////////////////////////
        ///
        /// Local event handlers
        /// 
        /////////////////////////////////////////////////////////////////////
        private void myModel_StateChanged(object sender, EventArgs e)
        {
            // CurrentStep has no setter and is computed from myModel.CurrentState, so it is raised
            // on every state change, whatever the new state is.
            NotifyPropertyChanged("CurrentStep");

            // Only the KFactorAvailable state refreshes the text and stores the value, so
            // StoreCalculatedKFactor runs again if the model raises StateChanged a second time
            // while still in that state.
            if (myModel.CurrentState == EnumKFactorState.KFactorAvailable)
            {
                NotifyPropertyChanged("KFactorText");
                myModel.StoreCalculatedKFactor();

                // Repeat becomes available only once a result exists, and OnActivateAsync resets
                // it to false before each new test.
                CanRepeat = true;
            }
        }

        /////////////////////////////////////////////////////////////////////
        ///
        /// INotifyPropertyChanged Members
        /// 
        /////////////////////////////////////////////////////////////////////
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            // With no subscribers the event is null, so the raise is skipped rather than throwing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }

        /////////////////////////////////////////////////////////////////////
        ///
        /// IRpmSensorRunViewModel Members
        /// 
        /////////////////////////////////////////////////////////////////////
        public string KFactorText
        {
            get
            {
                int k_Factor = myModel.KFactor;

                // A value of -1 means no K-factor yet, so the same resource string is formatted
                // with an empty argument instead of the number; for example, 6234 would be passed
                // straight through as the argument.
                if (k_Factor == -1)
                {
                    return string.Format(WPResources.KFactorEquals, String.Empty);
                }

                return string.Format(WPResources.KFactorEquals, k_Factor);
            }
        }

        public EnumKFactorStep CurrentStep
        {
            get
            {
                EnumKFactorState k_KFactorState = myModel.CurrentState;
                // The model state is mapped one-to-one onto the view's step enum, so a state added
                // to the model without a case here makes the getter throw when a binding reads it.
                switch (k_KFactorState)
                {
                    case EnumKFactorState.NotStarted:
                        return EnumKFactorStep.NotStarted;

                    case EnumKFactorState.WaitingForPulses:
                        return EnumKFactorStep.WaitingForPulses;

                    case EnumKFactorState.KFactorAvailable:
                        return EnumKFactorStep.KFactorAvailable;


                    default:
                        throw new InvalidOperationException("Unknown EnumKFactorState not handled!");
                }
            }
        }

        private bool _canRepeat;
        public bool CanRepeat
        {
            get { return _canRepeat; }
            // The setter raises a notification on every assignment, even when the value is
            // unchanged.
            protected set 
            { 
                _canRepeat = value;
                NotifyPropertyChanged("CanRepeat");
            }
        }

        public Visibility ShowRepeatButton
        {
            get
            {
                // The value is computed from the locale on each read, and this class raises no
                // change notification for ShowRepeatButton.
                return GetRepeatButtonVisibilityFromLocale(myModel.Locale);
            }
        }

        /////////////////////////////////////////////////////////////////////
        ///
        /// Public methods
        /// 
        /////////////////////////////////////////////////////////////////////
        public void RepeatTest()
        {
            Trace.WriteLine("Repeat test action triggered > chaining to new KFactor Wizard...");
            // The page only publishes the request and does not stop or reset its own model here.
            EA.Publish(new InvokeKFactorChainedWizardMessage());
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Subscribing makes HandleAsync receive DigiPrintPressedMessage while the page is
            // active.
            EA.Subscribe(this);

            // Repeat is cleared before the test starts, so a result left over from an earlier
            // activation cannot keep it enabled; the busy indicator is also cleared before the
            // model starts.
            CanRepeat = false;
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            myModel.StartKFactorTest();

            return Task.CompletedTask;
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // The model is disposed only when the page is being closed, so a later activation can
            // start the test again.
            if (close)
            {
                myModel.Dispose();
            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public override bool Cancel()
        {
            // The results record is written before the base cancel runs.
            CreateXMLResultsFile();
            return base.Cancel();
        }

        /////////////////////////////////////////////////////////////////////
        ///
        /// Private methods
        /// 
        /////////////////////////////////////////////////////////////////////
        private Visibility GetRepeatButtonVisibilityFromLocale(ICountryType locale)
        {
            Visibility repeatButtonVisibility = Visibility.Hidden;

            // Any country other than Spain gets Hidden, which keeps the button's layout space,
            // unlike Collapsed.
            if (locale.CountryId == EnumSupportedCountry.Spain)
            {
                repeatButtonVisibility = Visibility.Visible;
            }

            return repeatButtonVisibility;
        }

        private void CreateXMLResultsFile()
        {
            // For other locales nothing is written. The value recorded is whatever myModel.KFactor
            // holds at that moment, so before a result is available it is written as "-1".
            if (myModel.Locale.CountryId == EnumSupportedCountry.Spain)
            {
                XmlBuilder.CreateNew(XmlBuilder.ProcessName.KFactor);
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.KFactor, "C01", myModel.KFactor.ToString());
            }
        }

        /////////////////////////////////////////////////////////////////////
        ///
        /// IHandle<DigiPrintPressedMessage> Members
        /// 
        /////////////////////////////////////////////////////////////////////
        public Task HandleAsync(DigiPrintPressedMessage message, CancellationToken cancellationToken)
        {
            // A DigiPrint press writes the same record as Cancel does.
            CreateXMLResultsFile();

            return Task.CompletedTask;
        }
    }
}
