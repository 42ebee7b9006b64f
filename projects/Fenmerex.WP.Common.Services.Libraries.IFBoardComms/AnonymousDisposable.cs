/*
 * Wraps an Action so Dispose runs it; Action must be set before disposing.
 */
using System;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms
{
	internal class AnonymousDisposable : IDisposable
	{
		internal Action Action { get; set; }
		void IDisposable.Dispose() { Action(); }
	}
}
