/*
 * Backs one wizard page that shows GNSS setup information. Populate disables both navigation
 * buttons and sets the home-button behaviour. Proceed then re-enables Next and publishes an
 * AutoAdvanceWizardMessage.
 */
using System.Diagnostics;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Applications.GNSS.BL;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.GNSS.PL.ViewModels
{
    public class GnssSetupInformationViewModel : PageViewModel
   {
      #region " Fields "

      private readonly GnssModel _model;
      private readonly ITachoType _tachoType;

      #endregion " Fields "

      #region " Constructors "

      public GnssSetupInformationViewModel(GnssModel model, IPageViewContext pageViewContext, ITachoDataProvider tachoDataProvider)
      {
          _model = model;
          // The tacho type is read from the database once, at construction. A failure in the data
          // provider therefore shows up when the page is created, not when it is shown.
          _tachoType = tachoDataProvider.GetTachoTypeFromDB();

         this.Description = pageViewContext.Description;
      }
      
      #endregion " Constructors "

      #region " Methods "

      public override void Populate()
      {
            Trace.WriteLine("GnssSetupInformationViewModel > Populate()");

         this.CanNext = false;
         this.CanPrevious = false;

         HomeButtonAction = EnumHomeButtonAction.HomeButtonObeyPerUpgradeProcessOrder;
      }
      
      /// <summary>
      /// Next has to be enabled again here because Populate turned it off. Previous stays disabled.
      /// </summary>
      public void Proceed()
      {
         CanNext = true;
         EA.Publish(new AutoAdvanceWizardMessage());
      }
      #endregion " Methods "
   }
}
