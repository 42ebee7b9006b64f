/*
 * Sets and reads the sensor divider ratio through the divider model, writing each request and each
 * reading to debug output. It also exposes a paginated list of name and value parameters for
 * binding.
 */
using System.Diagnostics;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages
{
    // Sensor Divider view model (for Optimo)
    public class SensorDividerViewModel : PageViewModel, ISensorDividerViewModel
    {
        private readonly ISensorDividerModel model;
        private PaginatedObservableCollection<ParameterInfo> parameterOptions;

        public void SetDividerRatio(EnumSensorDividerRatio divider)
        {
            Debug.WriteLine("SetDividerRatio to "+ divider.ToString());
            bool result = model.SetDivider(divider);
        }

        public void GetDivider()
        {
            // GetDivider returns a nullable int; when it has no value, ToString yields an empty
            // string and the debug line ends after the label.
            int? divider = model.GetDivider();
            Debug.WriteLine("GetDivider " + divider.ToString());
        }

        public PaginatedObservableCollection<ParameterInfo> Options
        {
            get { return parameterOptions; }
            // Assigning Options raises a change notice so that bound views reload the list.
            set
            {
                parameterOptions = value;
                NotifyOfPropertyChange(() => Options);
            }
        }
    }
}
