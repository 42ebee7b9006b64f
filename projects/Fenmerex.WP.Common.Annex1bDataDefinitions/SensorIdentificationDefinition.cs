/*
 * Groups four sensor identity parts, each in its own wrapper type behind a plain property: a
 * serial number, an approval number, an SC identifier and an OS identifier. The full constructor
 * takes all four from the caller. The parameterless one builds defaults, so the approval number
 * and SC identifier start as 8 bytes each and the OS identifier as 2 bytes, as their own
 * constructors set.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SensorIdentificationDefinition : ISensorIdentificationDefinition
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

        private SensorSCIdentifierDefinition sensorSCIdentifier;
        public SensorSCIdentifierDefinition SensorSCIdentifier
        {
            get { return sensorSCIdentifier; }
            set { sensorSCIdentifier = value; }
        }

        private SensorOSIdentifierDefinition sensorOSIdentifier;
        public SensorOSIdentifierDefinition SensorOSIdentifier
        {
            get { return sensorOSIdentifier; }
            set { sensorOSIdentifier = value; }
        }

        /// <summary>
        /// Keeps the caller's references directly; nothing is copied or checked, so null or shared
        /// instances pass straight through to the properties.
        /// </summary>
        public SensorIdentificationDefinition(
            SensorSerialNumberDefinition ssn,
            SensorApprovalNumberDefinition san,
            SensorSCIdentifierDefinition ssci,
            SensorOSIdentifierDefinition sosi)
        {
            SensorSerialNumber = ssn;
            SensorApprovalNumber = san;
            SensorSCIdentifier = ssci;
            SensorOSIdentifier = sosi;
        }

        /// <summary>
        /// Each field gets a separate new instance, so changing one default part never touches
        /// another object.
        /// </summary>
        public SensorIdentificationDefinition()
        {
            sensorSerialNumber = new SensorSerialNumberDefinition();
            sensorApprovalNumber = new SensorApprovalNumberDefinition();
            sensorSCIdentifier = new SensorSCIdentifierDefinition();
            sensorOSIdentifier = new SensorOSIdentifierDefinition();
        }
    }
}
