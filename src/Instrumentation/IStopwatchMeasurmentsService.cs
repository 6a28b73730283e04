/*
 * Declares Measure, which takes a logger, a title and extra parameters and returns an IDisposable.
 */
using System;
using Core.Framework.Extension.Application.Instrumentation.Log;

namespace Core.Framework.Extension.Instrumentation
{
	public interface IStopwatchMeasurmentsService
	{
		IDisposable Measure(ILogger logger, string title, params object[] parameters);
	}
}
