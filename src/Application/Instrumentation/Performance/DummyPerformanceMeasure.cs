/*
 * Provides a shared measure object that records nothing. Every get-only property keeps its default
 * value and the mutators do nothing. DisposableAccessor returns the instance itself, so disposing
 * it is also a no-op.
 */
using System;
using System.Collections.Generic;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
	public class DummyPerformanceMeasure : IPerformanceMeasure, IDisposable
	{
		/// <summary>
		/// Every caller shares this single instance, so a value written to one of the settable
		/// properties is seen by all holders.
		/// </summary>
		public static readonly DummyPerformanceMeasure Instance = new DummyPerformanceMeasure();

		public IRootPerformanceMeasure RootMeasure { get; }
		public IPerformanceMeasure? Parent { get; }
		public string Name { get; }
		public List<PerformanceMeasure> InnerMeasures { get; }
		public double TotalElapsedSeconds { get; set; }
		public double? TotalTimePercentage { get; set; }
		public long StartTime { get; }
		public long FinishTime { get; }
		public PerformanceEventLevel OwnLevel { get; }
		public PerformanceEventLevel LevelWithChildren { get; set; }
		public PerformanceEventKind Kind { get; }

		public void AddInnerMeasure(PerformanceMeasure measure)
		{
		}

		public void Stop()
		{
		}

		public bool IsActive { get; }
		public IDisposable DisposableAccessor { get => this; }
		public void Dispose()
		{
		}
	}
}
