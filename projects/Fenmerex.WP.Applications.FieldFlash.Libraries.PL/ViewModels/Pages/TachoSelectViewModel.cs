using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.FieldFlash.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// First page of the FieldFlash wizard (no part holds it; written from FieldFlashWizardDefinition, 089, the host's
    /// registration with ITachoConnectModel, 196, and the empty TachoSelectView, 007): it identifies the connected
    /// tachograph, stores its type and lets the wizard go on to the flash page.
    /// </summary>
    public class TachoSelectViewModel : PageViewModel, ITachoSelectViewModel
    {
        private readonly ITachoConnectModel model;
        private CancellationTokenSource token = new CancellationTokenSource();

        public TachoSelectViewModel(ITachoConnectModel model)
        {
            this.model = model;
            CanNext = false;
            CanPrevious = false;
            Description = WPResources.FieldFlash;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.ReadingParameters));
            Task.Run(() => IdentifyTacho());
        }

        /// <summary>
        /// Reads the tachograph type, keeps it in the database and enables Next; errors go to the error page.
        /// </summary>
        public void IdentifyTacho()
        {
            try
            {
                model.ResetTachoType();
                var tacho = model.GetTachoType(token);
                if (tacho != null)
                {
                    model.SetTachoTypeInDB(tacho);
                    CanNext = true;
                }
            }
            catch (Exception ex)
            {
                EA.Publish(new ThreadingExceptionMessage(this, ex));
            }
            finally
            {
                EA.Publish(new WizardContentBusyIndicatorMessage(false, string.Empty));
            }
        }

        public override bool Cancel()
        {
            token.Cancel();
            return base.Cancel();
        }
    }
}
