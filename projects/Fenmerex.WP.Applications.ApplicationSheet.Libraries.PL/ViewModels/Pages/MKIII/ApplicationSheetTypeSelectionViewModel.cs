/*
 * Builds the first wizard page, where the user picks an application sheet type from a set of menu
 * buttons. Populate asks the model for every sheet type and turns each one into a button carrying
 * the type's value. It also resets the model's current type and disables both wizard directions.
 * The page moves on only through OptionSelected, which writes the chosen type back to the shared
 * model and publishes an auto-advance message. Later pages read that type from the same model.
 */
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System.Collections.Generic;
using System.Windows;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ApplicationSheetTypeSelectionViewModel : PageViewModel, IApplicationSheetTypeSelectionViewModel
    {
        private readonly IApplicationSheetModel _model;
        private PaginatedObservableCollection<ICustomButton> _sheetTypeOptions = new PaginatedObservableCollection<ICustomButton>();

        public ApplicationSheetTypeSelectionViewModel(IApplicationSheetModel model)
        {
            this._model = model;

            this.Description = WPResources.WPApplicationSheetType;
        }

        public PaginatedObservableCollection<ICustomButton> Options
        {
            get
            {
                return this._sheetTypeOptions;
            }

            set
            {
                this._sheetTypeOptions = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        /// <summary>
        /// Rebuilds the buttons on every populate, so sheet types added to the model since the last
        /// visit appear. It also resets the model's current sheet type to the enum's zero value
        /// until the user picks one.
        /// </summary>
        public override void Populate()
        {
            this._sheetTypeOptions = this.getSheetTypes();

            this._model.SheetTypes.CurrentApplicationApplicationSheetType = 0;

            this.ParentRefresh();

            // Both buttons stay off on this page. Forward movement comes from the
            // AutoAdvanceWizardMessage sent by OptionSelected, not from Next.
            this.CanNext = false;
            this.CanPrevious = false;
        }

        /// <summary>
        /// Maps each sheet type to a button. The type value is stored as a short in
        /// AssociatedIdentifier so that OptionSelected can cast it back. Images are resource keys
        /// built from ButtonImage: for ButtonImage "oil", the keys are "svg_oil_up" and
        /// "svg_oil_down". The active state reuses the up image.
        /// </summary>
        private PaginatedObservableCollection<ICustomButton> getSheetTypes()
        {
            List<IApplicationSheetType> applicationSheetTypes = this._model.SheetTypes.GetAllApplicationSheetTypes();
            PaginatedObservableCollection<ICustomButton> toReturn = new PaginatedObservableCollection<ICustomButton>();
            
            foreach (IApplicationSheetType applicationSheetType in applicationSheetTypes)
            {
                CustomMenuButton btn = new CustomMenuButton();

                btn.AssociatedText = applicationSheetType.Name;
                btn.AssociatedIdentifier = (short)applicationSheetType.Type;
                btn.CurrentBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + applicationSheetType.ButtonImage + "_up");
                btn.PressedBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + applicationSheetType.ButtonImage + "_down");
                btn.ActiveBackground = btn.CurrentBackground;

                toReturn.Add(btn);
            }

            // Sets the page size to CountOriginal, so every sheet type fits on one page. With 5
            // types, for example, the page size is 5.
            toReturn.PageSize = (int)toReturn.CountOriginal;

            return toReturn;
        }

        /// <summary>
        /// The EULA check runs before base.OnViewLoaded. On failure the SyleliaException is thrown
        /// and base loading never runs.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (!EULAValidation.AllowApplicationStart())
            {
                throw new SyleliaException("EULA validation failed", EnumErrorCode.EULA, new SyleliaAppExtendedExceptionInfo());
            }

            base.OnViewLoaded(view);
        }

        /// <summary>
        /// Enables Next and stores the selection before publishing the message, so the wizard sees
        /// a chosen type when it acts on the message. The identifier goes short to int to enum,
        /// which is the reverse of the cast in getSheetTypes.
        /// </summary>
        public void OptionSelected(CustomMenuButton selectedOption)
        {
            this.CanNext = true;

            this._model.SheetTypes.CurrentApplicationApplicationSheetType = (EnumApplicationSheetType)(int)selectedOption.AssociatedIdentifier;

            EA.Publish(new AutoAdvanceWizardMessage());
        }
    }
}
