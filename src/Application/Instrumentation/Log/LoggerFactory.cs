/*
 * Provides loggers through a static entry point and per-layer instances. Every logger comes from
 * one static creation strategy, which is console output by default until Initialize swaps it.
 * Loggers handed out earlier stay as they were. Instances prefix logger names with the layer name
 * and a version counter.
 */
namespace Core.Framework.Extension.Application.Instrumentation.Log
{
	public class LoggerFactory
    {
		private readonly string _rootName;

		private static ILoggerCreationStrategy _loggerCreationStrategy = new ConsoleLoggerCreationStrategy();

		private int _version = 0;

		private LoggerFactory(string rootName)
		{
			_rootName = rootName;
		}
		
		public static void Initialize(ILoggerCreationStrategy loggerCreationStrategy)
		{
			_loggerCreationStrategy = loggerCreationStrategy;
		}

		public ILogger GetLogger<T>()
		{
			return GetLogger(typeof(T).Name);
		}

		public ILogger GetLogger(string name)
		{
			// Example: a factory for layer "Ui" at version 0 names Foo's logger "Ui#0: Foo"; after
			// one IncrementVersion the name becomes "Ui#1: Foo".
			return GetClassLogger($"{_rootName}#{_version}: {name}");
		}

		public ILogger GetNullLogger()
		{
			// Returns a new no-op logger without consulting the strategy.
			return new NullLogger();
		}

		public ILogger GetRootLogger()
		{
			// Uses the bare layer name, without the version suffix.
			return _loggerCreationStrategy.GetLoggerWithName(_rootName);
		}

		public static LoggerFactory GetLoggerFactory(string layerName)
		{
			return new LoggerFactory(layerName);
		}

		public static ILogger GetClassLogger(string name)
		{
			return _loggerCreationStrategy.GetLoggerWithName(name);
		}

		public void IncrementVersion()
		{
			_version++;
		}
    }
}
