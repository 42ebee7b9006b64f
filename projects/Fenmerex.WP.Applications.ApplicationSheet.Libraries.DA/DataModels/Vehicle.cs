/*
 * Vehicle model record filled by VehicleDataProvider. The id is fixed at construction, and the
 * descriptive strings and sheet-availability flags are plain settable properties. The setters do
 * no validation, so any combination of flags can be stored, including none at all.
 */
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels
{
    public class Vehicle : IVehicle
    {
        #region Fields
        /// <summary>
        /// The field is readonly and only the int constructor sets it. A Vehicle built with the
        /// parameterless constructor reports VehicleID 0.
        /// </summary>
        private readonly int _vehicleID;
        private string _ManufacturerName;
        private string _ModelName;
        /// <summary>
        /// The model year is kept as text rather than a number, matching how getVehicleData copies
        /// the trimmed column value.
        /// </summary>
        private string _ModelYear;
        private string _ModelYearCurrentLanguage;
        private string _ResourceID;
        private string _ButtonImage;
        private bool _HasDigitalSheet;
        private bool _HasAnalogSheet;
        private bool _HasM1N1Sheet;
        private bool _HasERSLSheet;
        #endregion

        #region Constructors
        public Vehicle()
        {
        }
        public Vehicle(int vehicleId)
        {
            _vehicleID = vehicleId;
        }
        #endregion

        #region Properties
        public int VehicleID
        {
            get
            {
                return _vehicleID;
            }
        }

        /// <summary>
        /// Holds the manufacturer's name as plain text, not a reference to a Manufacturer object.
        /// </summary>
        public string ManufacturerName
        {
            get
            {
                return _ManufacturerName;
            }
            set
            {
                _ManufacturerName = value;
            }
        }

        public string ModelName
        {
            get
            {
                return _ModelName;
            }
            set
            {
                _ModelName = value;
            }
        }

        public string ModelYear
        {
            get
            {
                return _ModelYear;
            }
            set
            {
                _ModelYear = value;
            }
        }

        public string ModelYearCurrentLanguage
        {
            get
            {
                return _ModelYearCurrentLanguage;
            }
            set
            {
                _ModelYearCurrentLanguage = value;
            }
        }

        public string ResourceID
        {
            get
            {
                return _ResourceID;
            }
            set
            {
                _ResourceID = value;
            }
        }


        /// <summary>
        /// For vehicles loaded by VehicleDataProvider this holds a composite key built from the
        /// sheet-type letter, manufacturer, model and year, for example "D_Acme_X1_Y".
        /// </summary>
        public string ButtonImage
        {
            get
            {
                return _ButtonImage;
            }
            set
            {
                _ButtonImage = value;
            }
        }

        /// <summary>
        /// The sheet flags are independent, so a vehicle may offer several sheet types at once.
        /// VehicleDataProvider picks the button prefix from them in the order Digital, Analog,
        /// ERSL.
        /// </summary>
        public bool HasDigitalSheet
        {
            get
            {
                return _HasDigitalSheet;
            }
            set
            {
                _HasDigitalSheet = value;
            }
        }

        public bool HasAnalogSheet
        {
            get
            {
                return _HasAnalogSheet;
            }
            set
            {
                _HasAnalogSheet = value;
            }
        }

        public bool HasM1N1Sheet
        {
            get
            {
                return _HasM1N1Sheet;
            }
            set
            {
                _HasM1N1Sheet = value;
            }
        }

        public bool HasERSLSheet
        {
            get
            {
                return _HasERSLSheet;
            }
            set
            {
                _HasERSLSheet = value;
            }
        }
        #endregion
    }
}
