/*
 * Holds a tachograph serial number together with a manufacturer id and a vehicle id as three plain
 * integers. The constructor stores all three, and each property reads and writes its own backing
 * field with no validation, so zero, negative or mismatched values pass through unchanged and any
 * holder of the message can overwrite them later.
 */
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages
{
    /// <summary>
    /// Carries a verified serial number with the matched manufacturer and vehicle ids. All three
    /// properties can be changed after construction.
    /// </summary>
    public class TachoVerifiedMessage
    {
        private int _serialNumber;
        private int _manufacturerId;
        private int _vehicleId;

        public int SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                _serialNumber = value;
            }
        }

        public int ManufacturerID
        {
            get
            {
                return _manufacturerId;
            }
            set
            {
                _manufacturerId = value;
            }
        }

        public int VehicleID
        {
            get
            {
                return _vehicleId;
            }
            set
            {
                _vehicleId = value;
            }
        }

        /// <summary>
        /// Arguments are stored in the order serial number, manufacturer, vehicle; because all
        /// three are int, swapping two of them at a call site still compiles.
        /// </summary>
        public TachoVerifiedMessage(int serialNumber, int manufacturerId, int vehicleId)
        {
            _serialNumber = serialNumber;
            _manufacturerId = manufacturerId;
            _vehicleId = vehicleId;
        }
    }
}
