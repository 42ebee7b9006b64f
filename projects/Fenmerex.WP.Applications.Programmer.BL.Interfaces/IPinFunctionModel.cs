namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Pin Function Model Interface
    /// </summary>
    public interface IPinFunctionModel : ITachoCheckStatusModel, ITachoInsertedCardModel
    {
        /// <summary>
        /// Validates the tacho type.
        /// </summary>
        /// <returns></returns>
        bool ValidateTachoType();

        /// <summary>
        /// Verifies the pin.
        /// </summary>
        /// <param name="pinNumber">The pin number.</param>
        /// <returns></returns>
        bool VerifyPin(string pinNumber);

        /// <summary>
        /// Cancels the comms.
        /// </summary>
        void CancelComms();

        /// <summary>
        /// Stops the pin verification.
        /// </summary>
        void StopVerifyPin();

        /// <summary>
        /// gets a value indicating whether a workshop card has been detected
        /// </summary>
        bool WorkshopCardDetected { get; }

        /// <summary>
        /// Initialises in the background.
        /// </summary>
        void BackgroundInit();
    }
}
