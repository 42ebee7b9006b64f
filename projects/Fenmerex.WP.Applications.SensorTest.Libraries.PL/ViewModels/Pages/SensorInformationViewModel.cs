/*
 * Builds a fixed four-row table of sensor details during construction. The model is taken as the
 * concrete SensorInformationModel and its sensor info is read once. Serial number, production
 * month and year, sensor type and manufacturer are then added as ParameterInfo rows, with the
 * manufacturer code translated through JrcManufacturerCodes and an unknown fallback. The rows are
 * not refreshed afterwards unless Options is replaced.
 */
using System;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models;
using Fenmerex.WP.Common.XCut.Constants;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages
{
    // Sensor information view model (for Optimo)
    public class SensorInformationViewModel : PageViewModel, ISensorInformationViewModel
    {
        private readonly SensorInformationModel model;
        private PaginatedObservableCollection<ParameterInfo> parameterOptions = new PaginatedObservableCollection<ParameterInfo>();

        public SensorInformationViewModel(ISensorInformationModel model)
        {
            if (model != null)
            {
                // A model that implements the interface but is not a SensorInformationModel fails
                // this cast with an InvalidCastException.
                this.model = (SensorInformationModel)model;
            }
            else
            {
                throw new ArgumentNullException("model", "SensorInformationViewModel constructed with null model");
            }

            Description = WPResources.WPSensorInformation;

            string manufacturer = string.Empty;
            var sensorInfo = this.model.GetSensorInfo();
            // On a miss, TryGetValue leaves manufacturer null, so the fallback assignment is what
            // supplies the display text for unknown codes.
            if (!JrcManufacturerCodes.Manufacturers.TryGetValue(sensorInfo.Manufacturer, out manufacturer))
            {
                manufacturer = WPResources.wspUnknown;
            }

            parameterOptions.Add(new ParameterInfo() { Name = WPResources.WPSerialNum, Value = sensorInfo.SerialNumber.ToString() });
            // Shown as the month, a slash, then the year, with no padding added here.
            parameterOptions.Add(new ParameterInfo() { Name = WPResources.ManufacturingDate, Value = sensorInfo.MonthOfProduction+"/"+ sensorInfo.YearOfProduction.ToString() });
            parameterOptions.Add(new ParameterInfo() { Name = WPResources.SensorType, Value = sensorInfo.TypeOfSensor.ToString() });
            parameterOptions.Add(new ParameterInfo() { Name = WPResources.WPManufacturer, Value = manufacturer });
            // The page size is set after all four rows are added, so it equals CountOriginal and
            // all the rows fit on one page.
            parameterOptions.PageSize = parameterOptions.CountOriginal;  // Optimo only

            NotifyOfPropertyChange(() => Options);
        }

        public PaginatedObservableCollection<ParameterInfo> Options
        {
            get { return parameterOptions; }
            set
            {
                parameterOptions = value;
                NotifyOfPropertyChange(() => Options);
            }
        }
    }

    public class ParameterInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
