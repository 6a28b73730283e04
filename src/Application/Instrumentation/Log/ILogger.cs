/*
 * Logging contract with Debug, Trace, Info, Warn and Error levels, each offering plain-text,
 * format-with-arguments or exception variants. Flush is protected internal, so implementers
 * declare it explicitly. The DevError default methods first hand the error to LoggerFailHelper,
 * which throws TestToolsInternalException while test tools are active, and Error is then never
 * reached. Otherwise DevError logs exactly as Error does.
 */
using System;

namespace Core.Framework.Extension.Application.Instrumentation.Log
{
    public interface ILogger
    {
		void Debug(string message);

		void Debug(Exception exception);

		void Trace(string message);

		void Trace(string format, params object[] args);

		void Info(string format, params object[] args);

		void InfoException(Exception exception, string message);

		void Info(Exception exception);

		void Info(string message);

		void Warn(string message);

		void Warn(string format, params object[] args);

		void Warn(Exception exception);

		void Warn(Exception exception, string message);

		[Obsolete("Do not use dynamic info in message")]
		void Error(string messageFormat, object[] args);

		void Error(string shortErrorDescriptionWithoutDynamicInfo);

		void Error(Exception exception);

		void Error(Exception exception, string message);

		void TraceException(Exception exception, string message);

		protected internal void Flush();

		void DevError(string shortErrorDescriptionWithoutDynamicInfo)
		{
			LoggerFailHelper.ThrowIfTestToolsEnabled(null, shortErrorDescriptionWithoutDynamicInfo);
			Error(shortErrorDescriptionWithoutDynamicInfo);
		}

		void DevError(Exception exception)
		{
			// exception.Message is read before anything else, so a null exception throws
			// NullReferenceException here.
			LoggerFailHelper.ThrowIfTestToolsEnabled(exception, exception.Message);
			Error(exception);
		}

		void DevError(Exception exception, string shortErrorDescriptionWithoutDynamicInfo)
		{
			LoggerFailHelper.ThrowIfTestToolsEnabled(exception, shortErrorDescriptionWithoutDynamicInfo);
			Error(exception, shortErrorDescriptionWithoutDynamicInfo);
		}
    }
}
