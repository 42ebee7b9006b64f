namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.WizardDefinitions
{
    // The wizard definitions the host registers by interface (part 163) and part 097 implements.
    public interface IKFactorWizardDefinition
    {
    }

    public interface ISensorSettingWizardDefinition
    {
    }
}
