/*
 * Immutable set of four report thresholds: a minimum duration for each event level and a maximum
 * time that may be collapsed. The constructor stores the values without checks.
 */
namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
    public readonly struct PerformanceReportConfiguration
    {
        /// <summary>
        /// The default minimums fall as the level rises: Trace 0.01, Info 0.005, Important 0.002,
        /// with 0.020 for collapsing.
        /// </summary>
        public static readonly PerformanceReportConfiguration Default = new PerformanceReportConfiguration(0.01, 0.005, 0.002, 0.020);

        public PerformanceReportConfiguration(double traceEventMinDuration, double infoEventMinDuration, double importantEventMinDuration, double maxCollapsedTime)
        {
            TraceEventMinDuration = traceEventMinDuration;
            InfoEventMinDuration = infoEventMinDuration;
            ImportantEventMinDuration = importantEventMinDuration;
            MaxCollapsedTime = maxCollapsedTime;
        }
        
        public double TraceEventMinDuration { get; }

        public double InfoEventMinDuration { get; }

        public double ImportantEventMinDuration { get; }

        public double MaxCollapsedTime { get; }
    }
}
