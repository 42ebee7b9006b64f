/*
 * Describes a paired sensor by its serial number, approval number and first pairing date, each in
 * its own wrapper behind a plain read-write property.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SensorPairedDefinition : ISensorPairedDefinition
    {
        private SensorSerialNumberDefinition sensorSerialNumber;

        public SensorSerialNumberDefinition SensorSerialNumber
        {
            get { return sensorSerialNumber; }
            set { sensorSerialNumber = value; }
        }

        private SensorApprovalNumberDefinition sensorApprovalNumber;

        public SensorApprovalNumberDefinition SensorApprovalNumber
        {
            get { return sensorApprovalNumber; }
            set { sensorApprovalNumber = value; }
        }

        private SensorPairingDateDefinition sensorPairingDateFirst;

        public SensorPairingDateDefinition SensorPairingDateFirst
        {
            get { return sensorPairingDateFirst; }
            set { sensorPairingDateFirst = value; }
        }

        /// <summary>
        /// Stores the three given references as they are, with no copy and no null check.
        /// </summary>
        public SensorPairedDefinition(
            SensorSerialNumberDefinition serNum,
            SensorApprovalNumberDefinition apprvNum,
            SensorPairingDateDefinition pairDate)
        {
            SensorSerialNumber = serNum;
            SensorApprovalNumber = apprvNum;
            SensorPairingDateFirst = pairDate;
        }

        /// <summary>
        /// Builds a separate default for each part: the approval number starts as 8 bytes and the
        /// pairing date wraps a time value of 0.
        /// </summary>
        public SensorPairedDefinition()
        {
            sensorSerialNumber = new SensorSerialNumberDefinition();
            sensorApprovalNumber = new SensorApprovalNumberDefinition();
            sensorPairingDateFirst = new SensorPairingDateDefinition();
        }
    }
}
