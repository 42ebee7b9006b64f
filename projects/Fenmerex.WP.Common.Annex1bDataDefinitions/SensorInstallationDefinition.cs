/*
 * Records two pairings of a sensor, the first and the current one. Each pairing is a pairing date
 * plus the approval number and serial number of the paired Vu. The six values sit in plain
 * read-write properties. The full constructor assigns them first-pairing then current-pairing, and
 * the parameterless one gives each its own default instance.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SensorInstallationDefinition : ISensorInstallationDefinition
    {
        /// <summary>
        /// First-pairing date. It shares its type with sensorPairingDateCurrent, so code reading
        /// the two must go by property, not by type.
        /// </summary>
        private SensorPairingDateDefinition sensorPairingDateFirst;
        public SensorPairingDateDefinition SensorPairingDateFirst
        {
            get { return sensorPairingDateFirst; }
            set { sensorPairingDateFirst = value; }
        }

        private VuApprovalNumberDefinition firstVuApprovalNumber;
        public VuApprovalNumberDefinition FirstVuApprovalNumber
        {
            get { return firstVuApprovalNumber; }
            set { firstVuApprovalNumber = value; }
        }

        private VuSerialNumberDefinition firstVuSerialNumber;
        public VuSerialNumberDefinition FirstVuSerialNumber
        {
            get { return firstVuSerialNumber; }
            set { firstVuSerialNumber = value; }
        }

        private SensorPairingDateDefinition sensorPairingDateCurrent;
        public SensorPairingDateDefinition SensorPairingDateCurrent
        {
            get { return sensorPairingDateCurrent; }
            set { sensorPairingDateCurrent = value; }
        }

        private VuApprovalNumberDefinition currentVuApprovalNumber;
        public VuApprovalNumberDefinition CurrentVuApprovalNumber
        {
            get { return currentVuApprovalNumber; }
            set { currentVuApprovalNumber = value; }
        }

        private VuSerialNumberDefinition currentVuSerialNumber;
        public VuSerialNumberDefinition CurrentVuSerialNumber
        {
            get { return currentVuSerialNumber; }
            set { currentVuSerialNumber = value; }
        }

        /// <summary>
        /// Parameters come in two groups of three, first pairing then current pairing. Because the
        /// groups have identical types, swapping them compiles without error and only shows as
        /// wrong data. References are stored uncopied and unchecked.
        /// </summary>
        public SensorInstallationDefinition(
            SensorPairingDateDefinition pairDateFirst,
            VuApprovalNumberDefinition approvalNumFirst,
            VuSerialNumberDefinition serialNumFirst,
            SensorPairingDateDefinition pairDateCurrent,
            VuApprovalNumberDefinition approvalNumCurrent,
            VuSerialNumberDefinition serialNumCurrent)
        {
            SensorPairingDateFirst = pairDateFirst;
            FirstVuApprovalNumber = approvalNumFirst;
            FirstVuSerialNumber = serialNumFirst;
            SensorPairingDateCurrent = pairDateCurrent;
            CurrentVuApprovalNumber = approvalNumCurrent;
            CurrentVuSerialNumber = serialNumCurrent;
        }

        /// <summary>
        /// The first and current fields get separate instances, so a default record never has both
        /// pairings pointing at the same object. Pairing dates start from a time value of 0, and Vu
        /// approval numbers from 8 bytes.
        /// </summary>
        public SensorInstallationDefinition()
        {
            sensorPairingDateFirst = new SensorPairingDateDefinition();
            firstVuApprovalNumber = new VuApprovalNumberDefinition();
            firstVuSerialNumber = new VuSerialNumberDefinition();
            sensorPairingDateCurrent = new SensorPairingDateDefinition();
            currentVuApprovalNumber = new VuApprovalNumberDefinition();
            currentVuSerialNumber = new VuSerialNumberDefinition();
        }
    }
}
