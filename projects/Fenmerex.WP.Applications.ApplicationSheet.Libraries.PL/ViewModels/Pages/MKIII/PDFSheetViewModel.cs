/*
 * Displays the application sheet PDF for the vehicle and sheet type already chosen in the shared
 * model, as the final wizard page. The view binds PDFPath, which the model resolves from the
 * vehicle, the current language culture code and the sheet type. The page title is built from the
 * sheet type name, manufacturer, model and model year. When the page deactivates, the PDF viewer
 * named "pdf" in the loaded view is disposed.
 */
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.PDFViewerControl;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.ViewModels.Pages.MKIII
{
    public class PDFSheetViewModel : PageViewModel, IPDFSheetViewModel
    {
        private readonly IApplicationSheetModel _model;

        private UserControlBase attachedView;

        /// <summary>
        /// setPageDescription dereferences the current vehicle and the matching sheet type. Both
        /// must therefore be set in the model before this view model is constructed.
        /// </summary>
        public PDFSheetViewModel(IApplicationSheetModel model)
        {
            this._model = model;
            this.HomeButtonAction = EnumHomeButtonAction.BACK;

            this.setPageDescription();
        }

        /// <summary>
        /// Throws if no vehicle is selected rather than asking the model for a path with a null
        /// vehicle.
        /// </summary>
        public string PDFPath
        {
            get
            {
                if (this._model.Vehicles.CurrentVehicle == null)
                    throw new Exception("No vehicle selected");

                return this._model.Vehicles.GetSheetFilePath(this._model.Vehicles.CurrentVehicle, this._model.CurrentLanguageCultureCode, true, this._model.SheetTypes.CurrentApplicationApplicationSheetType);
            }
        }

        /// <summary>
        /// Next is off because this is the last page. The description is rebuilt because the
        /// vehicle or sheet type may have changed since construction or the previous visit.
        /// </summary>
        public override void Populate()
        {
            this.CanNext = false;
            this.CanPrevious = true;

            this.setPageDescription();
        }
        
        /// <summary>
        /// Only a UserControlBase view is kept. OnDeactivateAsync needs its FindName to reach the
        /// PDF viewer.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (view is UserControlBase)
            {
                this.attachedView = ((UserControlBase)view);
            }
        }

        /// <summary>
        /// Disposes the viewer before base deactivation. If no view was loaded or no element named
        /// "pdf" is a PDFViewer, nothing is disposed.
        /// </summary>
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            if (this.attachedView != null)
            {
                var pdfControl = this.attachedView.FindName("pdf") as PDFViewer;
                if (pdfControl != null)
                {
                    pdfControl.Dispose();
                }
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Produces "type &gt; manufacturer &gt; model year". Lowercasing first is required because
        /// ToTitleCase leaves all-caps words unchanged. For example, "OIL &gt; ACME &gt; ROADSTER
        /// 2015" becomes "Oil &gt; Acme &gt; Roadster 2015" under the current thread culture.
        /// </summary>
        private void setPageDescription()
        {
            IApplicationSheetType ast = this._model.SheetTypes.GetAllApplicationSheetTypes().Find(st => st.Type.Equals(this._model.SheetTypes.CurrentApplicationApplicationSheetType));

            string tempDescription = string.Format(
                                        "{0} > {1} > {2} {3}",
                                        ast.Name,
                                        this._model.Vehicles.CurrentVehicle.ManufacturerName.Trim(),
                                        DecideVehicleModelString(this._model.Vehicles.CurrentVehicle),
                                        this._model.Vehicles.CurrentVehicle.ModelYearCurrentLanguage.Trim()
                                     );

            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            TextInfo textInfo = currentCulture.TextInfo;
            tempDescription = textInfo.ToLower(tempDescription);
            tempDescription = textInfo.ToTitleCase(tempDescription);

            this.Description = tempDescription;
        }

        /// <summary>
        /// A non-empty ResourceID takes precedence and is looked up in WPResources for a localized
        /// model name. Otherwise the trimmed ModelName is used.
        /// </summary>
        private string DecideVehicleModelString(IVehicle veh)
        {
            string vehicleModelString = string.Empty;

            if (!string.IsNullOrEmpty(veh.ResourceID))
            {
                vehicleModelString = WPResources.ResourceManager.GetString(veh.ResourceID);
            }
            else
            {
                vehicleModelString = veh.ModelName.Trim();
            }

            return vehicleModelString;
        }
    }
}
