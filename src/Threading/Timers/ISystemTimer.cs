/*
 * Timer whose due time and period can be changed, as int or TimeSpan values.
 */
using System;

namespace Core.Framework.Extension.Threading.Timers
{
	public interface ISystemTimer : IDisposable
	{
		bool Change(int dueTime, int period);

		bool Change(TimeSpan dueTime, TimeSpan period);
	}
}
