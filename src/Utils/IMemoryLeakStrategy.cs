/*
 * Declares two calls that take any object: CreateLeak and Dispose.
 */
namespace Core.Framework.Extension.Utils
{
	public interface IMemoryLeakStrategy
	{
		void CreateLeak(object o);

		void Dispose(object o);
	}
}
