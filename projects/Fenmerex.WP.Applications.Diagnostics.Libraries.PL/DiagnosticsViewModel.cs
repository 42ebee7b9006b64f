/*
 * Shows the diagnostics menu. Populate loads the menu buttons from the model, puts all of them on
 * one page, disables those marked as reserved, and turns off the wizard's next and previous
 * buttons. Choosing a button enables next and publishes a message carrying that button's wizard
 * type, so the diagnostics chain can move to it.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Messages;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages
{
    public class DiagnosticsViewModel : PageViewModel, IDiagnosticsViewModel
    {
        private readonly IDiagnosticsModel _model;

        public DiagnosticsViewModel(
            IDiagnosticsModel model)
        {
            _model = model;
            base.Description = "Optimo diagnostics";
        }

        public override void Populate()
        {
            _options = _model.GetMenuOptions();
            // Page size equals the original count, so with CurrentPage 0 every option sits on the
            // single page.
            _options.PageSize = _options.CountOriginal;
            _options.CurrentPage = 0;
            DetermineEnabledOptions();
            CanNext = false;
            CanPrevious = false;
            ParentRefresh();
        }

        private void DetermineEnabledOptions()
        {
            // A button counts as reserved when its text contains the reserved resource string. The
            // cast to WizardMenuButton throws InvalidCastException for any matched item of another
            // type.
            IEnumerable<IWizardMenuButton> disabled = _options.Where(n => n.AssociatedText.Contains(WPResources.WPReserved));
            foreach (var button in disabled.Cast<WizardMenuButton>())
            {
                button.IsEnabled = false;
            }
        }

        private PaginatedObservableCollection<IWizardMenuButton> _options;
        public PaginatedObservableCollection<IWizardMenuButton> Options
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        public void OptionSelected(IWizardMenuButton selectedOption)
        {
            // Next is enabled before the message goes out, so the wizard can advance when it
            // handles the message.
            CanNext = true;
            EA.Publish(new DiagnosticsChainNextWizardMessage(selectedOption.WizardType));
        }


    }
}
