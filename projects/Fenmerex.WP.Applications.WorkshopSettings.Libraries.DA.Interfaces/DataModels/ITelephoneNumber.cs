// Declared in no part: written from its implementer (TelephoneNumber, part 137) and its callers, in the namespace they use.
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels
{
    public interface ITelephoneNumber : IIndividualSetting, ISettingValidated
    {
    }
}
