using System;

namespace Core.Framework.Extension.Threading.Timers
{
	/// <summary>
	/// Dispose disposes every timer it made that is still alive.
	/// </summary>
	public interface IUIThreadTimerFactory : IDisposable
	{
		IUIThreadTimer Create();
	}
}
