/*
 * Marker over IThreadDispatcher; Program registers one dispatcher for both this and
 * IMainThreadDispatcher.
 */
namespace Core.Framework.Extension.Threading
{
	public interface IUIThreadDispatcher : IThreadDispatcher
	{
	}
}
