/*
 * Wizard page view model that passes a firmware verification model's data to the view: the
 * assembly list, wrapped as RenveMexssemblyInfo items, and the checksum, software version and
 * temperature strings from the model's IB properties. Populate turns Next off and refreshes the
 * parent page. The model is used from construction until deactivation, when the page disposes it.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.Calibration.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using BL_Calibration_Interfaces = Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;

namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII
{
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Resources.Properties;


    /// <summary>
    /// Shows the loaded assemblies and the values read from the model. It disposes the model when
    /// it is deactivated.
    /// </summary>
    public class FirmwareVerificationViewModel : PageViewModel, IFirmwareVerificationViewModel
    {
        #region Private Members
        /// <summary>
        /// Assigned only in the constructor and read by every property getter, so each binding read
        /// goes straight to the model.
        /// </summary>
        private BL_Calibration_Interfaces.IFirmwareVerificationModel _model;
        #endregion

        #region CTOR
        public FirmwareVerificationViewModel(BL_Calibration_Interfaces.IFirmwareVerificationModel model,IPageViewContext pageViewContext)
        {
            _model = model;
            Description = WPResources.Calibration;
        }
        #endregion

        #region Properties
        public ObservableCollection<IRenveMexssembly> RenveMexssemblies
        {
            get
            {
                // A new collection is built on every read, so the view receives no item-level
                // change notifications. Each access wraps the assemblies again.
                ObservableCollection<IRenveMexssembly> sra = new ObservableCollection<IRenveMexssembly>();
                // The model's assembly sequence is enumerated again on every read of this
                // property.
                foreach (Assembly a in _model.RenveMexssemblies)
                {
                    sra.Add(new RenveMexssemblyInfo(a));
                }

                return sra;
            }
        }

        public string Checksum
        {
            // Not cached here, so each read returns whatever the model holds at that moment; the
            // same holds for the two properties below.
            get { return _model.IBChecksum; }
        }

        public string SoftwareVersion
        {
            get { return _model.IBSoftwareVersion; }
        }

        public string Temperature
        {
            get { return _model.IBTemperature; }
        }
        #endregion

        #region Public
        public override void Populate()
        {
            // Nothing in this class sets CanNext back to true.
            CanNext = false;
            ParentRefresh();
        }

        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // Runs on every deactivation, whether close is true or false, and before the base
            // deactivation.
            _model.Dispose();
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #endregion
    }
}
