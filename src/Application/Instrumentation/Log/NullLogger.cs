/*
 * ILogger that discards everything: each method, including the explicit Flush, has an empty body,
 * so it can stand in wherever an ILogger is required but no output is wanted.
 * LoggerFactory.GetNullLogger returns a new instance on each call. DevError is a default interface
 * method that is not overridden here. Calling it through the interface therefore still runs
 * LoggerFailHelper, which can throw while test tools are enabled, even though nothing is logged.
 */
using System;

namespace Core.Framework.Extension.Application.Instrumentation.Log
{
    public class NullLogger : ILogger
	{
		public void Debug(string message)
		{
		}

		public void Debug(Exception exception)
		{
		}

		public void Trace(string message)
		{
		}

		public void Trace(string format, params object[] args)
		{
		}

		public void Info(string format, params object[] args)
		{
		}

		public void InfoException(Exception exception, string message)
		{
		}

		public void Info(Exception exception)
		{
		}

		public void Info(string message)
		{
		}
		
		public void Warn(string message)
		{
		}

		public void Warn(string format, params object[] args)
		{
		}

		public void Warn(Exception exception)
		{
		}

		public void Warn(Exception exception, string message)
		{
		}

		public void Error(string messageFormat, object[] args)
		{
		}

		public void Error(string shortErrorDescriptionWithoutDynamicInfo)
		{
		}

		public void Error(Exception exception)
		{
		}

		public void Error(Exception exception, string message)
		{
		}

		public void TraceException(Exception exception, string message)
		{
		}

		void ILogger.Flush()
		{
		}
	}
}
