/*
 * Collects calibration records in a list beside a separate count. The count is a byte, so it can
 * state at most 255 records, yet the list has no such limit. Neither the properties nor the
 * constructor keep the count and the list length equal. A default instance starts with a count of
 * 0 and an empty list.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuCalibrationDataDefinition : IVuCalibrationDataDefinition
    {
        private byte noOfVuCalibrationRecords;
        public byte NoOfVuCalibrationRecords
        {
            get { return noOfVuCalibrationRecords; }
            set { noOfVuCalibrationRecords = value; }
        }

        private List<VuCalibrationRecordDefinition> vuCalibrationRecords;
        public List<VuCalibrationRecordDefinition> VuCalibrationRecords
        {
            get { return vuCalibrationRecords; }
            set { vuCalibrationRecords = value; }
        }

        public VuCalibrationDataDefinition(byte noOfRecords, List<VuCalibrationRecordDefinition> records)
        {
            NoOfVuCalibrationRecords = noOfRecords;
            VuCalibrationRecords = records;
        }

        public VuCalibrationDataDefinition()
        {
            noOfVuCalibrationRecords = 0;
            vuCalibrationRecords = new List<VuCalibrationRecordDefinition>();
        }
    }
}
