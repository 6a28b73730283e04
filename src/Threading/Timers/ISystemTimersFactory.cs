/*
 * Creates an ISystemTimer from a callback, a due time and a period.
 */
using System;

namespace Core.Framework.Extension.Threading.Timers
{
	public interface ISystemTimersFactory
	{
		ISystemTimer Create(Action callback, int dueTime, int period);
	}
}
