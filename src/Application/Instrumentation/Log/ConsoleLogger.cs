/*
 * ILogger that prints to standard output. Every call funnels into the protected WriteLine, which
 * adds a fixed tag, the severity and the logger name to the message, so a subclass can redirect
 * all output by overriding that one method. The format overloads try string.Format first and fall
 * back to the raw format text when it is malformed. The exception overloads print the optional
 * message, then the exception message, then its stack trace, each as a separate line.
 * Trace(string) and Trace(format, args) write nothing, while TraceException does write.
 */
using System;

namespace Core.Framework.Extension.Application.Instrumentation.Log
{
    public class ConsoleLogger : ILogger
    {
		private const string DebugSeverity = "Debug";
		private const string WarnSeverity = "Warn";
		private const string InfoSeverity = "Info";
		private const string ErrorSeverity = "Error";
		private const string TraceSeverity = "Trace";

		private readonly string _name;

		public ConsoleLogger(string name)
		{
			_name = name;
		}

		public void Debug(string message)
		{
			WriteLine(DebugSeverity, message);
		}

		public void Debug(Exception exception)
		{
			WriteLineException(DebugSeverity, exception);
		}

		public void Trace(string message)
		{
		}

		public void Info(string message)
		{
			WriteLine(InfoSeverity, message);
		}

		public void Warn(string message)
		{
			WriteLine(WarnSeverity, message);
		}

		public void Warn(string format, params object[] args)
		{
			WriteLine(WarnSeverity, format, args);
		}

		public void Trace(string format, params object[] args)
		{
		}

		public void Info(string format, params object[] args)
		{
			WriteLine(InfoSeverity, format, args);
		}

		public void Error(string format, object[] args)
		{
			WriteLine(ErrorSeverity, format, args);
		}

		public void Error(string shortErrorDescriptionWithoutDynamicInfo)
		{
			WriteLine(ErrorSeverity, shortErrorDescriptionWithoutDynamicInfo);
		}

		public void InfoException(Exception exception, string message)
		{
			WriteLineException(InfoSeverity, exception, message);
		}

		public void Warn(Exception exception, string message)
		{
			WriteLineException(WarnSeverity, exception, message);
		}

		/// <summary>
		/// Uses the exception's own message as the leading line, so the output is that message, the
		/// same message again from WriteLineException, then the stack trace.
		/// </summary>
		public void Error(Exception exception)
		{
			Error(exception, exception.Message);
		}

		public void Error(Exception exception, string message)
		{
			WriteLineException(ErrorSeverity, exception, message);
		}

		public void Info(Exception exception)
		{
			WriteLineException(InfoSeverity, exception);
		}

		public void Warn(Exception exception)
		{
			WriteLineException(WarnSeverity, exception);
		}

		public void TraceException(Exception exception, string message)
		{
			WriteLineException(TraceSeverity, exception, message);
		}

		void ILogger.Flush()
		{
		}

		protected virtual void WriteLine(string severity, string message)
		{
			Console.WriteLine(GetOutputMessage(severity, message));
		}

		protected string GetOutputMessage(string severity, string message)
		{
			// Example: severity Warn, name Orders and message Hi give
			// "DummyLogger|Warn|Orders|Hi".
			return "DummyLogger" + '|' + severity + '|' + _name + '|' + message;
		}

		private void WriteLine(string severity, string message, object[] args)
		{
			// A FormatException, for example "{0} {1}" with one argument, leaves message as the
			// unformatted text, so the log call does not fail.
			try
			{
				message = string.Format(message, args);
			}
			catch (FormatException)
			{
			}

			WriteLine(severity, message);
		}

		private void WriteLineException(string severity, Exception exception, string message = null)
		{
			if (message != null)
			{
				WriteLine(severity, message);
			}

			// A null exception throws NullReferenceException here, after any message line has
			// already been written.
			WriteLine(severity, exception.Message);
			// StackTrace is null for an exception that was never thrown, so this line prints with
			// an empty message part.
			WriteLine(severity, exception.StackTrace);
		}
    }
}
