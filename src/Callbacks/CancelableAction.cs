/*
 * Runs a stored action only if its token is not canceled at the moment ExecuteIfNotCanceled is
 * called. Cancellation requested later does not stop a running action, and exceptions reach the
 * caller.
 */
using System;
using System.Threading;

namespace Core.Framework.Extension.Callbacks
{
	public class CancelableAction
	{
		public CancelableAction(Action action, CancellationToken cancellationToken)
		{
			_action = action;
			_cancellationToken = cancellationToken;
		}

		public void ExecuteIfNotCanceled()
		{
			if (_cancellationToken.IsCancellationRequested)
				return;

			_action();
		}

		private readonly Action _action;
		private readonly CancellationToken _cancellationToken;
	}
}
