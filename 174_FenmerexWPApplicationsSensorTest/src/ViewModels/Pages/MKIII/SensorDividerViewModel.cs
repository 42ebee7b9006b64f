using System.Diagnostics;
using System.Linq.Expressions;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <image url="$(ProjectDir)\ClassDiagrams\Page.cd"/>
    public class SensorDividerViewModel : PageViewModel, ISensorDividerViewModel
    {
        #region Fields
        private ISensorDividerModel _model;
        private PaginatedObservableCollection<ParameterInfo> _parameterOptions;
        #endregion

        #region Constructor
        public SensorDividerViewModel(ISensorDividerModel model)
        {
            _model = model;
        }
        #endregion

        #region Properties
        public void SetDividerRatio(EnumSensorDividerRatio divider)
        {
            Debug.WriteLine("SetDividerRatio to " + divider.ToString());
            // The value SetDivider returns is not checked here; this method only writes the
            // requested ratio to the debug output.
            var result = _model.SetDivider(divider);
        }
        public void GetDivider()
        {
            // GetDivider reads the divider back only for diagnostics; the result goes to the debug
            // output and is not stored.
            var result=_model.GetDivider();
            Debug.WriteLine("GetDivider " + result.ToString());
        }
    
        /// <summary>
        /// Gets or sets the options displayed.
        /// </summary>
        /// <value>The options.</value>
        public PaginatedObservableCollection<ParameterInfo> Options
        {
            get { return _parameterOptions; }
            set
            {
                _parameterOptions = value;
                // The lambda lets Caliburn.Micro take the property name from the expression, so
                // renaming Options keeps the notification in step with the binding.
                NotifyOfPropertyChange(() => Options);
            }
        }

        #endregion Properties
    }
}
