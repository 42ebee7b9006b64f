/*
 * Pairs a software version with the time it was installed. The parameterless constructor fills
 * both with new default instances, so neither property starts null. The two-argument constructor
 * and the setters store whatever they are given, null included.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuSoftwareIdentificationDefinition : IVuSoftwareIdentificationDefinition
    {
        private VuSoftwareVersionDefinition vuSoftwareVersion;
        public VuSoftwareVersionDefinition VuSoftwareVersion
        {
            get { return vuSoftwareVersion; }
            set { vuSoftwareVersion = value; }
        }

        private VuSoftInstallationDateDefinition vuSoftInstallationDate;
        public VuSoftInstallationDateDefinition VuSoftInstallationDate
        {
            get { return vuSoftInstallationDate; }
            set { vuSoftInstallationDate = value; }
        }

        public VuSoftwareIdentificationDefinition()
        {
            this.vuSoftwareVersion = new VuSoftwareVersionDefinition();
            this.vuSoftInstallationDate = new VuSoftInstallationDateDefinition();
        }

        /// <summary>
        /// Stores the arguments without checking them, with the version first and the installation
        /// date second.
        /// </summary>
        public VuSoftwareIdentificationDefinition(VuSoftwareVersionDefinition version, VuSoftInstallationDateDefinition installDate)
        {
            this.vuSoftwareVersion = version;
            this.vuSoftInstallationDate = installDate;
        }
    }
}
