/*
 * Marker over IDispatcherTimer; Program gets one from IUIThreadTimerFactory.
 */
namespace Core.Framework.Extension.Threading.Timers
{
	public interface IUIThreadTimer : IDispatcherTimer
	{
	}
}
