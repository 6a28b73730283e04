/*
 * Cancels a source and then disposes it in one call; the order matters because a disposed source
 * throws on Cancel.
 */
using System.Threading;

namespace Core.Framework.Extension.Cancellation
{
	public static class CancellationTokenSourceExtensions
	{
		public static void CancelAndDispose(this CancellationTokenSource cancellationTokenSource)
		{
			cancellationTokenSource.Cancel();
			cancellationTokenSource.Dispose();
		}
	}
}
