using System;
using System.Threading;

namespace Core.Framework.Extension.Cancellation
{
	/// <summary>
	/// Read-only side of a cancellation token: it can be watched, not canceled.
	/// </summary>
	public interface IPublicCancellationToken
	{
		event Action Canceled;

		CancellationTokenRegistration Register(Action callback);

		void ThrowIfCancellationRequested();

		CancellationToken SystemThreadingToken { get; }

		bool IsCanceled { get; }
	}
}
