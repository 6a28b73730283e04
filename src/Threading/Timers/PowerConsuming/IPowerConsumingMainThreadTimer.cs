/*
 * Marker over IDispatcherTimer, created by IPowerConsumingMainThreadTimerFactory.
 */
namespace Core.Framework.Extension.Threading.Timers.PowerConsuming
{
	public interface IPowerConsumingMainThreadTimer : IDispatcherTimer
	{
	}
}
