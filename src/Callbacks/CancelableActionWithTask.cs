/*
 * Runs an action unless its token is canceled, and reports the outcome through Task: canceled when
 * skipped, completed on success, faulted when the action throws. Exceptions are not rethrown. They
 * are logged, break into an attached debugger, and then reach the virtual OnException hook.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Core.Framework.Extension.Application.Instrumentation.Log;
using Core.Framework.Extension.Extensions;

namespace Core.Framework.Extension.Callbacks
{
	public class CancelableActionWithTask : ICancelableActionWithTask
	{
		public CancelableActionWithTask(Action action, CancellationToken cancellationToken)
		{
			Action = action;
			_cancellationToken = cancellationToken;
			_taskCompletionSource = new TaskCompletionSource<object?>();
		}

		public Task Task => _taskCompletionSource.Task;

		public void ExecuteIfNotCanceled()
		{
			if (_cancellationToken.IsCancellationRequested)
			{
				// The Try variants keep a second call from throwing once the task already has an
				// outcome.
				_taskCompletionSource.TrySetCanceled();
				return;
			}

			try
			{
				Action();
				_taskCompletionSource.TryComplete();
			}
			catch (Exception e)
			{
				if (Debugger.IsAttached)
				{
					Debug.WriteLine(e);
					Debugger.Break();
				}

				LogException(e);

				_taskCompletionSource.TrySetException(e);

				OnException();
			}
		}

		public Action Action { get; }

		protected virtual void LogException(Exception exception)
		{
			//Never log exception if it is ThreadAbortException because we can shutdown or cancel execution via abort thread exception
			if (exception is ThreadAbortException)
			{
				return;
			}

			_logger.Error(exception, "Unhandled exception in CancelableActionWithTask");
		}

		/// <summary>
		/// Called after the task is faulted so subclasses can react; the base version does nothing.
		/// </summary>
		protected virtual void OnException()
		{
		}

		private readonly CancellationToken _cancellationToken;
		private readonly TaskCompletionSource<object?> _taskCompletionSource;
		private static readonly ILogger _logger = LoggerFactory.GetClassLogger("CancelableActionWithTask");
	}
}
