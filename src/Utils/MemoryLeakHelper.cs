/*
 * Forwards CreateLeak and Dispose to a replaceable static strategy; it does nothing until
 * Initialize installs another one.
 */
namespace Core.Framework.Extension.Utils
{
	public class MemoryLeakHelper
	{
		private class EmptyMemoryLeakStrategy : IMemoryLeakStrategy
		{
			public void CreateLeak(object o)
			{
			}

			public void Dispose(object o)
			{
			}
		}

		private static IMemoryLeakStrategy _memoryLeakStrategy = new EmptyMemoryLeakStrategy();

		public static void CreateLeak(object o)
        {
			_memoryLeakStrategy.CreateLeak(o);
		}

		public static void Initialize(IMemoryLeakStrategy strategy)
        {
			_memoryLeakStrategy = strategy;
        }

		public static void Dispose(object o)
        {
			_memoryLeakStrategy.Dispose(o); 
		}
	}
}
