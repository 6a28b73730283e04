/*
 * Marker over IThreadDispatcher for the main thread; Program registers its own implementation.
 */
namespace Core.Framework.Extension.Threading
{
	public interface IMainThreadDispatcher : IThreadDispatcher
	{
	}
}
