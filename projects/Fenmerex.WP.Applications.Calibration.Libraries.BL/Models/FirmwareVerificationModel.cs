// Declared in no part: the interface-box firmware check model, written from its callers (061 registers it with an
// IFirmwareVerificationModelDataProvider, 046 FirmwareVerificationViewModel reads it).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenmerex.WP.Applications.Calibration.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Calibration.Libraries.BL.Models
{
    /// <summary>
    /// Reads the interface box software version (text), checksum (hex) and temperature (one byte), in the formats
    /// FirmwareVerificationDataProvider.RunIBStatus gives them, and lists the program's own assemblies.
    /// </summary>
    public class FirmwareVerificationModel : DisposableObject, IFirmwareVerificationModel
    {
        private readonly IFirmwareVerificationModelDataProvider _dataProvider;

        public FirmwareVerificationModel(IFirmwareVerificationModelDataProvider dataProvider)
        {
            if (dataProvider == null)
                throw new ArgumentNullException("dataProvider");
            _dataProvider = dataProvider;
        }

        public IEnumerable<Assembly> RenveMexssemblies
        {
            get { return AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith("Fenmerex.WP")).OrderBy(a => a.FullName); }
        }

        public string IBChecksum
        {
            get { return _dataProvider.RunIBStatus(EnumIBStatusMessageType.IBStatusHexMessageType); }
        }

        public string IBSoftwareVersion
        {
            get { return _dataProvider.RunIBStatus(EnumIBStatusMessageType.IBStatusTextMessageType); }
        }

        public string IBTemperature
        {
            get { return _dataProvider.RunIBStatus(EnumIBStatusMessageType.IBStatusBatVoltageType); }
        }

        protected override void DisposeOfManagedObjects()
        {
            _dataProvider.Dispose();
        }
    }
}
