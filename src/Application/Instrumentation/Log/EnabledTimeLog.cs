/*
 * Disposable timer. The stopwatch starts in the constructor, and Dispose logs the name and elapsed
 * milliseconds at Info, for example "Load 42ms".
 */
using System;
using System.Diagnostics;

namespace Core.Framework.Extension.Application.Instrumentation.Log
{
	public class EnabledTimeLog : IDisposable
	{
		/// <summary>
		/// Created when the type is first used, so it comes from whatever strategy LoggerFactory
		/// holds at that moment.
		/// </summary>
		private static readonly ILogger _logger = LoggerFactory.GetClassLogger("TimeLog");

		private readonly string _name;
		private readonly Stopwatch _stopwatch;

		public EnabledTimeLog(string name)
		{
			_name = name;
			_stopwatch = new Stopwatch();
			_stopwatch.Start();
		}

		public void Dispose()
		{
			_stopwatch.Stop();
			_logger.Info($"{_name} {_stopwatch.ElapsedMilliseconds}ms");
		}
	}
}
