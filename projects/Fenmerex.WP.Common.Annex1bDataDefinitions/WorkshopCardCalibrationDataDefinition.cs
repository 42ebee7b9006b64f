/*
 * Holds a workshop card's calibration data: a ushort total, a pointer to the newest record and the
 * list of calibration records. The pointer uses NoOfCalibrationRecordsDefinition, the same type
 * WorkshopCardApplicationIdentificationDefinition uses for its calibration record count. The
 * total, pointer and list are stored independently, and nothing here derives the total or the
 * pointer from the list.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class WorkshopCardCalibrationDataDefinition : IWorkshopCardCalibrationDataDefinition
    {
        private ushort calibrationTotalNumber;
        public ushort CalibrationTotalNumber
        {
            get { return calibrationTotalNumber; }
            set { calibrationTotalNumber = value; }
        }

        private NoOfCalibrationRecordsDefinition calibrationPointerNewestRecord;
        public  NoOfCalibrationRecordsDefinition CalibrationPointerNewestRecord
        {
            get { return calibrationPointerNewestRecord; }
            set { calibrationPointerNewestRecord = value; }
        }

        private List<WorkshopCardCalibrationRecordDefinition> calibrationRecords;
        public  List<WorkshopCardCalibrationRecordDefinition> CalibrationRecords
        {
            get { return calibrationRecords; }
            set { calibrationRecords = value; }
        }

        public WorkshopCardCalibrationDataDefinition(ushort number, NoOfCalibrationRecordsDefinition pointer, List<WorkshopCardCalibrationRecordDefinition> records)
        {
            calibrationTotalNumber = number;
            calibrationPointerNewestRecord = pointer;
            calibrationRecords = records;
        }

        /// <summary>
        /// The default is a zero total, a new pointer wrapper and an empty list, so no member
        /// starts null.
        /// </summary>
        public WorkshopCardCalibrationDataDefinition()
        {
            calibrationTotalNumber = 0;
            calibrationPointerNewestRecord = new NoOfCalibrationRecordsDefinition();
            calibrationRecords = new List<WorkshopCardCalibrationRecordDefinition>();
        }
    }
}
