// Declared in no part: implemented by SpeedTestModel (part 057) and taken by SpeedTestWizardDefinition (part 154);
// both files see it only through the namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models, so it is
// declared there. No caller uses a member through it.
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public interface ISpeedTestModel
    {
    }
}
