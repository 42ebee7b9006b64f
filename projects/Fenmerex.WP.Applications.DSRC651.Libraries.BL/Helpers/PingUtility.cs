namespace Fenmerex.WP.Applications.DSRC651.Libraries.BL.Helpers
{
	using System.Diagnostics;
	using System.Net.NetworkInformation;
	using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Helpers;

	/// <summary>
	/// Ping utility implementation
	/// </summary>
	public class PingUtility : IPingUtility
	{
		#region Implementation of IPingUtility

		/// <summary>
		/// Pings the host ip.
		/// </summary>
		/// <param name="ipAddress">The ip address.</param>
		/// <returns></returns>
		public bool PingHost(string ipAddress)
		{
			Trace.WriteLine("DSRC UTILS - PING UTILITY  " + ipAddress);
			var pingOk = false;
			Ping pingSender = null;

			try
			{
				// Create a Ping object.
				pingSender = new Ping();

				// Send the ping.
				var reply = pingSender.Send(ipAddress);

				// Only a Success status counts; a reply with any other status, such as a timeout,
				// leaves this false without throwing.
				pingOk = reply.Status == IPStatus.Success;
				Trace.WriteLine("DSRC UTILS - PING UTILITY  " + ipAddress + "  PING OK");
			}
			catch (PingException)
			{
				// A PingException is caught and reported as false; an empty or null address
				// surfaces as a different exception and is not caught here.
				Trace.WriteLine("DSRC UTILS - PING UTILITY  " + ipAddress + "  PING FAILED");
			}
			finally
			{
				// The sender is null only when the constructor threw, so disposal is skipped in
				// that case.
				if (pingSender != null)
				{
					pingSender.Dispose();
				}
			}

			return pingOk;
		}

		#endregion
	}
}
