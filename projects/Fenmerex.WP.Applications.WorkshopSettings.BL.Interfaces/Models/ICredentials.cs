// Declared in no part: written from its implementer (Credentials, part 057) and its callers, in the namespace they use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Media;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models
{
    /// <summary>The account ImpersonationModel (UserImpersonation library) logs on.</summary>
    public interface ICredentials : Fenmerex.WP.Common.Services.Contracts.UserImpersonation.ICredentials
    {
    }
}
