/*
 * Default logger strategy: each request builds a new ConsoleLogger with the given name.
 */
namespace Core.Framework.Extension.Application.Instrumentation.Log
{
	public class ConsoleLoggerCreationStrategy : ILoggerCreationStrategy
	{
		public ILogger GetLoggerWithName(string name)
		{
			return new ConsoleLogger(name);
		}
	}
}
