/*
 * Builds a read-only list of sensor facts for a wizard page. The constructor requires a non-null
 * model, casts it to the concrete SensorInformationModel and reads the sensor info once. It turns
 * that info into four name/value rows: serial number, manufacturing date, sensor type and
 * manufacturer. The rows sit in one PaginatedObservableCollection whose page size covers them all,
 * and the view binds to it through Options. ParameterInfo is the row type.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Constants;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System.Linq.Expressions;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SensorInformationViewModel : PageViewModel, ISensorInformationViewModel
    {
        #region Fields
        private SensorInformationModel _model;
        
        private PaginatedObservableCollection<ParameterInfo> _parameterOptions;
        #endregion

        #region Constructor
        public SensorInformationViewModel(ISensorInformationModel model)
        {
            _parameterOptions = new PaginatedObservableCollection<ParameterInfo>();
            if (model != null)
            {
                // The cast needs the concrete type, so any other ISensorInformationModel
                // implementation throws InvalidCastException here.
                _model = (SensorInformationModel) model;
            }
            else
            {
                throw new ArgumentNullException();
            }

            Description = WPResources.WPSensorInformation;


            // The info is read only once, here, so later changes in the model are not shown unless
            // Options is replaced.
            string manufacturer = string.Empty;
            var sensorInfo = _model.GetSensorInfo();
            // TryGetValue overwrites manufacturer when the lookup fails, so the Unknown resource
            // text is put in whenever the code is not in the table.
            if (!JrcManufacturerCodes.Manufacturers.TryGetValue(sensorInfo.Manufacturer, out manufacturer))
            {
                manufacturer = WPResources.wspUnknown;
            }

            _parameterOptions.Add(new ParameterInfo
            {
                Name = WPResources.WPSerialNum,
                Value = sensorInfo.SerialNumber.ToString()
            });
            _parameterOptions.Add(new ParameterInfo
            {
                Name = WPResources.ManufacturingDate,
                Value = sensorInfo.MonthOfProduction + "/" + sensorInfo.YearOfProduction
            });
            _parameterOptions.Add(new ParameterInfo
            {
                Name = WPResources.SensorType,
                Value = sensorInfo.TypeOfSensor.ToString()
            });
            _parameterOptions.Add(new ParameterInfo
            {
                Name = WPResources.WPManufacturer,
                Value = manufacturer
            });
            // Updated on 30-May-013 for US029-F10-Display the information in single page
            _parameterOptions.PageSize = _parameterOptions.CountOriginal;
            // This is raised because the rows were added to the field directly rather than through
            // the Options setter.
            NotifyOfPropertyChange(()=>Options);
            

        }
        #endregion
        #region Properties

 
        //Public View Binding Parameter
        public PaginatedObservableCollection<ParameterInfo> Options
        {
            get
            {
                return _parameterOptions;
            }

            set
            {
                _parameterOptions = value;
                NotifyOfPropertyChange(()=>Options);
            }
        }
             

        #endregion


    }
    //Parameter Structure to export the relevant data to a View
    public class ParameterInfo
    {

        #region Properties
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _value;
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        #endregion
    }
}
