// Declared in no part: written from its implementer (AddressDetails, part 137) and its callers, in the namespace they use.
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels
{
    public interface IAddressDetails
    {
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string AddressLine3 { get; set; }
        string AddressLine4 { get; set; }
        bool AddressLine1Validated { get; set; }
        bool AddressLine2Validated { get; set; }
        bool AddressLine3Validated { get; set; }
        bool AddressLine4Validated { get; set; }
    }
}
