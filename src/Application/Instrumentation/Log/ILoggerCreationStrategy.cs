/*
 * Pluggable factory that turns a logger name into an ILogger.
 */
namespace Core.Framework.Extension.Application.Instrumentation.Log
{
    public interface ILoggerCreationStrategy
	{
		ILogger GetLoggerWithName(string name);
	}
}
