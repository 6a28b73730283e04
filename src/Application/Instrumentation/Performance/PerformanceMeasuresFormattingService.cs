/*
 * Turns measure trees into text. It produces a full report through a fresh PerformanceLogBuilder
 * on each call, and a backtrace that lists a measure and its chain of ancestors.
 */
using System.Collections.Generic;
using System.Text;
using Core.Container.Attributes;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
	[Export(typeof(IPerformanceMeasuresFormattingService))]
    public class PerformanceMeasuresFormattingService : IPerformanceMeasuresFormattingService
    {
        private readonly StringBuilder _backtraceStringBuilder;

        private readonly IndentCache _backtraceIndentCache = new IndentCache();

        public PerformanceMeasuresFormattingService()
        {
            _backtraceStringBuilder = new StringBuilder();
        }

        public string BuildFullReportThreadSafe(PerformanceReportConfiguration configuration, double totalTimeInSeconds, IReadOnlyList<IPerformanceMeasure> measures)
        {
            // Each call builds its own builder and shares no state of this service with other
            // calls.
            return new PerformanceLogBuilder(configuration, totalTimeInSeconds)
                .Build(measures);
        }

        public string FormatBacktrace(IPerformanceMeasure performanceMeasure)
        {
            // The reused builder is cleared first, and the returned string is a separate copy, so
            // later calls do not alter it.
            _backtraceStringBuilder.Clear();

            _backtraceStringBuilder.AppendLine(performanceMeasure.Name);

            var parent = performanceMeasure.Parent;
            var level = 1;

            while (parent != null)
            {
                // Example: for C under B under root A, the lines are "C", indent(1)+"∟B", then
                // indent(2)+"∟A", each followed by a newline.
                _backtraceStringBuilder.AppendLine(_backtraceIndentCache.GetIndent(level) + "∟" + parent.Name);
                parent = parent.Parent;
                level++;
            }

            return _backtraceStringBuilder.ToString();
        }
    }
}
