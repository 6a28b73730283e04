using System;

namespace Core.Framework.Extension.Disposables
{
	/// <summary>
	/// Shared disposable that does nothing.
	/// </summary>
	public class EmptyDisposable : IDisposable
	{
		public static readonly EmptyDisposable Instance = new EmptyDisposable();

		public void Dispose()
		{
		}
	}
}
