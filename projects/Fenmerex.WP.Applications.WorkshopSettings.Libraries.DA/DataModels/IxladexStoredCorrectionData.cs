/*
 * Holds a status flag and two 128-byte arrays created with each instance. The getters hand out the
 * live arrays, so writes through them change this object, and the setters store whatever array
 * they are given, with no length check.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class IxladexStoredCorrectionData : IIxladexStoredCorrectionData 
    {
        bool status;
        byte[] ixladexCalibrationData = new byte[128];
        byte[] writeCalibrationData = new byte[128];

        public bool Status
        {
            get { return status; }
            set { status = value; }
        }

        public byte[] IxladexCalibrationData
        {
            get { return ixladexCalibrationData; }
            set { ixladexCalibrationData = value; }
        }

        public byte[] WriteCalibrationdata
        {
            get { return writeCalibrationData; }
            set { writeCalibrationData = value; }
        } 

    }
}
