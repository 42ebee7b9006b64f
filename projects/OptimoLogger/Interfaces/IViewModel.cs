namespace OptimoLogger.Interfaces
{
    /// <summary>
    /// Marks the program's view models (no part holds it; ShellViewModel implements it and nothing calls a member).
    /// </summary>
    public interface IViewModel
    {
    }
}
