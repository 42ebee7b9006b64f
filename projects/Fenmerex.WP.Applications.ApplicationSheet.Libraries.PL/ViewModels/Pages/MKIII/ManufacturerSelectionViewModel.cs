/*
 * Builds a paged grid of manufacturer buttons for the sheet type chosen earlier in the wizard. The
 * wizard's Next and Previous are repurposed to move between grid pages. They only leave this page
 * when a manufacturer has been selected (forward) or the first grid page is showing (backward).
 * The current grid page lives in the shared model, and a handler registered in the constructor
 * copies it into the button collection whenever the model raises CurrentPageChanged.
 * OptionSelected stores the chosen manufacturer in the model and publishes an auto-advance
 * message.
 */
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ManufacturerSelectionViewModel : PageViewModel, IManufacturerSelectionViewModel
    {
        /// <summary>
        /// These are the button counts per grid page. The _landscape flag picks between them; it
        /// starts true, so getPageSize gives 28.
        /// </summary>
        private const int MAX_ITEMS_PER_PAGE_LANDSCAPE = 28;
        private const int MAX_ITEMS_PER_PAGE_PORTRAIT = 32;

        private const double BUTTON_MANUFACTURER_HEIGHT = 83;
        private const double BUTTON_MANUFACTURER_WIDTH = 105;
        
        private const string T20_RESDICT = "/Images/T20/T20";

        private readonly IApplicationSheetModel _model;
        private PaginatedObservableCollection<ICustomButton> _manufacturerOptions = new PaginatedObservableCollection<ICustomButton>();
        private bool _landscape = true;

        public ManufacturerSelectionViewModel(IApplicationSheetModel model)
        {
            this._model = model;

            this.Description = WPResources.ChooseManufacturer;

            // This handler keeps the collection's visible page in step with the model's page.
            // Incrementing or decrementing the model's CurrentPage relies on it to change what the
            // grid shows.
            this._model.Manufacturers.CurrentPageChanged += (s, e) => this._manufacturerOptions.CurrentPage = e.CurrentPage;
        }

        public PaginatedObservableCollection<ICustomButton> Options
        {
            get
            {
                return this._manufacturerOptions;
            }

            set
            {
                this._manufacturerOptions = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        /// <summary>
        /// The method returns true only when a manufacturer is selected. Otherwise, if more grid
        /// pages remain, it advances the model's page instead of leaving. For example, with
        /// TotalPages 3 and no selection on page 0, the check 0+1 &lt; 3 moves the grid to page 1,
        /// and CanNext becomes 1 &lt; 2, which is true. From page 2 no move happens and CanNext is
        /// false.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            bool toReturn = !(this._model.Manufacturers.CurrentManufacturer == null);

            if (this._manufacturerOptions.CurrentPage + 1 < this._manufacturerOptions.TotalPages && this._model.Manufacturers.CurrentManufacturer == null)
            {
                this._model.Manufacturers.CurrentPage++;
                this.NotifyOfPropertyChange(() => this.Options);

                this.CanPrevious = true;
            }

            this.CanNext = this._manufacturerOptions.CurrentPage < this._manufacturerOptions.TotalPages - 1;

            this.ParentRefresh();

            return toReturn;
        }

        /// <summary>
        /// The result is computed before any decrement, so the wizard leaves this page only when
        /// Back is pressed on grid page 0. From page 1, the grid steps to page 0, the method
        /// returns false, and Next is re-enabled because a later page now exists.
        /// </summary>
        public override bool CanWizardMoveBackwards()
        {
            bool toReturn = (this._manufacturerOptions.CurrentPage == 0);

            if (this._manufacturerOptions.CurrentPage - 1 >= 0)
            {
                this._model.Manufacturers.CurrentPage--;
                this.NotifyOfPropertyChange(() => this.Options);
            
                this.CanNext = true;
            }

            this.ParentRefresh();
            
            return toReturn;
        }

        /// <summary>
        /// Page size is applied before restoring the model's page, so the page index refers to the
        /// correct paging. The selection is cleared so that CanWizardMoveForward returns true only
        /// after a new choice. Previous stays enabled because Back either pages the grid or leaves
        /// this wizard page.
        /// </summary>
        public override void Populate()
        {
            this._manufacturerOptions = this.getManufacturers();

            this._manufacturerOptions.PageSize = this.getPageSize();
            this._manufacturerOptions.CurrentPage = this._model.Manufacturers.CurrentPage;
            this.NotifyOfPropertyChange(() => this.Options);

            this._model.Manufacturers.CurrentManufacturer = null;

            this.CanPrevious = true;
            this.CanNext = this._manufacturerOptions.CurrentPage < this._manufacturerOptions.TotalPages - 1;

            this.ParentRefresh();
        }

        /// <summary>
        /// Only manufacturers for the model's current sheet type are listed. Button sizes are the
        /// 105 by 83 base values scaled by ScreenSize. Images are looked up in the T20 resource
        /// dictionary under "svg_&lt;ButtonImage&gt;_up" and "svg_&lt;ButtonImage&gt;_down".
        /// </summary>
        private PaginatedObservableCollection<ICustomButton> getManufacturers()
        {
            List<IManufacturer> manufacturers = this._model.Manufacturers.GetAllManufacturers(this._model.SheetTypes.CurrentApplicationApplicationSheetType);
            PaginatedObservableCollection<ICustomButton> toReturn = new PaginatedObservableCollection<ICustomButton>();

            foreach (IManufacturer manufacturer in manufacturers)
            {
                CustomMenuButton btn = new CustomMenuButton();

                btn.Content = manufacturer.Name;
                btn.AssociatedIdentifier = manufacturer.ManufacturerID;
                btn.Width = ScreenSize.ScaleWidth(ManufacturerSelectionViewModel.BUTTON_MANUFACTURER_WIDTH);
                btn.Height = ScreenSize.ScaleHeight(ManufacturerSelectionViewModel.BUTTON_MANUFACTURER_HEIGHT);
                btn.CurrentBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + manufacturer.ButtonImage + "_up", ManufacturerSelectionViewModel.T20_RESDICT);
                btn.PressedBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + manufacturer.ButtonImage + "_down", ManufacturerSelectionViewModel.T20_RESDICT);
                btn.ActiveBackground = btn.CurrentBackground;

                toReturn.Add(btn);
            }

            return toReturn;
        }

        private int getPageSize()
        {
            return this._landscape ? MAX_ITEMS_PER_PAGE_LANDSCAPE : MAX_ITEMS_PER_PAGE_PORTRAIT;
        }

        /// <summary>
        /// Storing a non-null CurrentManufacturer makes the next CanWizardMoveForward call return
        /// true. The identifier is narrowed to short for the Manufacturer constructor.
        /// </summary>
        public void OptionSelected(CustomMenuButton selectedOption)
        {
            this.CanNext = true;

            this._model.Manufacturers.CurrentManufacturer = new Manufacturer((short)selectedOption.AssociatedIdentifier);

            EA.Publish(new AutoAdvanceWizardMessage());
        }
    }
}
