/*
 * Offers the choices of a rolling-road page: confirm the L factor automatically or manually, or
 * open a speed-verification sub-wizard. Each confirm button clears the model's sub-wizard flag,
 * confirms on the model, enables Next and asks the wizard to advance. The model is disposed on
 * leaving only if no confirmation has enabled Next.
 */
using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
  public class RollingRoadFrenchViewModel : PageViewModel, IRollingRoadFrenchViewModel
  {
    #region ViewModel Properties

    public string Title { get; set; }

    #endregion

    #region Constructor
    public RollingRoadFrenchViewModel(IRollingRoadFrenchModel model)
    {
      myModel = model;
      if (model == null)
      {
        throw new ArgumentNullException(nameof(model));
      }
      Description = Description = string.Format("{0} {1}", WPResources.WPFenmerex,
                                  WPResources.WPRollingRoadUpperCase);
      CanNext = false;
    }

    #endregion

    #region Overriden Methods
    protected override Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
    {
      // After either confirmation CanNext is true, so the model is left undisposed when the wizard
      // moves on.
      if(!CanNext)
        myModel.Dispose();

      return base.OnDeactivateAsync(close, cancellationToken);
    }
    #endregion

    #region Public Methods

    public void AutomaticLFactorButton()
    {
      myModel.InSubWizard = false;
      myModel.AutomaticLFactorConfirmed();
      CanNext = true;
      EA.Publish(new AutoAdvanceWizardMessage());
    }

    public void SpeedVerificationButton()
    {
      // Hands this same model instance to the sub-wizard and leaves CanNext unchanged, so this
      // page still needs a confirmation before it can move on.
      EA.Publish(new SpeedVerificationFrWizardMessage(myModel));
    }

    public void ManualLFactorButton()
    {
      myModel.InSubWizard = false;
      myModel.ManualLFactorConfirmed();
      CanNext = true;
      EA.Publish(new AutoAdvanceWizardMessage());
    }
    #endregion

    #region Private Members

    private IRollingRoadFrenchModel myModel;

    #endregion
  }
}
