/*
 * Stands in for a performance measurer without timing anything. The delegate-taking Measure
 * overloads run the delegate on the calling thread and return its result, ignoring name, level and
 * kind. The disposable overload hands back the shared DummyPerformanceMeasure.Instance. The stop
 * and remove methods do nothing, and StopCurrentWithName returns false.
 */
using System;
using System.Collections.Generic;
using Core.Framework.Extension.Application.Instrumentation.Log;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
	public class DummyPerformanceMeasurer : IPerformanceMeasurer
	{
		public IReadOnlyList<IPerformanceMeasure> GetRootMeasures()
		{
			// The list is created on the first call and returned again afterwards; nothing here
			// adds to it, so it stays empty.
			return _rootMeasures ?? (_rootMeasures = new List<IPerformanceMeasure>());
		}

		public void Start()
		{
		}

		public IDisposable Measure(string name,
			PerformanceEventLevel level = PerformanceEventLevel.Info,
			PerformanceEventKind kind = PerformanceEventKind.Unspecified)
		{
			return DummyPerformanceMeasure.Instance;
		}

		public void Measure(Action action, string? name = null,
			PerformanceEventLevel level = PerformanceEventLevel.Info,
			PerformanceEventKind kind = PerformanceEventKind.Unspecified)
		{
			// Exceptions from the action propagate unchanged, since there is no measure to close.
			action();
		}

		public void Measure<T>(Action<T> action,
			T parameter,
			string? name = null,
			PerformanceEventLevel level = PerformanceEventLevel.Info,
			PerformanceEventKind kind = PerformanceEventKind.Unspecified)
		{
			action(parameter);
		}

		public T Measure<T>(Func<T> func, string? name = null,
			PerformanceEventLevel level = PerformanceEventLevel.Info,
			PerformanceEventKind kind = PerformanceEventKind.Unspecified)
		{
			return func();
		}

		public void StopWindowShown()
		{
		}

		public void StopActivated()
		{
		}

		public void StopToCollectMeasuring()
		{
		}

		public void RemoveCurrentMeasure(IPerformanceMeasure measure)
		{
		}

		public bool StopCurrentWithName(string name)
		{
			return false;
		}

		public double TotalMeasuredTimeInSeconds { get; }
		private List<IPerformanceMeasure>? _rootMeasures;
	}
}
