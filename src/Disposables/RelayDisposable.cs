using System;
using System.Threading;

namespace Core.Framework.Extension.Disposables
{
	/// <summary>
	/// Runs the action on the first Dispose only.
	/// </summary>
	public class RelayDisposable : IDisposable
	{
		private Action _action;

		public RelayDisposable(Action action)
		{
			_action = action;
		}

		public void Dispose()
		{
			Interlocked.Exchange(ref _action, null)?.Invoke();
		}
	}
}
