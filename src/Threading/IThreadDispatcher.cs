using System;
using System.Threading;
using Core.Framework.Extension.Cancellation;

namespace Core.Framework.Extension.Threading
{
	/// <summary>
	/// Queues actions to run on the dispatcher's thread. The program that uses the library hands
	/// in the implementations (its UI framework's dispatcher).
	/// </summary>
	public interface IThreadDispatcher
	{
		void ExecuteAsync(Action action, DispatcherPriority priority, CancellationToken cancellationToken);

		void ExecuteAsync(Action action, DispatcherPriority priority, IPublicCancellationToken cancellationToken);
	}
}
