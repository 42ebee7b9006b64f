/*
 * Holds an eight-value sequence in one public static array that every caller shares.
 */
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Messages
{
	public class TimingMessage
	{
		public TimingMessage()
		{
		}
		public static int[] TimingSequence = { 5, 5, 3, 3, 7, 8, 1, 0 };
	}
}
