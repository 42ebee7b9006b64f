using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// This class will be the view model point for the fixed distance 1 confirmation (using M1 and N1)
    /// </summary>
    /// <seealso cref="Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic.PageViewModel" />
    public class FixedDistance1ConfirmationViewModel : PageViewModel, IFixedDistance1ConfirmationViewModel
    {
        #region Private Variables

        /// <summary>
        /// Disposed on every deactivation, so the page depends on a new model or activation before
        /// it is used again.
        /// </summary>
        private IFixedDistance1Model myModel;       
        private Visibility _showReconnect = Visibility.Hidden;
        readonly ITachoType _currentTacho;
        private string _wFactorText = string.Empty;
        private string _kFactorText = string.Empty;
        private string _infoSent = string.Empty;
        private string _confirmData = string.Empty;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedDistance1ConfirmationViewModel"/> class.
        /// </summary>
        public FixedDistance1ConfirmationViewModel(IFixedDistance1Model model, ISettingsDataProvider settingsDataProvider)
        {
            myModel = model;
            
            CanNext = false;
            CanFinish = true;
            // The track length fills the placeholder in the description resource.
            Description = string.Format(WPResources.FixedDistance1M, myModel.TrackLength);

            _currentTacho = settingsDataProvider.CurrentTacograph;

            // Digital tachographs and these specific models show the reconnect prompt. The result
            // also decides whether the wizard finishes automatically on activation.
            if (_currentTacho.IsDigital
                || _currentTacho.TachoId == EnumSupportedTachographModel.MkIII
                || _currentTacho.TachoId == EnumSupportedTachographModel.MkIIIPlus
                || _currentTacho.TachoId == EnumSupportedTachographModel.DTCO)
            {
                _showReconnect = Visibility.Visible;
            }
            else
            {
                _showReconnect = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Called when the activatec.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Runs on every activation, so the result text reflects the model's state each time
            // the page is shown.
            PerformInitialisation();
            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Called when deactivated.
        /// </summary>
        /// <param name="close">Indicates whether this instance will be closed.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            //Model should ALWAYS be Disposed when the page is deactivated.
            myModel.Dispose();

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #region Private Methods

        /// <summary>
        /// Performs the initialisation.
        /// </summary>
        private void PerformInitialisation()
        {
            // May publish WizardFinishedMessage before the text fields below are filled.
            CheckForCloseConditions();

            if (myModel.ShowResults)
            {
                // The text fields are set without change notification, so bindings only pick them
                // up if they are read after activation.
                _wFactorText = string.Format(WPResources.WEqualsParam, myModel.GetAveragedWFactor());
                _kFactorText = string.Format(WPResources.KEquals, myModel.GetCalculatedKFactor());
                _infoSent = WPResources.InformationSentToTheTachograph;
                _confirmData = WPResources.ConfirmedDataSent;
            }
            else
            {
                // Without results, only the prompt to go home is shown; the W and K text stay
                // empty.
                _infoSent = WPResources.WPPressHomeToExit;
            }
        }

        private void CheckForCloseConditions()
        {
            
            // Only a page without the reconnect prompt and without results ends the wizard
            // immediately. Otherwise the user finishes it manually.
            if (_showReconnect == Visibility.Hidden && myModel.ShowResults == false)
            {
                CanFinish = true;
                EA.Publish(new WizardFinishedMessage());
            }
        }
        #endregion


        #region Public Properties

        /// <summary>
        /// Gets the w factor text.
        /// </summary>
        /// <value>The w factor text.</value>
        public string WFactorText
        {
            get { return _wFactorText; }
        }

        /// <summary>
        /// Gets the k factor text.
        /// </summary>
        /// <value>The k factor text.</value>
        public string KFactorText
        {
            get { return _kFactorText; }
        }

        /// <summary>
        /// Gets the information sent.
        /// </summary>
        /// <value>The information sent.</value>
        public string InfoSent
        {
            get { return _infoSent; }
        }

        /// <summary>
        /// Gets the confirm data.
        /// </summary>
        /// <value>The confirm data.</value>
        public string ConfirmData
        {
            get { return _confirmData; }
        }

        /// <summary>
        /// Gets or sets the visibility of the 'please reconnect to the vehicle' text.
        /// </summary>
        /// <value>The show reconnect.</value>
        public Visibility ShowReconnect
        {
            get { return _showReconnect; }
            set
            {
                _showReconnect = value;
                NotifyOfPropertyChange(() => ShowReconnect);
            }
        }

        #endregion

    }
}
