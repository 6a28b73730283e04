/*
 * Creates a timer session bound to the given thread dispatcher.
 */
namespace Core.Framework.Extension.Threading.Timers
{
	public interface ITimerSessionFactory
	{
		ITimerSession Create(IThreadDispatcher threadDispatcher);
	}
}
