/*
 * Read-only text a view binds to when showing one error: title, code, main text, home and help.
 */
namespace Fenmerex.WP.Common.ControlsNet6.ErrorViewControl.PL.Interfaces
{
    public interface IErrorViewModel
    {
        string MainTitle { get; }
        string ErrorCodeText { get; }
        string MainErrorText { get; }
        string HomeText { get; }
        string HelpText { get; }
    }
}
