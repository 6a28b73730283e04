/*
 * One node in a timing tree. It knows its parent and root, keeps its child measures and records
 * start time, finish time and elapsed seconds. It carries its own level plus a combined level that
 * is raised to cover its children. TotalTimePercentage and LevelWithChildren are settable for code
 * that analyses the finished tree. DisposableAccessor lets callers end the measure with a using
 * block.
 */
using System;
using System.Collections.Generic;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    public interface IPerformanceMeasure
    {
        IRootPerformanceMeasure RootMeasure { get; }
        
        IPerformanceMeasure Parent { get; }

        string Name { get; }

        List<PerformanceMeasure> InnerMeasures { get; }

        double TotalElapsedSeconds { get; }

        double? TotalTimePercentage { get; set; }

        long StartTime { get; }

        long FinishTime { get; }

        PerformanceEventLevel OwnLevel { get; }

        PerformanceEventLevel LevelWithChildren { get; set; }

        PerformanceEventKind Kind { get; }

        bool IsActive { get; }

        IDisposable DisposableAccessor { get; }

        void AddInnerMeasure(PerformanceMeasure measure);

        void Stop();
    }
}
