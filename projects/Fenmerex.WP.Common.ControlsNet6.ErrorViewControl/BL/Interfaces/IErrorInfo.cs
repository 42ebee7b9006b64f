/*
 * Read-only set of five display strings describing one error, for an error view.
 */
namespace Fenmerex.WP.Common.ControlsNet6.ErrorViewControl.BL.Interfaces
{
    public interface IErrorInfo
    {
        string Category { get; }
        string ErrorCode { get; }
        string MainText { get; }
        string HelpInfo { get; }
        string HomeInfo { get; }
    }
}
