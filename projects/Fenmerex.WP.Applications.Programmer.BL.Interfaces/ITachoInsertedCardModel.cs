namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// interface to allow the card inserted
    /// </summary>
    public interface ITachoInsertedCardModel
    {
        /// <summary>
        ///    Starts the automatic transition to the next wizard on a positive card inserted
        /// </summary>
        void StartAutoCardCheck(int durationInSeconds);
    }
}
