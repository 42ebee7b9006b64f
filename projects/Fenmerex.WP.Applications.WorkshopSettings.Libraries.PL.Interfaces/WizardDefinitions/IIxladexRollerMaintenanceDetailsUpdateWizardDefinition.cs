// Declared in no part: the wizard-definition interface that part 154's definitions implement. No caller uses a
// member through it.
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions
{
    public interface IIxladexRollerMaintenanceDetailsUpdateWizardDefinition
    {
    }
}
