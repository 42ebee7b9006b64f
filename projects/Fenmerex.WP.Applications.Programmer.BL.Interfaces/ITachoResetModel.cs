namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// interface to define the TachoResetModel class
    /// </summary>
    public interface ITachoResetModel
    {
        /// <summary>
        /// Reset the selected tacho in the system
        /// </summary>
        void ResetTacho();
    }
}
