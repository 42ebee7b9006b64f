// Declared in no part: written from its implementer (DeviceInformationDatabase, part 137) and its callers, in the namespace they use.
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels
{
    public interface IDeviceInformationDatabase
    {
        string Language { get; set; }
        string Country { get; set; }
        string RollingRoadTestSpeed { get; set; }
        string FixedDistance1 { get; set; }
        string FixedDistance2 { get; set; }
    }
}
