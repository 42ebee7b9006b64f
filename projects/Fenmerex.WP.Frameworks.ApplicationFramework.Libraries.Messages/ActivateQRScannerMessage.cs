/*
 * Declares a sealed class with no fields or members, so instances carry no data.
 */
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Messages
{
	public sealed class ActivateQRScannerMessage { }
}
