/*
 * Pairs a task result with an optional exception; Success is true exactly when the exception is
 * null.
 */
using System;

namespace Core.Framework.Extension.Threading
{
	public class TaskResultArgs<T>
	{
		public TaskResultArgs(T result, Exception exception)
		{
			Result = result;
			Exception = exception;
			Success = exception == null;
		}

		public T Result { get; }

		public Exception Exception { get; }

		public bool Success { get; }
	}
}
