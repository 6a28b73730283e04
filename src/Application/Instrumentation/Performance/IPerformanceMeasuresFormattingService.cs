/*
 * Turns measures into text: a full report from a configuration, the total time and the root
 * measures, or the backtrace of one measure.
 */
using System.Collections.Generic;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    public interface IPerformanceMeasuresFormattingService
    {
        string BuildFullReportThreadSafe(PerformanceReportConfiguration configuration, double totalTimeInSeconds, IReadOnlyList<IPerformanceMeasure> measures);

        string FormatBacktrace(IPerformanceMeasure performanceMeasure);
    }
}
