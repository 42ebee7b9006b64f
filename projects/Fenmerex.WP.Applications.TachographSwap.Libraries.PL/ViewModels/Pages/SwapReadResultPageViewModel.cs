/*
 * Shows the result of a read from the connected tachograph. It offers a button that opens the
 * stored-data viewer wizard. The constructor builds the texts once from the connected tachograph's
 * name. SetReadTachoButtonVisibility then shows either the digital or the analog/radio button,
 * depending on the connected model. Because the texts are formatted only at construction, they
 * keep the culture that was active at that time.
 */
namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages
{
    using BL.Interfaces;
    using Common.Attributes;
    using Common.Services.Libraries.DateTimeConversion;
    using Common.XCut;
    using Common.XCut.Enum;
    using Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Messages;
    using System.Windows;
    using Resources.Properties;
    using Common.Helpers.CaliburnMicroExtensions;

    public class SwapReadResultPageViewModel : PageViewModel
    {
        private readonly ITachoSwapModel _model;
        private string _connectedTachoName;
        private DateTimeConversion dc = new DateTimeConversion();
        private Visibility _digitalTachoButtonVisibility;
        private Visibility _analogRadioTachoButtonVisibility;

        public SwapReadResultPageViewModel(ITachoSwapModel model)
        {
            _model = model;

            // Both texts embed the connected tachograph name through the resource format strings.
            DataReadFrom = string.Format(WPResources.DataReadFrom, _model.ConnectedTachoName);
            ViewStoredData = string.Format(WPResources.ViewStoredData, _model.ConnectedTachoName);

            // Needs _model, which is assigned above, and reaches the connected tachograph through
            // the model's swap provider.
            SetReadTachoButtonVisibility();

            ConnectedTachoName = model.ConnectedTachoName;
            Description = WPResources.TachoSwap;

            CanCancel = true;
            CanPrevious = true;
            // Next stays disabled on this page. Moving on happens through the stored-data button
            // or the wizard's other buttons.
            CanNext = false;
            CanFinish = true;
            // The home button takes the wizard's unspecified-previous-page action.
            HomeButtonAction = EnumHomeButtonAction.InvokeUnspecifiedPreviousPage;
        }

        public string DataReadFrom { get; private set; }
        public string ViewStoredData { get; private set; }

        public string ConnectedTachoName
        {
            get => _connectedTachoName;
            set
            {
                _connectedTachoName = value;
                NotifyOfPropertyChange(() => ConnectedTachoName);
            }
        }

        public Visibility DigitalTachoButtonVisibility
        {
            get => _digitalTachoButtonVisibility;
            set
            {
                _digitalTachoButtonVisibility = value;
                NotifyOfPropertyChange(() => DigitalTachoButtonVisibility);
            }
        }

        public Visibility AnalogRadioTachoButtonVisibility
        {
            get => _analogRadioTachoButtonVisibility;
            set
            {
                _analogRadioTachoButtonVisibility = value;
                NotifyOfPropertyChange(() => AnalogRadioTachoButtonVisibility);
            }
        }

        private void SetReadTachoButtonVisibility()
        {
            // Exactly one of the two buttons is visible. The three models listed here show the
            // analog/radio button and hide the digital one, and every other model shows the
            // reverse. For example, a connected FenmerexSE4000_2200 makes
            // AnalogRadioTachoButtonVisibility Visible, and an IvecoActiaDTCO1381 makes
            // DigitalTachoButtonVisibility Visible.
            if (_model.Swap.TachoProvider.ConnectedTacho.TachoId
                == EnumSupportedTachographModel.SiemensQUARIREX1381_DT11
                || _model.Swap.TachoProvider.ConnectedTacho.TachoId == EnumSupportedTachographModel.FenmerexSE4000_2400_2410_FMSN4 ||
                _model.Swap.TachoProvider.ConnectedTacho.TachoId == EnumSupportedTachographModel.FenmerexSE4000_2200)
            {
                DigitalTachoButtonVisibility = Visibility.Collapsed;
                AnalogRadioTachoButtonVisibility = Visibility.Visible;
            }
            else
            {
                DigitalTachoButtonVisibility = Visibility.Visible;
                AnalogRadioTachoButtonVisibility = Visibility.Collapsed;
            }
        }

        public void ViewStoredTachoData()
        {
            // Opening the stored data is delegated to a chained wizard by message.
            EA.Publish(new InvokeViewStoredDataChainedWizardMessage());
        }
    }
}
