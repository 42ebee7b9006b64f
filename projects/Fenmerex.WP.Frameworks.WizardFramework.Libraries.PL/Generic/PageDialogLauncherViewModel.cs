using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.Generic
{
  /// <summary>
  /// A 'page' to the wizard based UI that launches the specificed dialog
  /// </summary>
  public sealed class PageDialogLauncherViewModel
    : PageViewModel,
      IPageDialogLauncherViewModel
  {
    // PL
    readonly DialogShellViewModel dialogVm;

    // Control
    private readonly bool closeWizardOnOK;

    // IoC
    public PageDialogLauncherViewModel(IDialogPageViewModel dialogVm, bool closeWizardOnOK)
    {
      // The dialogVm is expected to contain everything necessary to fully drive the this.dialog
      this.dialogVm = new DialogShellViewModel(dialogVm);

      this.closeWizardOnOK = closeWizardOnOK;

      // When the dialog of the page is closed, if the user has selected ok, then, as a visual cue,
      // the wizard will advance to thanks page ensuring that the the user is confident of their
      // actions setting preferences to not show the details page, etc.
      CanNext = false;
    }
    /// <summary>
    /// By default the wizard closes once the dialog returns OK.
    /// </summary>
    public PageDialogLauncherViewModel(IDialogPageViewModel dialogVm)
      : this(dialogVm, true)
    {
    }

    protected override void OnViewLoaded(object view)
    {
      // deferred till now to ensure that this.Object and this.Context are set
      var dialogResult = WM.ShowDialog(this.dialogVm);
      if (dialogResult.GetValueOrDefault() && this.dialogVm.Result != null)
      {
        MessageBox.Show(this.dialogVm.Result.ToString());
      }

      // Cancel, a null result, or OK with closeWizardOnOK set all close the wizard; only OK with
      // it cleared advances.
      if (dialogResult != true || this.closeWizardOnOK)
      {
        EA.Publish(new CloseWizardMessage());
      }
      else
      {
        CanNext = true;

        // similar to the progress/marquee bar used in other pages that intend to auto advance the wizard
        EA.Publish(new AutoAdvanceWizardMessage());
      }
    }

    /// <summary>
    /// Populate, UpdateModel and Validate all forward to the wrapped dialog.
    /// </summary>
    public override void Populate()
    {
      this.dialogVm.Populate();
    }

    public override void UpdateModel()
    {
      this.dialogVm.UpdateModel();
    }

    public override bool Validate()
    {
      return this.dialogVm.Validate();
    }
  }
}
