/*
 * Sends a chosen sensor division ratio to a model or reads it back, and shows the outcome as a
 * single name/value row. Both public methods turn the model's answer into text, falling back to a
 * failure string, and pass it to ShowDivider, which builds a fresh collection and assigns it to
 * Options so the bound view is notified.
 */
using System.Diagnostics;
using System.Linq.Expressions;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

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
            // The ratio is shown once the board accepts it.
            var result = _model.SetDivider(divider);
            // The enum is cast to byte, so the number is shown rather than the member name; a
            // member whose value is 4 shows as "4".
            ShowDivider(result ? ((byte)divider).ToString() : WPResources.Failed);
        }
        public void GetDivider()
        {
            // A null result means the board gave no answer.
            var result=_model.GetDivider();
            Debug.WriteLine("GetDivider " + result.ToString());
            // The null-conditional and the fallback turn a missing answer into the failure text
            // rather than an empty value.
            ShowDivider(result?.ToString() ?? WPResources.Failed);
        }

        /// <summary>
        /// Shows the ratio as one name/value row, as the sensor information page shows its results.
        /// </summary>
        private void ShowDivider(string value)
        {
            var options = new PaginatedObservableCollection<ParameterInfo>();
            options.Add(new ParameterInfo { Name = WPResources.DivisionRatio, Value = value });
            // Sizing the page to the row count keeps the single row on one page.
            options.PageSize = options.CountOriginal;
            // Going through the setter rather than the field raises the change notification.
            Options = options;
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
                // Without this the view keeps showing the previous collection.
                NotifyOfPropertyChange(() => Options);
            }
        }

        #endregion Properties
    }
}
