/*
 * Builds a new CancelableActionWithTask on each call, so every caller gets its own Task to await.
 */
using System;
using System.Threading;

namespace Core.Framework.Extension.Callbacks
{
	public class CancelableActionFactory : ICancelableActionFactory
	{
		public ICancelableActionWithTask Create(Action action, CancellationToken cancellationToken)
		{
			return new CancelableActionWithTask(action, cancellationToken);
		}
	}
}
