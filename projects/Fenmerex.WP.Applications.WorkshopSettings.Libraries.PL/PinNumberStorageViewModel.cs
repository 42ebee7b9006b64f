/*
 * Lists stored technician card names and PINs seven to a page and lets the user pick one to edit.
 * Every activation reloads the full list from GetAllCardDetails into pinInfo, while
 * DisplayedPinInfo holds only the page on screen. The wizard's Next and Previous buttons are
 * repurposed to page through pinInfo and never leave the page. Picking an entry copies its name,
 * PIN and absolute position into the pin storage model, then sends
 * CardHolderDetailsUpdateWizardMessage with that model.
 */
using System.Linq;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class PinNumberStorageViewModel : PageViewModel, IPinNumberStorageViewModel
    {
        protected IPinNumberStorageModel pinNumberModel; 

        public CustomPaginObservableCollection<ITechnicianPinInfo> DisplayedPinInfo
        {
            get { return displayedPinInfo; }
            set
            {
                displayedPinInfo = value;
                NotifyOfPropertyChange(() => DisplayedPinInfo);
            }
        }
        
        /// <summary>
        /// Holds every loaded card and the paging position. DisplayedPinInfo is set from its page
        /// results.
        /// </summary>
        private CustomPaginObservableCollection<ITechnicianPinInfo> pinInfo = new CustomPaginObservableCollection<ITechnicianPinInfo>();

        /// <summary>
        /// Reset by Cancel, so the next visit starts on the first page instead of the one last
        /// shown.
        /// </summary>
        private bool firstLoad = true;

        private readonly ILanguage language;

        private CustomPaginObservableCollection<ITechnicianPinInfo> displayedPinInfo = new CustomPaginObservableCollection<ITechnicianPinInfo>();
              
        public PinNumberStorageViewModel(IPinNumberStorageModel pinNumberModel, IPageViewContext pageViewContext, ILanguageModel languageModel)
            : base()
        {
            this.pinNumberModel = pinNumberModel;            
            this.language = languageModel.ReturnSelectedLanguage();

            //Set up the wizard menu model states
            CanPrevious = false;

            Description = "Pin Number Storage Page";
        }

       
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {                 
            // Reloaded on every activation, so changes saved on the details page appear when the
            // user comes back.
            pinInfo.SourceData = pinNumberModel.GetAllCardDetails();

            // The first visit sets the page size and starts at the first page. Later visits, such
            // as after editing a card, show the current page again with the reloaded data.
            if (firstLoad)
            {
                pinInfo.PageSize = 7;
                DisplayedPinInfo = pinInfo.First();
                // Next is enabled only when pinInfo reports a further page.
                CanNext = pinInfo.CanPageForwards();
                firstLoad = false;

            }
            else
            {
                DisplayedPinInfo = pinInfo.GetPage();
                ParentRefresh();
            }
            
            await base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Called when the forward button is pressed 
        /// by the user. Shows the next page of stored pins.
        /// </summary>
        /// <returns>Always false, the wizard stays on this page.</returns>
        public override bool CanWizardMoveForward()
        {
                        
            // Moves pinInfo one page on. Next and Previous are then recalculated from its new
            // position.
            DisplayedPinInfo = pinInfo.PageForwards();

            CanNext = pinInfo.CanPageForwards();
            CanPrevious = pinInfo.CanPageBackwards();
            ParentRefresh();

            //Stay on this page, only the displayed pins change
            return false;
        }              

        public override bool CanWizardMoveBackwards()
        {            
            // Mirror of CanWizardMoveForward: moves one page back and recalculates both buttons.
            DisplayedPinInfo = pinInfo.PageBackwards();
            CanNext = pinInfo.CanPageForwards();
            CanPrevious = pinInfo.CanPageBackwards();
            ParentRefresh();
            //Stay on this page, only the displayed pins change
            return false;
        }

        public override bool Cancel()
        {
            // Clears the loaded cards and resets firstLoad before the normal cancel runs.
            pinInfo.RemoveAllItems();

            firstLoad = true;
            return base.Cancel();
        }
        
        public void EditCardInfo(object item, object index)
        {
            var Item = item as ITechnicianPinInfo;
            // index is the row within the displayed page, so the page's CurrentIndex is added: row
            // 2 with a CurrentIndex of 7 gives 9. The cast throws if index is not a boxed int.
            var editIndex = (int)index + pinInfo.CurrentIndex;
            pinNumberModel.CardHolderName = Item.WorkshopCardHolderName;
            pinNumberModel.WorkshopCardPin = Item.WorkshopCardPinCode;
            pinNumberModel.CardStorageIndex = editIndex;

            // The details page later saves with CardStorageIndex plus one.
            EA.Publish(new CardHolderDetailsUpdateWizardMessage(pinNumberModel));
        }

    }
}
