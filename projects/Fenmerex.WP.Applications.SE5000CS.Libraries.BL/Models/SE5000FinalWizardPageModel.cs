/*
 * An empty implementation of ISE5000FinalWizardPageModel that adds no members of its own.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    public class SE5000FinalWizardPageModel : ISE5000FinalWizardPageModel
    {

    }
}
