/*
 * Wraps an action and a token into one whose Task reports the outcome.
 */
using System;
using System.Threading;

namespace Core.Framework.Extension.Callbacks
{
	public interface ICancelableActionFactory
	{
		ICancelableActionWithTask Create(Action action, CancellationToken cancellationToken);
	}
}
