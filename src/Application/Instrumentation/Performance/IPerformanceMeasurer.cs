/*
 * Declares the measurer's API: steps are timed under a name, level and kind, the Stop calls close
 * the run, and the root measures and total time then feed the formatting service's report.
 */
using System;
using System.Collections.Generic;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    /// <summary>
    /// Records nested measures per thread; see PerformanceMeasurer and DummyPerformanceMeasurer.
    /// </summary>
    public interface IPerformanceMeasurer
    {
        IReadOnlyList<IPerformanceMeasure> GetRootMeasures();

        void Start();

        IDisposable Measure(string name, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified);

        void Measure(Action action, string name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified);

        void Measure<T>(Action<T> action, T parameter, string name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified);

        /// <summary>
        /// Returns what func returns, which lets Program take the compressed bytes out of its
        /// measured step.
        /// </summary>
        T Measure<T>(Func<T> func, string name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified);

        void StopWindowShown();

        void StopActivated();

        /// <summary>
        /// Program calls the three Stop methods in this order before it reads the report.
        /// </summary>
        void StopToCollectMeasuring();

        void RemoveCurrentMeasure(IPerformanceMeasure measure);

        bool StopCurrentWithName(string name);

        double TotalMeasuredTimeInSeconds { get; }
    }
}
