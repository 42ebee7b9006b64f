namespace Fenmerex.WP.Common.Controls.ErrorViewControl.BL.Interfaces
{
    /// <summary>
    /// The display strings for one fault. Any member may be null, so consumers must allow for that.
    /// </summary>
    public interface IErrorInfo
    {
        /// <summary>
        /// The type of exception that has been thrown.
        /// </summary>
        string Category { get; }

        /// <summary>
        /// The error code returned.
        /// </summary>
        string ErrorCode { get; }

        /// <summary>
        /// The main text to display to the user.
        /// </summary>
        string MainText { get; }

        /// <summary>
        /// Information on where to go for Help.
        /// </summary>
        string HelpInfo { get; }

        /// <summary>
        /// Information on where to go for Home.
        /// </summary>
        string HomeInfo { get; }
    }
}
