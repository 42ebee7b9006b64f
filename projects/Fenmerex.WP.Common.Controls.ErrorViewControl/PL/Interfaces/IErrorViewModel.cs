using Fenmerex.WP.Common.Controls.ErrorViewControl.BL.Interfaces;




namespace Fenmerex.WP.Common.Controls.ErrorViewControl.PL.Interfaces
{
    /// <summary>
    /// A read-only view of the error strings. Implementations set them at construction.
    /// </summary>
    public interface IErrorViewModel
    {
        /// <summary>
        /// The Main Error Title.
        /// </summary>
        string MainTitle { get; }

        /// <summary>
        /// The Error Code.
        /// </summary>
        string ErrorCodeText { get; }
    
        /// <summary>
        /// The Main Error Text to Display.
        /// </summary>
        string MainErrorText { get; }
    
        /// <summary>
        /// The Text used to direct the user back to the Start Up Screen.
        /// </summary>
        string HomeText { get; }
    
        /// <summary>
        /// The help hint shown to the user. It may be null when no help information was supplied.
        /// </summary>
        string HelpText { get; }
    }
}
