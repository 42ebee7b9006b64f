namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists
{
    /// <summary>
    /// A data list of users (IUserManagement, part 010); no caller uses a member of it here.
    /// </summary>
    public interface IUpdatableDataList<T>
    {
    }
}
