/*
 * ILogger that forwards every call to an inner logger chosen later. A logger can therefore be
 * handed out early and pointed at another strategy's logger afterwards. SwitchTo asks the given
 * strategy for a logger under this relay's name and replaces the inner logger, and later calls go
 * to the new one. Until the first SwitchTo the inner logger is null, so any logging call throws
 * NullReferenceException.
 */
using System;
using Core.Framework.Extension.Application.Instrumentation.Log;

namespace Core.Framework.Extension.Application.Instrumentation.Log
{
	public class RelayLogger : ILogger
	{
		private readonly string _name;

		/// <summary>
		/// Volatile, so a switch made on one thread is seen by logging calls on other threads
		/// without a lock.
		/// </summary>
		private volatile ILogger _realLogger; 

		public RelayLogger(string name)
		{
			_name = name;
		}

		public void Debug(string message)
		{
			_realLogger.Debug(message);
		}

		public void Debug(Exception exception)
		{
			_realLogger.Debug(exception);
		}

		public void Trace(string message)
		{
			_realLogger.Trace(message);
		}

		public void Trace(string format, params object[] args)
		{
			_realLogger.Trace(format, args);
		}

		public void Info(string format, params object[] args)
		{
			_realLogger.Info(format, args);
		}

		public void InfoException(Exception exception, string message)
		{
			_realLogger.InfoException(exception, message);
		}

		public void Info(Exception exception)
		{
			_realLogger.Info(exception);
		}

		public void Info(string message)
		{
			_realLogger.Info(message);
		}

		public void Warn(string message)
		{
			_realLogger.Warn(message);
		}

		public void Warn(string format, params object[] args)
		{
			_realLogger.Warn(format, args);
		}

		public void Warn(Exception exception)
		{
			_realLogger.Warn(exception);
		}

		public void Warn(Exception exception, string message)
		{
			_realLogger.Warn(exception, message);
		}

		public void Error(string format, object[] args)
		{
			_realLogger.Error(format, args);
		}

		public void Error(string shortErrorDescriptionWithoutDynamicInfo)
		{
			_realLogger.Error(shortErrorDescriptionWithoutDynamicInfo);
		}

		public void Error(Exception exception)
		{
			// Goes through the two-argument overload with the exception's own message instead of
			// calling the inner Error(Exception).
			Error(exception, exception.Message);
		}

		public void Error(Exception exception, string message)
		{
			_realLogger.Error(exception, message);
		}

		public void TraceException(Exception exception, string message)
		{
			_realLogger.TraceException(exception, message);
		}

		void ILogger.Flush()
		{
			_realLogger.Flush();
		}
		
		/// <summary>
		/// Can be called repeatedly; each call replaces the inner logger, and the previous logger
		/// is dropped without a Flush.
		/// </summary>
		public void SwitchTo(ILoggerCreationStrategy loggerCreationStrategy)
		{
			_realLogger = loggerCreationStrategy.GetLoggerWithName(_name);
		}
	}
}
